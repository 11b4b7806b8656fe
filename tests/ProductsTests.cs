using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ProductsTests : IClassFixture<WebApplicationFactory<Program>>
{
    readonly HttpClient client;

    public ProductsTests(WebApplicationFactory<Program> factory) => client = factory.CreateClient();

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
}
