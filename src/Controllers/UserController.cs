/*
 * Handles sign-up, login, admin pages and cart checkout. verify sets the session state that the
 * other controllers check: "userName" for any matched account, and "admin" set to the matched
 * admin record. Admin-only actions test "admin", while CheckOut tests "userName".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using MvcApplication2.Models;
namespace MvcApplication2.Controllers
{
    public class UserController : Controller
    {
        MyInterface obj;
        public UserController(MyInterface u)
        {
            obj = u;
        }
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult SignUp()
        {
            return View();
        }
        public JsonResult CheckUserName()
        {
            string userName = Request["UserName"];
            // The JSON is true when checkUserName finds a user for the name and false when it
            // returns null.
            User user = obj.checkUserName(userName);
            if (user != null)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult verify(User u)
        {       
            // An invalid model skips both lookups and returns to Home without touching the
            // session.
            if (ModelState.IsValid)
            {
                User user = obj.checkUser(u);
                Admin admin = obj.checkAdmin(u);
                if (user != null || admin != null)
                {
                    Session["userName"] = u.UserName;
                    // For an ordinary user admin is null, so this stores null and admin-only pages
                    // still see no admin. If both records match, the user redirect below wins.
                    Session["admin"] = admin;
                }
                if (user != null)
                {
                    return RedirectToAction("Index", "Products");
                }
                if (admin != null)
                {
                    return RedirectToAction("Admin", "User");
                }
            }
            return RedirectToAction("Index", "Home"); 
        }
        public ActionResult mymethod()
        {
            return RedirectToAction("Index", "Home"); 
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult saveUser(User u)
        {
            if (ModelState.IsValid)
            {
                obj.saveUser(u);
                return RedirectToAction("Login", "User");
            }
            return RedirectToAction("Index", "Home"); 
        }
        public ActionResult Add()
        {
            if (Session["admin"] != null)
            {
                return View();
            }
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult Delete()
        {
            if (Session["admin"] != null)
            {
                // Products are deleted on a plain request as soon as an admin opens this page,
                // before the view is shown.
                obj.deleteProducts();
                return View();
            }
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult Admin()
        {
            if (Session["admin"] != null)
                return View();
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult CheckOut()
        {
            if (Session["userName"] != null)
            {
                 string userName = (string)Session["userName"];
                 float total = 0;
                 List<Cart> cart = obj.getProducts(userName);
                 // The total sums each cart row's Price; for example, rows of 10.5 and 4.5 give
                 // 15. ViewBag.x hands the total to the view alongside the list.
                 foreach (var item in cart)
                 {
                     total=(float)(total+item.Price);
                 }
                ViewBag.x = total;
                return View(cart);
            }
            return RedirectToAction("NoLogin", "Home");
        }
    }
}
