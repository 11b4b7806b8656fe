/*
 * Hosts cookie-authenticated MVC; the root URL goes to Products/Index.
 */
using Microsoft.AspNetCore.Authentication.Cookies;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
var app = builder.Build();
// Authentication runs first so the cookie identity exists when access is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllerRoute("default", "{controller=Products}/{action=Index}/{id?}");
app.Run();
