/*
 * Contract for the data layer that MyClass implements. It covers adding catalogue items from raw
 * form values, saving and checking users and admins, and listing and searching products. It also
 * covers adding, listing and clearing one user's cart rows. In MyClass the Search methods also
 * lower the found item's stock by one.
 */
using System.Collections.Generic;

namespace MvcApplication2.Models
{
    public interface MyInterface
    {
        void AddLaptop(string name, string details, float price, string src, string quantity);
        void AddMobiles(string name, string details, float price, string src, string quantity);
        void AddClothes(string name, string details, float price, string src, string quantity);
        void AddShoes(string name, string details, float price, string src, string quantity);
        void saveUser(User u);
        User checkUserName(string name);
        Admin checkAdmin(User u);
        User checkUser(User u);
        List<Sho> getShoes();
        List<Cloth> getClothes();
        List<Laptop> getLaptops();
        List<Mobile> getMobiles();
        Cloth SearchCloth(string name);
        /// <summary>
        /// Adding the same product again for the same user raises that row's quantity by one
        /// instead of adding a second row.
        /// </summary>
        void AddToCart(string username, string prodName, float quantity, float price);
        void deleteEntryfromCart(string name);
        List<Cart> getProducts(string name);
        Mobile SearchMobile(string name);
        Sho SearchShoes(string name);
        Laptop SearchLaptop(string name);
        void deleteProducts();
    }
}
