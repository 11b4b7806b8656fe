/*
 * Serves a product catalogue through MVC actions that read and change one shared product list,
 * Data.FakeDbContext.Products, where each product is looked up by its Article. Index narrows the
 * list by a free-text search and a manufacturer name, then orders it. Details, Edit and Delete
 * find a product by matching the route id against Article. Each changing action is limited to the
 * role named in its attribute and pairs a GET that shows a form with a POST that checks the
 * anti-forgery token, changes the list and redirects to Index; no separate save call follows the
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using WebApplication4.Data;
using WebApplication4.Models;

namespace WebApplication4.Controllers;

public class ProductsController : Controller
{
    public async Task<IActionResult> Index(string searchString, string manufacturerFilter, string sortBy)
    {
        var products = Data.FakeDbContext.Products.AsQueryable();

        if (!string.IsNullOrEmpty(searchString))
        {
            // A product passes if the name, description or manufacturer name contains the text, or
            // if the Article equals it exactly. For example, "abc" matches the name "xabcx" but
            // not "ABC", because Contains here is case-sensitive.
            products = products.Where(p => p.Name.Contains(searchString) ||
                                        p.Description.Contains(searchString) ||
                                        p.Article == searchString ||
                                        p.Manufacturer.Name.Contains(searchString));
        }

        if (!string.IsNullOrEmpty(manufacturerFilter))
        {
            // This needs an exact manufacturer name and runs after the search, so a product must
            // pass both filters.
            products = products.Where(p => p.Manufacturer.Name == manufacturerFilter);
        }

        // Any other sortBy value, null included, falls to the default and sorts by name.
        switch (sortBy)
        {
            case "stock_asc":
                products = products.OrderBy(p => p.QuantityInStock);
                break;
            case "stock_desc":
                products = products.OrderByDescending(p => p.QuantityInStock);
                break;
            default:
                products = products.OrderBy(p => p.Name);
                break;
        }

        // These values go back to the view so the form can show the current search, filter and
        // sort.
        ViewBag.SearchString = searchString;
        ViewBag.ManufacturerFilter = manufacturerFilter;
        ViewBag.SortBy = sortBy;

        // ToList runs the built query at this point, so the view gets a fixed list.
        return View(products.ToList());
    }

    public async Task<IActionResult> Details(string id)
    {
        // A missing id and an id that matches no Article both end in 404.
        if (id == null) return NotFound();

        var product = Data.FakeDbContext.Products
            .FirstOrDefault(m => m.Article == id);

        if (product == null) return NotFound();

        return View(product);
    }

    [Authorize(Roles = "Администратор")]
    public IActionResult Create() => View(new Product());

    [Authorize(Roles = "Администратор")]
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Create([Bind("Article,Name,Unit,Price,Supplier,Manufacturer,Category,Discount,QuantityInStock,Description,ImagePath")] Product product)
    {
        // Bind limits which posted fields fill the product. If validation fails, the form is shown
        // again with the posted values and their errors.
        if (ModelState.IsValid)
        {
            Data.FakeDbContext.Products.Add(product);
            return RedirectToAction(nameof(Index));
        }
        return View(product);
    }

    [Authorize(Roles = "Администратор")]
    public async Task<IActionResult> Edit(string id)
    {
        if (id == null) return NotFound();

        var product = Data.FakeDbContext.Products.FirstOrDefault(p => p.Article == id);
        if (product == null) return NotFound();
        return View(product);
    }

    [Authorize(Roles = "Администратор")]
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Edit(string id, [Bind("Article,Name,Unit,Price,Supplier,Manufacturer,Category,Discount,QuantityInStock,Description,ImagePath")] Product product)
    {
        if (ModelState.IsValid)
        {
            // The match uses the route id, so a changed Article is saved with the rest; when none
            // matches, nothing is saved yet the user is still sent to Index.
            var index = Data.FakeDbContext.Products.FindIndex(p => p.Article == id);
            if (index != -1)
            {
                // Replacing the entry at its index keeps the product's place in the list.
                Data.FakeDbContext.Products[index] = product;
            }
            return RedirectToAction(nameof(Index));
        }
        return View(product);
    }

    [Authorize(Roles = "Администратор")]
    public async Task<IActionResult> Delete(string id)
    {
        if (id == null) return NotFound();

        var product = Data.FakeDbContext.Products
            .FirstOrDefault(m => m.Article == id);
        if (product == null) return NotFound();

        return View(product);
    }

    [Authorize(Roles = "Администратор")]
    [HttpPost, ActionName("Delete")]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> DeleteConfirmed(string id)
    {
        var product = Data.FakeDbContext.Products.FirstOrDefault(p => p.Article == id);
        // A product that is already gone is skipped, so posting the delete again just redirects.
        if (product != null)
        {
            Data.FakeDbContext.Products.Remove(product);
        }
        return RedirectToAction(nameof(Index));
    }
}
