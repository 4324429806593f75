/*
 * Ends the current session by clearing its values and abandoning it, then redirects to the home
 * page.
 */
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class LogoutController : Controller
    {
        // GET: Logout
        public ActionResult Index()
        {
            Session.Clear();
            Session.RemoveAll();
            Session.Abandon();
            return RedirectToAction("Index", "Home");
        }
    }
}
