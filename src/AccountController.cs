/*
 * Renders a login form and, on a valid post, signs the user in with a cookie holding name and role
 * claims, then redirects to a local page.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;

namespace WebApplication4.Controllers;

public class AccountController : Controller
{
    public IActionResult Login() => View();

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Login(string login, string password, string? returnUrl)
    {
        var user = Data.FakeDbContext.Users.FirstOrDefault(u => u.Login == login && u.Password == password);
        // Login and password must both match exactly; no match re-renders the form with a
        // model-wide error.
        if (user == null)
        {
            ModelState.AddModelError("", "Wrong login or password");
            return View();
        }

        var identity = new ClaimsIdentity([new(ClaimTypes.Name, user.Login), new(ClaimTypes.Role, user.Role)], CookieAuthenticationDefaults.AuthenticationScheme);
        await HttpContext.SignInAsync(new ClaimsPrincipal(identity));
        // A null or non-local returnUrl falls back to the root.
        return LocalRedirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/");
    }
}
