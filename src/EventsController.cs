/*
 * Lists and shows events for the event pages. Index starts from a query over every ALL_EVENTS row,
 * reshapes it by the sortAsc query-string value, and only runs it when ToList hands the results to
 * the view. SingleEvent loads one event by key. Both copy the session's users_id into
 * ViewBag.loggedIn.
 */
using EventUfinal.Models;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EventUfinal.Controllers
{
    public class EventsController : Controller
    {
        eventuEntities2 db = new eventuEntities2();
        // GET: Events
        public ActionResult Index()
        {            
            ViewBag.loggedIn = Session["users_id"];
            ViewBag.controller = "events";

            IQueryable<ALL_EVENTS> filter = db.ALL_EVENTS.Select(s => s);

            string sortAsc = Request.QueryString["sortAsc"];

            // Without sortAsc, rows come back in the database's own order. An unrecognised value
            // falls through to the default and sorts by title.
            if (sortAsc != null)
            {

            switch (sortAsc)
                    {
                        case "venue":
                            filter = filter.OrderBy(u => u.venue);
                            break;

                        case "date":
                            filter = filter.OrderBy(u => u.start_timestamp);
                            break;

                        case "free":
                            // Unlike the other cases, this one filters instead of sorting. It
                            // keeps only rows whose cost text is exactly "Free".
                            filter = filter.Where(u => u.cost.Equals("Free"));
                            break;

                        case "upcoming":

                            // This is the number of seconds since 1970 UTC, to match
                            // start_timestamp. 604800 is 7 × 24 × 3600, so the window is the next
                            // seven days, with both ends excluded.
                            long unixNow = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
                            long unixAWeekAfter = unixNow + 604800;

                            filter = filter.Where(u => u.start_timestamp > unixNow && u.start_timestamp < unixAWeekAfter);
                            break;

                        default:
                            filter = filter.OrderBy(e => e.title);
                            break;
                    }
            }

            return View(filter.ToList());
        }

        // GET: Events/SingleEvent/5

        public ActionResult SingleEvent(int Id)
        {
            ViewBag.loggedIn = Session["users_id"];
            // Find returns null when no event has this Id, and the view then receives null.
            ALL_EVENTS singleEvent = db.ALL_EVENTS.Find(Id);
            
            return View(singleEvent);
        }
    }
}
