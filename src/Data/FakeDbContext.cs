/*
 * Holds the app's data in static in-memory lists that every request in the process shares, so
 * edits last until the process ends.
 */
using WebApplication4.Models;

namespace WebApplication4.Data;

public static class FakeDbContext
{
    /// <summary>
    /// The tests depend on these seeds: for example, the two Acme items sort as Saw (12) before
    /// Drill (5) by stock.
    /// </summary>
    public static List<Product> Products =
    [
        new() { Article = "A1", Name = "Drill", Unit = "pcs", Price = 90, Manufacturer = new() { Name = "Acme" }, QuantityInStock = 5, Description = "Cordless drill" },
        new() { Article = "A2", Name = "Saw", Unit = "pcs", Price = 25, Manufacturer = new() { Name = "Acme" }, QuantityInStock = 12, Description = "Hand saw" },
        new() { Article = "B1", Name = "Hammer", Unit = "pcs", Price = 15, Manufacturer = new() { Name = "Bolt" }, QuantityInStock = 8, Description = "Steel hammer" },
    ];

    public static List<User> Users = [new() { Login = "admin", Password = "admin", Role = "Администратор" }];
}
