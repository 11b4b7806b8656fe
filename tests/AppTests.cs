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
        var page = await client.GetStringAsync("/?searchString=Dri");
        Assert.Contains("Drill", page);
        Assert.DoesNotContain("Saw", page);
        page = await client.GetStringAsync("/?searchString=A2");
        Assert.Contains("Saw", page);
        Assert.DoesNotContain("Drill", page);
        page = await client.GetStringAsync("/?manufacturerFilter=Bolt");
        Assert.Contains("Hammer", page);
        Assert.DoesNotContain("Drill", page);
        page = await client.GetStringAsync("/?manufacturerFilter=Acme&sortBy=stock_desc");
        Assert.True(page.IndexOf("Saw") < page.IndexOf("Drill"));
    }

    [Fact]
    public async Task DetailsShowsProductOr404()
    {
        Assert.Contains("Steel hammer", await client.GetStringAsync("/Products/Details/B1"));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Products/Details/ZZ")).StatusCode);
    }

    [Fact]
    public async Task AdminSignsIn()
    {
        var login = (await client.GetAsync("/Products/Create")).RequestMessage!.RequestUri!;
        Assert.Equal("/Account/Login", login.AbsolutePath);
        Assert.Contains("Wrong login", await (await Post(login, "login=admin&password=bad")).Content.ReadAsStringAsync());
        Assert.Equal("/Products/Create", (await Post(login, "login=admin&password=admin")).RequestMessage!.RequestUri!.AbsolutePath);
    }

    async Task<HttpResponseMessage> Post(Uri url, string form)
    {
        var token = Regex.Match(await client.GetStringAsync(url), "Token\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;
        return await client.PostAsync(url, new StringContent(form + "&__RequestVerificationToken=" + token, null, "application/x-www-form-urlencoded"));
    }
}
