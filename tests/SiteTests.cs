using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// Each test is a browser with its own cookies, talking to the started site through nginx.
public class SiteTests
{
    static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");

    readonly HttpClient browser = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Site };

    static string NewName(string first)
    {
        return first + Guid.NewGuid().ToString("N");
    }

    string Get(string path)
    {
        return browser.GetStringAsync(path).Result;
    }

    // The path the browser ends on after the redirects.
    static string Landing(HttpResponseMessage response)
    {
        return response.EnsureSuccessStatusCode().RequestMessage.RequestUri.AbsolutePath;
    }

    string Visit(string path)
    {
        return Landing(browser.GetAsync(path).Result);
    }

    // Fills in the form on formPage, with its anti-forgery token, and posts it to action.
    string Post(string formPage, string action, params string[] fields)
    {
        var values = new Dictionary<string, string>
        {
            { "__RequestVerificationToken", Regex.Match(Get(formPage), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value }
        };
        for (int i = 0; i < fields.Length; i += 2)
            values[fields[i]] = fields[i + 1];
        return Landing(browser.PostAsync(action, new FormUrlEncodedContent(values)).Result);
    }

    string SignUp(string name)
    {
        return Post("User/SignUp", "User/saveUser", "UserName", name, "Password", "pw", "Email", name + "@example.com");
    }

    string LogIn(string name, string password)
    {
        return Post("User/Login", "User/verify", "UserName", name, "Password", password);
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
        Assert.Equal("/Home/NoLogin", Visit("User/Admin"));
        var name = NewName("u");
        SignUp(name);
        LogIn(name, "pw");
        Assert.Equal("/User/Admin", Visit("User/Admin"));
        Visit("Home/Logout");
        Assert.Equal("/Home/NoLogin", Visit("User/Admin"));
    }
}
