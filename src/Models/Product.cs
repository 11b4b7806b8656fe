/*
 * Plain mutable models bound from form posts and kept in the in-memory lists. Non-nullable strings
 * such as Name are required by model validation, so a blank Name is rejected, while the "?"
 * properties may be omitted.
 */
namespace WebApplication4.Models;

public class Product
{
    public string Article { get; set; }
    public string Name { get; set; }
    public string Unit { get; set; }
    public decimal Price { get; set; }
    public string? Supplier { get; set; }
    /// <summary>
    /// Bound from the nested form field Manufacturer.Name.
    /// </summary>
    public Manufacturer Manufacturer { get; set; }
    public string? Category { get; set; }
    public int Discount { get; set; }
    public int QuantityInStock { get; set; }
    public string Description { get; set; }
    public string? ImagePath { get; set; }
}

public class Manufacturer
{
    public string Name { get; set; }
}

public class User
{
    public string Login { get; set; }
    public string Password { get; set; }
    public string Role { get; set; }
}
