/*
 * Lists products by category as views or JSON, lets a session admin add a product with uploaded
 * images, and adds items to a signed-in user's cart. Every data read and write goes through the
 * injected MyInterface instance. AddProduct and getProducts both pick a category by matching the
 * exact strings Mobiles, Clothes, Laptops and Shoes. Any other value falls back to the admin Add
 * page or to a JSON false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using MvcApplication2.Models;
namespace MvcApplication2.Controllers
{
    public class ProductsController : Controller
    {
        MyInterface obj;
        public ProductsController(MyInterface u)
        {
            this.obj = u;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Clothes()
        {
            List<Cloth> clothes = obj.getClothes();
            return View(clothes);
        }
        public ActionResult Shoes()
        {
            List<Sho> shoe = obj.getShoes();
            return View(shoe);
        }
        public ActionResult Mobiles()
        {
            List<Mobile> m = obj.getMobiles();
            return View(m);
        }
        public ActionResult Laptop()
        {
            List<Laptop> laptop = obj.getLaptops();
            return View(laptop);
        }
        public ActionResult AddProduct()
        {
            // Only an admin session may add; everyone else goes to NoLogin before any form field
            // is read.
            if (Session["admin"] == null)
                return RedirectToAction("NoLogin", "Home");
            string Name = Request["Name"];
            string Details = Request["Details"];
            string Price = Request["Price"];
            string quantity = Request["q"];

            // float.Parse uses the current culture, so "12.5" gives 12.5f where the decimal
            // separator is a dot. A missing or non-numeric Price throws before any file is saved.
            // Quantity stays a string and is passed on unparsed.
            float Price1 = float.Parse(Price);
            string fileSrc = null;
            string prd = Request["Products"];
            // Each upload is saved under ~/images, but fileSrc keeps only the last file's path, so
            // with two images only the second is recorded on the product.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                var file = Request.Files[i];
                // GetFileName drops any client-side directory, so only the bare file name reaches
                // the images folder.
                string fileName = System.IO.Path.GetFileName(file.FileName);
                // The extension is lower-cased before the check, so photo.PNG passes. Any other
                // type ends the request with no product added, though files saved earlier in the
                // loop stay on disk.
                if (Array.IndexOf(new[] { ".png", ".jpg", ".jpeg", ".gif" }, System.IO.Path.GetExtension(fileName).ToLowerInvariant()) < 0)
                    return RedirectToAction("Add", "User");

                file.SaveAs(Server.MapPath("~/images/" + fileName));
                fileSrc = "~/images/" + fileName;
            }
            // Equals is case-sensitive, so "mobiles" matches nothing and falls through to the
            // final redirect.
            if (prd.Equals("Mobiles"))
            {
                return AddMobile(Name, Details, Price1, fileSrc,quantity);
            }
            if (prd.Equals("Clothes"))
            {
                return AddClothes(Name, Details, Price1, fileSrc,quantity);
            }
            if (prd.Equals("Laptops"))
            {
                return AddLaptop(Name, Details, Price1, fileSrc,quantity);
            }
            if (prd.Equals("Shoes"))
            {
                return AddShoes(Name, Details, Price1, fileSrc,quantity);
            }
            return RedirectToAction("Add", "User");
        }
        /// <summary>
        /// NonAction keeps these public helpers from being routed as actions; each stores one
        /// product and returns to the admin Add page.
        /// </summary>
        [NonAction]
        public ActionResult AddLaptop(string name, string details, float price, string src,string quantity)
        {
            obj.AddLaptop(name, details, price, src,quantity);
            return RedirectToAction("Add", "User");
        }
        [NonAction]
        public ActionResult AddClothes(string name, string details, float price, string src,string quantity)
        {
            obj.AddClothes(name, details, price, src,quantity);
            return RedirectToAction("Add", "User");
        }
        [NonAction]
        public ActionResult AddShoes(string name, string details, float price, string src,string quantity)
        {
            obj.AddShoes(name, details, price, src,quantity);
            return RedirectToAction("Add", "User");
        }
        [NonAction]
        public ActionResult AddMobile(string name, string details, float price, string src,string quantity)
        {
            obj.AddMobiles(name, details, price, src,quantity);
            return RedirectToAction("Add", "User");
        }
        /// <summary>
        /// AllowGet is required because MVC refuses JSON results for GET requests without it; an
        /// unknown prd returns the JSON value false instead of a list.
        /// </summary>
        public JsonResult getProducts()
        {
            string prd = Request["prd"];
            if (prd.Equals("Mobiles"))
            {
                var mobiles = getMobile();
                return Json(mobiles, JsonRequestBehavior.AllowGet);
            }
            if (prd.Equals("Clothes"))
            {
                var clothes = getClothes();
                return Json(clothes, JsonRequestBehavior.AllowGet);
            }
            if (prd.Equals("Laptops"))
            {
                var laptops = getLaptops();
                return Json(laptops, JsonRequestBehavior.AllowGet);
            }
            if (prd.Equals("Shoes"))
            {
                var shoes = getShoes();
                return Json(shoes, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }
        public List<Sho> getShoes()
        {
            return obj.getShoes();
        }
        public List<Laptop> getLaptops()
        {
            return obj.getLaptops();
        }
        public List<Mobile> getMobile()
        {
            return obj.getMobiles();
        }
        public List<Cloth> getClothes()
        {
            return obj.getClothes();
        }
        public ActionResult Cart()
        {
            string pName = Request["pName"];
            if (Session["userName"]!=null)
            {
                string userName = (string)Session["userName"];
                // The category comes from the first character of pName: C for cloth, L for laptop,
                // M for mobile and S for shoes. For example, "L200" is looked up with SearchLaptop
                // and added with quantity 1 at that laptop's price. Any other first letter adds
                // nothing but still redirects to info.
                if (pName.Substring(0, 1).Equals("C"))
                {
                    Cloth clth = obj.SearchCloth(pName);
                    // The stored price is the catalog price narrowed from double to float, not a
                    // value taken from the request.
                    obj.AddToCart(userName, pName, 1, (float)clth.Price);
                }
                else
                {
                    if (pName.Substring(0, 1).Equals("L"))
                    {
                        Laptop lptp = obj.SearchLaptop(pName);
                        obj.AddToCart(userName, pName, 1, (float)lptp.Price);
                    }
                    else
                    {
                        if (pName.Substring(0, 1).Equals("M"))
                        {
                            Mobile mbl = obj.SearchMobile(pName);
                            obj.AddToCart(userName, pName, 1, (float)mbl.Price);
                        }
                        else
                        {
                            if (pName.Substring(0, 1).Equals("S"))
                            {
                                Sho shoes = obj.SearchShoes(pName);
                                obj.AddToCart(userName, pName, 1, (float)shoes.Price);
                            }
                        }
                    }
                }
                // After any add, the browser goes to info, which renders only for a signed-in
                // user.
                return RedirectToAction("info", "Products");
            }
            return RedirectToAction("NoLogin", "Home");
        }
        public ActionResult info()
        {
            if (Session["userName"] !=null)
            {
                return View();
            }
            return RedirectToAction("NoLogin", "Home");
        }
    }
}
