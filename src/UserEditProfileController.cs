/*
 * Lets the signed-in user update and view their profile through two stored procedures, keyed by
 * the id kept in session under users_id. Every action copies that session value into
 * ViewBag.loggedIn for the view. The POST and Details actions redirect to the Login action when it
 * is missing. Both procedures run through one context created with the controller.
 */
using EventUfinal.Models;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class UserEditProfileController : Controller
    {
        // GET: UserEditProfile
        eventuEntities2 db = new eventuEntities2();//New DataBase


        public ActionResult Index()
        {
            ViewBag.loggedIn = Session["users_id"];
            return View();
        }

 
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(USER u)
        {
            ViewBag.loggedIn = Session["users_id"];
            if (Session["users_id"] == null)
            {
                return RedirectToAction("Login", "Login");
            }
            // The id comes from session, not the posted model, so the update always targets the
            // signed-in user's row.
            int id = (int)Session["users_id"];

            try
            {
                db.Database.ExecuteSqlCommand("Edit_user_profile @users_id, @firstname, @lastname, @birthday, @street, @user_image"
                    , new SqlParameter("users_id", id)
                    , new SqlParameter("firstname", u.firstname)
                    , new SqlParameter("lastname", u.lastname)
                    , new SqlParameter("birthday", u.birthday)
                    , new SqlParameter("street", u.street)
                    , new SqlParameter("user_image", u.user_image));
            }
            catch (Exception)
            {
                ModelState.AddModelError("", "The profile could not be saved.");
                // Returning the posted model redisplays the form with the user's input beside the
                // error.
                return View(u);
            }
            // Clearing ModelState makes the returned view render empty fields rather than the
            // posted values.
            ModelState.Clear();
            return View();

        }

        // Shows the details of the signed-in user's profile
        public ActionResult Details()
        {
            ViewBag.loggedIn = Session["users_id"];
            if (Session["users_id"] == null)
            {
                return RedirectToAction("Login", "Login");
            }
            int id = (int)Session["users_id"];

            try
            {
                // FirstOrDefault yields null when the procedure returns no row, so the view may
                // receive null.
                var details = db.Database.SqlQuery<USER>("getDetailsAboutUserProfile @users_id"
, new SqlParameter("users_id", id)).FirstOrDefault();
                ViewBag.UserDetails = details;
            }
            catch (Exception)
            {
                ModelState.AddModelError("", "The profile could not be loaded.");
            }
            return View();
        }
    }
}
