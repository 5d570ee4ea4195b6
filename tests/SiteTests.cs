/*
 * Exercises the running shop over HTTP as a user would: helpers load pages, post forms after
 * copying the anti-forgery token from the page holding the form, and report the path the client
 * ends on after redirects, which most assertions compare. Names get a random suffix, so runs
 * against one shared database don't collide. Several tests log in as admin with password admin, so
 * that account must exist. Stock is read back by matching the JSON that Products/getProducts
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// Each test is a browser with its own cookies, talking to the started site through nginx.
public class SiteTests
{
    /// <summary>
    /// SITE_URL overrides the default local address; the base keeps its trailing slash so relative
    /// paths such as "User/Login" resolve beneath it.
    /// </summary>
    static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");

    readonly HttpClient browser = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Site };

    static string NewName(string first)
    {
        // Format N gives 32 hex digits without hyphens, so NewName("C") is "C" plus those digits
        // and keeps the chosen first letter.
        return first + Guid.NewGuid().ToString("N");
    }

    string Get(string path)
    {
        return browser.GetStringAsync(path).Result;
    }

    // The path the browser ends on after the redirects.
    static string Landing(HttpResponseMessage response)
    {
        // HttpClient follows redirects itself, so RequestMessage is the last request sent; a login
        // that ends on the products page gives "/Products". A non-success status throws before
        // that.
        return response.EnsureSuccessStatusCode().RequestMessage.RequestUri.AbsolutePath;
    }

    string Visit(string path)
    {
        return Landing(browser.GetAsync(path).Result);
    }

    // Fills in the form on formPage, with its anti-forgery token, and posts it to action.
    string Post(string formPage, string action, params string[] fields)
    {
        // The capture is the value attribute of the hidden token input in the form page's HTML.
        var values = new Dictionary<string, string>
        {
            { "__RequestVerificationToken", Regex.Match(Get(formPage), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value }
        };
        // fields alternate name and value, so ("UserName", n, "Password", "pw") adds two entries;
        // an odd count throws on the missing value.
        for (int i = 0; i < fields.Length; i += 2)
            values[fields[i]] = fields[i + 1];
        return Landing(browser.PostAsync(action, new FormUrlEncodedContent(values)).Result);
    }

    string SignUp(string name)
    {
        // Every account made here has password pw, which the log-in calls in the tests rely on.
        return Post("User/SignUp", "User/saveUser", "UserName", name, "Password", "pw", "Email", name + "@example.com");
    }

    string LogIn(string name, string password)
    {
        return Post("User/Login", "User/verify", "UserName", name, "Password", password);
    }

    // Category as the admin's form and getProducts name it, its page, and the first letter Products/Cart expects.
    static readonly string[][] Categories =
    {
        new[] { "Clothes", "Clothes", "C" }, new[] { "Mobiles", "Mobiles", "M" }, new[] { "Shoes", "Shoes", "S" }, new[] { "Laptops", "Laptop", "L" }
    };

    static readonly byte[] Picture = { 137, 80, 78, 71, 13, 10, 26, 10 };

    void AddProduct(string category, string name, int quantity, int price, string extension = ".png")
    {
        // Field q carries the quantity; the upload's file name is the product name plus extension,
        // which the tests later fetch as images/name.png.
        var form = new MultipartFormDataContent
        {
            { new StringContent(category), "Products" }, { new StringContent(name), "Name" }, { new StringContent("new"), "Details" },
            { new StringContent(price.ToString()), "Price" }, { new StringContent(quantity.ToString()), "q" }, { new ByteArrayContent(Picture), "file", name + extension }
        };
        browser.PostAsync("Products/AddProduct", form).Result.EnsureSuccessStatusCode();
    }

    // The quantity of a product as Products/getProducts lists its category; null when it is not listed.
    string Quantity(string category, string name)
    {
        // Quantit?y matches both Quantity and Quanty; [^}]* keeps the match inside the product's
        // own JSON object. Names from NewName hold only letters and digits, so they need no regex
        // escaping.
        var match = Regex.Match(Get("Products/getProducts?prd=" + category), "\"Name\":\"" + name + "\"[^}]*\"Quantit?y\":([^,}]*)");
        return match.Success ? match.Groups[1].Value : null;
    }

    [Fact]
    public void HomePageLinksEveryJob()
    {
        var page = Get("");
        foreach (var link in new[] { "/User/SignUp", "/User/Login", "/Products", "/Home/Search", "/User/CheckOut", "/Home/Logout" })
            Assert.Contains("href=\"" + link + "\"", page);
    }

    [Fact]
    public void SignUpStoresTheUser()
    {
        var name = NewName("u");
        Assert.Equal("/User/Login", SignUp(name));
        Assert.Equal("true", Get("User/CheckUserName?UserName=" + name));
        Assert.Equal("false", Get("User/CheckUserName?UserName=" + NewName("u")));
    }

    [Fact]
    public void SignUpWithoutUserNameIsRefused()
    {
        // An empty user name ends on the site root instead of the login page.
        Assert.Equal("/", SignUp(""));
    }

    [Fact]
    public void LogInSendsUsersAndAdminsToTheirPages()
    {
        var name = NewName("u");
        SignUp(name);
        Assert.Equal("/", LogIn(name, "wrong"));
        Assert.Equal("/Products", LogIn(name, "pw"));
        Assert.Equal("/User/Admin", LogIn("admin", "admin"));
    }

    [Fact]
    public void SessionOpensGatedPagesUntilLogOut()
    {
        Assert.Equal("/Home/NoLogin", Visit("User/CheckOut"));
        var name = NewName("u");
        SignUp(name);
        LogIn(name, "pw");
        Assert.Equal("/User/CheckOut", Visit("User/CheckOut"));
        // A user's session does not open the admin page; logging in as admin in the same client
        // replaces that session.
        Assert.Equal("/Home/NoLogin", Visit("User/Admin"));
        LogIn("admin", "admin");
        Assert.Equal("/User/Admin", Visit("User/Admin"));
        Visit("Home/Logout");
        Assert.Equal("/Home/NoLogin", Visit("User/Admin"));
    }

    [Fact]
    public void AdminAddsAProductWithAPictureInEachCategory()
    {
        var anonymous = NewName("L");
        AddProduct("Laptops", anonymous, 3, 10);
        // Neither the upload nor the direct AddLaptop call may create a product without an admin
        // session.
        browser.GetAsync("Products/AddLaptop?name=" + anonymous + "&details=new&price=10&src=&quantity=3").Wait();
        Assert.Null(Quantity("Laptops", anonymous));
        LogIn("admin", "admin");
        AddProduct("Laptops", anonymous, 3, 10, ".aspx");
        // An upload with a .aspx extension must not end up as a fetchable file under images.
        Assert.Equal(HttpStatusCode.NotFound, browser.GetAsync("images/" + anonymous + ".aspx").Result.StatusCode);
        Assert.Contains("action=\"/Products/AddProduct\"", Get("Home/Add"));
        foreach (var category in Categories)
        {
            var name = NewName(category[2]);
            AddProduct(category[0], name, 3, 10);
            Assert.Equal("3", Quantity(category[0], name));
            var page = Get("Products/" + category[1]);
            Assert.Contains("<img src=\"/images/" + name + ".png\" /></td><td>" + name + "</td>", page);
            Assert.Equal(Picture, browser.GetByteArrayAsync("images/" + name + ".png").Result);
        }
    }

    [Fact]
    public void SearchAsksForOneCategoryAtATime()
    {
        LogIn("admin", "admin");
        Assert.Contains("/Products/getProducts?prd=", Get("Home/Search"));
        var name = NewName("L");
        AddProduct("Laptops", name, 1, 10);
        Assert.Equal("application/json", browser.GetAsync("Products/getProducts?prd=Laptops").Result.Content.Headers.ContentType.MediaType);
        Assert.NotNull(Quantity("Laptops", name));
        Assert.Null(Quantity("Mobiles", name));
    }

    [Fact]
    public void AddToCartTakesOneFromStockAndCountsRepeats()
    {
        Assert.Equal("/Home/NoLogin", Visit("Products/Cart?pName=C"));
        LogIn("admin", "admin");
        // Each name starts with its category's letter, so Products/Cart looks the product up in
        // the right category.
        var names = Categories.Select(category => NewName(category[2])).ToArray();
        for (int i = 0; i < names.Length; i++)
            AddProduct(Categories[i][0], names[i], 5, 10);
        var user = NewName("u");
        SignUp(user);
        LogIn(user, "pw");
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal("/Products/info", Visit("Products/Cart?pName=" + names[i]));
            // Each add takes one from stock: 5 become 4.
            Assert.Equal("4", Quantity(Categories[i][0], names[i]));
        }
        Visit("Products/Cart?pName=" + names[3]);
        var cart = Get("User/CheckOut");
        Assert.Contains("<td>" + names[0] + "</td><td>1</td><td>10</td>", cart);
        // The laptop was added twice, so its row shows quantity 2 and 2 × 10 = 20, while a single
        // item shows 1 and 10.
        Assert.Contains("<td>" + names[3] + "</td><td>2</td><td>20</td>", cart);
    }

    [Fact]
    public void CheckOutTotalsTheCartUntilLogOut()
    {
        LogIn("admin", "admin");
        var shoe = NewName("S");
        var mobile = NewName("M");
        AddProduct("Shoes", shoe, 5, 10);
        AddProduct("Mobiles", mobile, 5, 15);
        var user = NewName("u");
        SignUp(user);
        LogIn(user, "pw");
        Visit("Products/Cart?pName=" + shoe);
        Visit("Products/Cart?pName=" + mobile);
        var cart = Get("User/CheckOut");
        Assert.Contains("<td>" + shoe + "</td>", cart);
        Assert.Contains("<td>" + mobile + "</td>", cart);
        // One shoe at 10 plus one mobile at 15 gives 25.
        Assert.Contains("Total: 25", cart);
        Visit("Home/Logout");
        LogIn(user, "pw");
        // After logout and a fresh log-in, the same user's cart totals 0.
        Assert.Contains("Total: 0", Get("User/CheckOut"));
    }

    [Fact]
    public void DeleteRemovesSoldOutProductsOnly()
    {
        LogIn("admin", "admin");
        // The first three categories, Clothes, Mobiles and Shoes, each get a product with zero
        // stock.
        var soldOut = Categories.Take(3).ToDictionary(category => category[0], category => NewName(category[2]));
        foreach (var product in soldOut)
            AddProduct(product.Key, product.Value, 0, 10);
        var inStock = NewName("C");
        AddProduct("Clothes", inStock, 1, 10);
        var user = NewName("u");
        SignUp(user);
        LogIn(user, "pw");
        Assert.Equal("/Home/NoLogin", Visit("User/Delete"));
        // The refused visit deleted nothing: the sold-out product is still listed with 0.
        Assert.Equal("0", Quantity("Clothes", soldOut["Clothes"]));
        LogIn("admin", "admin");
        Assert.Equal("/User/Delete", Visit("User/Delete"));
        foreach (var product in soldOut)
            Assert.Null(Quantity(product.Key, product.Value));
        // The admin's visit removes every zero-stock product but keeps the one with stock 1.
        Assert.Equal("1", Quantity("Clothes", inStock));
    }
}
