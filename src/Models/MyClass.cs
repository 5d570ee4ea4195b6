/*
 * Implements MyInterface as the store's data layer: each method opens its own Database1Entities2
 * context, runs one query or write against the Users, Admins, product or Carts sets, and disposes
 * the context before returning. No fields are kept, so no state is shared between calls, and
 * returned entities are no longer tracked by any context. Add methods insert catalogue rows from
 * form values, check methods match login names and credentials, Search methods take one unit of a
 * named product out of stock, and the cart methods add, list and clear one user's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvcApplication2.Models;
using System.Web;
using System.Web.Mvc;

namespace MvcApplication2.Models
{
    public class MyClass:MyInterface
    {
        /// <summary>
        /// Builds a Laptop from the form values and inserts it. Quantity arrives as text and goes
        /// through float.Parse, so "3" becomes 3.0 while "three" or an empty string throws before
        /// anything is saved. The float price widens to the nullable double column.
        /// </summary>
        [ValidateAntiForgeryToken]
        public void AddLaptop(string name, string details, float price, string src, string quantity)
        {
            Laptop laptop = new Laptop();
            laptop.Name=name;
            laptop.Details=details;
            laptop.Price = price;
            laptop.src = src;
            laptop.Quantity = float.Parse(quantity);
            using (Database1Entities2 context = new Database1Entities2())
            {
                context.Laptops.Add(laptop);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Same flow as AddLaptop, except that the image path goes into Mobile.imagesrc and the
        /// count into Quantiy.
        /// </summary>
        [ValidateAntiForgeryToken]
        public void AddMobiles(string name, string details, float price, string src, string quantity)
        {
            Mobile mobile = new Mobile();
            mobile.Name = name;
            mobile.Details = details;
            mobile.Price = price;
            mobile.imagesrc = src;
            mobile.Quantiy = float.Parse(quantity);
            using (Database1Entities2 context = new Database1Entities2())
            {
                context.Mobiles.Add(mobile);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Same flow as AddLaptop for a Sho row, saved through the Shoes set.
        /// </summary>
        [ValidateAntiForgeryToken]
        public void AddShoes(string name, string details, float price, string src, string quantity)
        {
            Sho sho = new Sho();
            sho.Name = name;
            sho.Details = details;
            sho.Price = price;
            sho.src = src;
            sho.Quantity = float.Parse(quantity);
            using (Database1Entities2 context = new Database1Entities2())
            {
                context.Shoes.Add(sho);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Same flow as AddLaptop for a Cloth row, with the count stored in Quantiy.
        /// </summary>
        [ValidateAntiForgeryToken]
        public void AddClothes(string name, string details, float price, string src, string quantity)
        {
            Cloth cloth = new Cloth();
            cloth.Name = name;
            cloth.Details = details;
            cloth.Price = price;
            cloth.src = src;
            cloth.Quantiy = float.Parse(quantity);
            using (Database1Entities2 context = new Database1Entities2())
            {
                context.Clothes.Add(cloth);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Inserts the given User as it is; this method does no duplicate check of its own, and
        /// checkUserName is the lookup for that.
        /// </summary>
        public void saveUser(User u)
        {
            using (Database1Entities2 context = new Database1Entities2())
            {
                context.Users.Add(u);
                context.SaveChanges();
            }
        }
        /// <summary>
        /// Returns the User whose UserName equals name, or null when none matches; with several
        /// matches the loop keeps the last one enumerated.
        /// </summary>
        [ValidateAntiForgeryToken]
        public User checkUserName(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try{
            User u = null;
            // The query is deferred: the foreach sends it to the database, so it has to run inside
            // the try, before finally disposes the context.
            var uu = from x in context.Users where x.UserName.Equals(name) select x;
            foreach (User a in uu)
            {
                u = a;
            }
            return u;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Looks for an Admin with the same UserName and Password as u and returns the last match,
        /// or null. u itself must not be null, because its fields are read first.
        /// </summary>
        [ValidateAntiForgeryToken]
        public Admin checkAdmin(User u)
        {
            string name = u.UserName;
            string pass = u.Password;
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Admin a1 = null;
            var aa = from x in context.Admins where x.UserName.Equals(name) && x.Password.Equals(pass) select x;
            foreach (Admin a in aa)
            {
                a1 = a;
            }
            return a1;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Same credential match as checkAdmin, but against Users; it returns null when either the
        /// name or the password differs.
        /// </summary>
        [ValidateAntiForgeryToken]
        public User checkUser(User u)
        {
            string name = u.UserName;
            string pass = u.Password;
            Database1Entities2 context = new Database1Entities2();
            try
            {
            User u2 = null;
            var aa = from x in context.Users where x.UserName.Equals(name) && x.Password.Equals(pass) select x;
            foreach (User a in aa)
            {
                u2 = a;
            }
            return u2;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// ToList runs the query while the context is still open; returning the query itself would
        /// leave it to run against a disposed context.
        /// </summary>
        public List<Sho> getShoes()
        {
            using(Database1Entities2 context=new Database1Entities2())
            {
            return context.Shoes.ToList();
            }
        }
        public List<Cloth> getClothes()
        {
            using (Database1Entities2 context = new Database1Entities2())
            {
                return context.Clothes.ToList();
            }
        }
        public List<Laptop> getLaptops()
        {
            using (Database1Entities2 context = new Database1Entities2())
            {
                return context.Laptops.ToList();
            }
        }
        public List<Mobile> getMobiles()
        {
            using (Database1Entities2 context = new Database1Entities2())
            {
                return context.Mobiles.ToList();
            }
        }

        /// <summary>
        /// Finds the last Mobile with this exact name, lowers its Quantiy by one and saves, so a
        /// stock of 5 becomes 4. A null Quantiy stays null, because lifted subtraction yields null,
        /// and nothing stops 0 from becoming -1. Returns null and saves nothing when no name
        /// matches.
        /// </summary>
        public Mobile SearchMobile(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Mobile m = null;
            var mb = from x in context.Mobiles where x.Name.Equals(name) select x;
            foreach (Mobile m2 in mb)
            {
                m = m2;
            }
            if (m != null)
            {
                m.Quantiy = m.Quantiy - 1;
                context.SaveChanges();
            }
            return m;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Same decrement-and-save as SearchMobile, on Shoes and their Quantity property.
        /// </summary>
        public Sho SearchShoes(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Sho m = null;
            var mb = from x in context.Shoes where x.Name.Equals(name) select x;
            foreach (Sho m2 in mb)
            {
                m = m2;
            }
            if (m != null)
            {
                m.Quantity = m.Quantity - 1;
                context.SaveChanges();
            }
            return m;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Same decrement-and-save as SearchMobile, on Laptops and their Quantity property.
        /// </summary>
        public Laptop SearchLaptop(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Laptop m = null;
            var mb = from x in context.Laptops where x.Name.Equals(name) select x;
            foreach (Laptop m2 in mb)
            {
                m = m2;
            }
            if (m != null)
            {
                m.Quantity = m.Quantity - 1;
                context.SaveChanges();
            }
            return m;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Same decrement-and-save as SearchMobile, on Clothes and their Quantiy property.
        /// </summary>
        public Cloth SearchCloth(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Cloth m = null;
            var mb = from x in context.Clothes where x.Name.Equals(name) select x;
            foreach (Cloth m2 in mb)
            {
                m = m2;
            }
            if (m != null)
            {
                m.Quantiy = m.Quantiy - 1;
                context.SaveChanges();
            }
            return m;
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }

        /// <summary>
        /// Keeps one Cart row for each pair of user and product name. When that row already exists,
        /// the quantity and price arguments are ignored: its quantity rises by one and its price is
        /// rescaled. Otherwise a new row is inserted with the given values.
        /// </summary>
        public void AddToCart(string username, string prodName, float quantity, float price)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
            Cart c = null;
            var cs = from x in context.Carts where x.ProductName.Equals(prodName) && x.UserName.Equals(username) select x;
            foreach (Cart c2 in cs)
            {
                c = c2;
            }
            if (c != null)
            {
                c.Quantity = c.Quantity + 1;
                // Dividing by the new quantity minus one recovers the old unit price: quantity 2
                // and price 200 become quantity 3 and price 200 / 2 * 3 = 300.
                c.Price = (c.Price / (c.Quantity - 1)) * c.Quantity;
                context.SaveChanges();
            }
            else
            {
                c = new Cart();
                c.UserName = username;
                c.Quantity = quantity;
                c.ProductName = prodName;
                c.Price = price;
                context.Carts.Add(c); context.SaveChanges();
            }
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Removes every Cart row of the named user. ToList copies the matches first, so the set is
        /// not being enumerated while rows are removed.
        /// </summary>
        public void deleteEntryfromCart(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
                var ss = from s in context.Carts where s.UserName.Equals(name) select s;
                List<Cart> li = ss.ToList();
                foreach (Cart s in li)
                {
                    context.Carts.Remove(s);
                    // Each removal is saved on its own, so a failure part-way through leaves the
                    // earlier deletions committed.
                    context.SaveChanges();
                }
            }finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Returns the named user's cart rows as a list, loaded before finally disposes the
        /// context.
        /// </summary>
        public List<Cart> getProducts(string name)
        {
            Database1Entities2 context = new Database1Entities2();
            try
            {
                var a = from x in context.Carts where x.UserName.Equals(name) select x;
                return a.ToList();
            }
            finally
            {
                if (context != null)
                    context.Dispose();
            }
        }
        /// <summary>
        /// Deletes Cloth, Mobile and Sho rows whose count is exactly 0. Rows with a null or
        /// negative count fail the equality test and are kept, and each removal is saved
        /// separately.
        /// </summary>
        public void deleteProducts()//yh khali walo ko htaae ga
        {
            using (Database1Entities2 context = new Database1Entities2())
            {
                var a = from x in context.Clothes where x.Quantiy == 0 select x;
                List<Cloth> x1 = a.ToList();
                for (int i = 0; i < x1.Count; i++)
                {
                    context.Clothes.Remove(x1[i]);
                    context.SaveChanges();
                }
                var b = from x in context.Mobiles where x.Quantiy == 0 select x;
                List<Mobile> x2 = b.ToList();
                for (int i = 0; i < x2.Count; i++)
                {
                    context.Mobiles.Remove(x2[i]);
                    context.SaveChanges();
                }
                var c = from x in context.Shoes where x.Quantity == 0 select x;
                List<Sho> x3 = c.ToList();
                for (int i = 0; i < x3.Count; i++)
                {
                    context.Shoes.Remove(x3[i]);
                    context.SaveChanges();
                }
                
            }
        }
    }
}
