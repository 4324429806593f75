/*
 * Signs users in. The POST action looks up accounts by email and checks the submitted password
 * against each stored hash. On a match it stores users_id and email in the session and redirects
 * to the welcome page. Any failure re-renders the form with a general error.
 */
using EventUfinal.Models;
using System.Linq;
using System.Web.Helpers;
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class LoginController : Controller
    {
        eventuEntities2 db = new eventuEntities2();
        // GET: Login

        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Login(USER login)
        {
            ViewBag.loggedIn = Session["users_id"];
            if (ModelState.IsValid)
            {
                // The first ToList loads the matching rows into memory, because
                // Crypto.VerifyHashedPassword cannot run inside the database query. A null
                // password is checked as an empty string.
                var details = (from userlist in db.USERS
                               where userlist.email == login.email
                               select new
                               {
                                   userlist.email,
                                   userlist.password,
                                   userlist.users_id
                               }).ToList().Where(d => Crypto.VerifyHashedPassword(d.password, login.password ?? "")).ToList();
                // If several accounts share the email, the first one whose hash verifies is used.
                if (details.FirstOrDefault() != null)
                {
                    Session["users_id"] = details.FirstOrDefault().users_id;
                    Session["email"] = details.FirstOrDefault().email.ToString();
                    return RedirectToAction("Index", "Welcome");
                }
                else
                {
                    ModelState.AddModelError("", "Invalid Credentials");
                }
            }
            else
            {
                // The same message appears whether the model failed validation or no account
                // matched.
                ModelState.AddModelError("", "Invalid Credentials");
            }
            return View(login);
        }
    }
}
