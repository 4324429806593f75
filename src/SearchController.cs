/*
 * Runs a text search over events through the SP_search stored procedure. It gives the view the
 * matching rows, their count and the query text through ViewBag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EventUfinal.Models;
using System.Data.SqlClient;

namespace EventUfinal.Controllers
{
    public class SearchController : Controller
    {
        eventuEntities2 db = new eventuEntities2();

        // GET: Search
        public ActionResult Index()
        {
            ViewBag.loggedIn = Session["users_id"];
            string query = Request.QueryString["query"];
            // A missing or empty query redirects to the home page instead of showing an empty
            // result page.
            if (query != null && query.Length > 0)
            {
                List<ALL_EVENTS> result =
                    db.Database.SqlQuery<ALL_EVENTS>
                        (
                           "SP_search @query", new SqlParameter("query", query)
                        )
                    .ToList();
                ViewBag.ALL_EVENTS = result;
                ViewBag.count = result.Count();
                ViewBag.query = query;
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
    }
}
