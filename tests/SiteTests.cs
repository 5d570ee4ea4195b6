using System;
using System.Net;
using System.Net.Http;
using Xunit;

public class SiteTests
{
    static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");

    readonly HttpClient browser = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Site };

    string Get(string path)
    {
        return browser.GetStringAsync(path).Result;
    }

    [Fact]
    public void HomePageLinksEveryJob()
    {
        var page = Get("");
        foreach (var link in new[] { "/User/SignUp", "/User/Login", "/Products", "/Home/Search", "/User/CheckOut", "/Home/Logout" })
            Assert.Contains("href=\"" + link + "\"", page);
    }
}
