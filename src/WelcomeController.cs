/*
 * Shows the welcome page to signed-in users and redirects to the Login action when the session
 * holds no users_id.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class WelcomeController : Controller
    {
        // GET: Welcome
        public ActionResult Index()
        {
            ViewBag.loggedIn = Session["users_id"];

            if (Session["users_id"] == null)
            {
                return RedirectToAction("Login", "Login");
            }

            return View();
        }
    }
}
