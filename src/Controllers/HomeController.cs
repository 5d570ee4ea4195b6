/*
 * Serves the home, search, admin-add, not-logged-in and logout pages, gating pages on session keys
 * set at login: "userName" marks any signed-in account and "admin" an administrator.
 */
using System;
using System.Web;
using System.Web.Mvc;
using MvcApplication2.Models;

namespace MvcApplication2.Controllers
{
    public class HomeController : Controller
    {
        MyInterface obj;
        public HomeController(MyInterface u)
        {
            this.obj = u;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Search()
        {
            if(Session["userName"]!=null)
            return View();
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult Add()
        {
            if (Session["admin"] != null)
                return View();
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult NoLogin()
        {
            return View();
        }
        public ActionResult Logout()
        {
            // The name must be read before Session.Clear, because the cart rows are removed by
            // user name; with no login it is null.
            string userName = (string)Session["userName"];
            obj.deleteEntryfromCart(userName);
            Session.Clear();
            Session.Abandon();
            return RedirectToAction("index", "Home");
        }

    }
}
