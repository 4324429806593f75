/*
 * Creates accounts. The POST action passes the form fields to the createRegularUser stored
 * procedure, with the password replaced by a Crypto.HashPassword hash, then redirects to the login
 * page.
 */
using EventUfinal.Models;
using System.Data.SqlClient;
using System.Web.Helpers;
using System.Web.Mvc;
namespace EventUfinal.Controllers
{
    public class RegisterController : Controller
    {
        eventuEntities2 db = new eventuEntities2();
        // GET: Register
        public ActionResult Register()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Register(USER register)
        {
            ViewBag.loggedIn = Session["users_id"];
            if (ModelState.IsValid)
            {
                // Values go to the procedure as SqlParameters, not as text joined into the
                // command. The order of the names in the command string is the order the procedure
                // receives them.
                db.Database.ExecuteSqlCommand("createRegularUser @firstname, @lastname, @birthday, @email, @password, @street",
                        new SqlParameter("firstname", register.firstname),
                        new SqlParameter("lastname", register.lastname),
                        new SqlParameter("birthday", register.birthday),
                        new SqlParameter("email", register.email),
                        new SqlParameter("password", Crypto.HashPassword(register.password ?? "")),
                        new SqlParameter("street", register.street));
                return RedirectToAction("Login", "Login");
            }
            // Invalid input re-renders the form without passing back the submitted model.
            return View();
        }
    }
}
