/*
 * Drives the whole app in memory over HTTP, checking search, filtering, sorting, details, sign-in
 * and admin editing. Each test gets a new client from the shared factory. That client keeps
 * cookies and follows redirects, so a sign-in lasts only for the rest of that test.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class AppTests : IClassFixture<WebApplicationFactory<Program>>
{
    readonly HttpClient client;

    public AppTests(WebApplicationFactory<Program> factory) => client = factory.CreateClient();

    [Fact]
    public async Task IndexSearchesFiltersAndSorts()
    {
        // searchString matches either the name ("Dri") or the article ("A2").
        var page = await client.GetStringAsync("/?searchString=Dri");
        Assert.Contains("Drill", page);
        Assert.DoesNotContain("Saw", page);
        page = await client.GetStringAsync("/?searchString=A2");
        Assert.Contains("Saw", page);
        Assert.DoesNotContain("Drill", page);
        page = await client.GetStringAsync("/?manufacturerFilter=Bolt");
        Assert.Contains("Hammer", page);
        Assert.DoesNotContain("Drill", page);
        // Acme items sorted by stock descending put Saw (12) before Drill (5).
        page = await client.GetStringAsync("/?manufacturerFilter=Acme&sortBy=stock_desc");
        Assert.True(page.IndexOf("Saw") < page.IndexOf("Drill"));
    }

    [Fact]
    public async Task DetailsShowsProductOr404()
    {
        Assert.Contains("Steel hammer", await client.GetStringAsync("/Products/Details/B1"));
        Assert.Equal(HttpStatusCode.NotFound, await Status("/Products/Details/ZZ"));
    }

    [Fact]
    public async Task AdminSignsIn()
    {
        // Anonymous access to Create is redirected to the login page, and the final URI keeps the
        // returnUrl query.
        var login = (await client.GetAsync("/Products/Create")).RequestMessage!.RequestUri!;
        Assert.Equal("/Account/Login", login.AbsolutePath);
        Assert.Contains("Wrong login", await (await Post(login.PathAndQuery, "login=admin&password=bad")).Content.ReadAsStringAsync());
        // Posting to that same path and query signs in and lands back on /Products/Create.
        Assert.Equal("/Products/Create", (await Post(login.PathAndQuery, "login=admin&password=admin")).EnsureSuccessStatusCode().RequestMessage!.RequestUri!.AbsolutePath);
    }

    [Fact]
    public async Task AdminCreatesEditsAndDeletes()
    {
        await Post("/Account/Login", "login=admin&password=admin");
        // Valid shared fields; each post varies only Article and Name.
        const string fields = "&Unit=pcs&Price=3&Manufacturer.Name=Tm&Discount=0&QuantityInStock=4&Description=Test";
        // A blank Name shows the validation summary and stores nothing, as the 404 on the next
        // line confirms.
        Assert.Contains("<li>The Name field is required", await (await Post("/Products/Create", "Article=T1&Name=" + fields)).Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, await Status("/Products/Details/T1"));
        await Post("/Products/Create", "Article=T1&Name=Tool" + fields);
        Assert.Contains("Tool", await client.GetStringAsync("/Products/Details/T1"));
        // An edit can change the article key, so T1 becomes T2.
        await Post("/Products/Edit/T1", "Article=T2&Name=Tool2" + fields);
        Assert.Contains("Tool2", await client.GetStringAsync("/Products/Details/T2"));
        await Post("/Products/Delete/T2", "");
        Assert.Equal(HttpStatusCode.NotFound, await Status("/Products/Details/T2"));
    }

    async Task<HttpStatusCode> Status(string url) => (await client.GetAsync(url)).StatusCode;

    async Task<HttpResponseMessage> Post(string url, string form)
    {
        // Gets the form page first and takes the anti-forgery token from its hidden input, because
        // every post needs it; the client keeps the matching cookie.
        var token = Regex.Match(await client.GetStringAsync(url), "Token\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;
        return await client.PostAsync(url, new StringContent(form + "&__RequestVerificationToken=" + token, null, "application/x-www-form-urlencoded"));
    }
}
