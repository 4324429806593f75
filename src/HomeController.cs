/*
 * Serves the home, about and contact pages. Index selects events that start within the next seven
 * days and passes them through ViewBag.upcomingEvents rather than as the model.
 */
using EventUfinal.Models;
using System;
using System.Linq;
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class HomeController : Controller
    {
          eventuEntities2 db = new eventuEntities2();
        public ActionResult Index()
        {
            IQueryable<ALL_EVENTS> filter = db.ALL_EVENTS.Select(s => s);

            // This is the same Unix-seconds window as the events list's "upcoming" case. For
            // example, if now is 1,000,000, starts from 1,000,001 to 1,604,799 are kept.
            long unixNow = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            long unixAWeekAfter = unixNow + 604800;

            filter = filter.Where(u => u.start_timestamp > unixNow && u.start_timestamp < unixAWeekAfter);
            ViewBag.loggedIn = Session["users_id"];
            // ToList runs the query here, so the view gets a filled list instead of a live query.
            ViewBag.upcomingEvents = filter.ToList();
            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.controller = "contact";
            ViewBag.loggedIn = Session["users_id"];
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
