// Stands in for ABP's account pages (the host's part, not rebuilt here): Account/Login signs in
// one example user with no form, and Account/Logout signs out.
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;

namespace MudBlazorTheme.Example;

public static class AccountEndpoints
{
    public static void MapAccountEndpoints(this WebApplication app)
    {
        app.MapGet("/Account/Login", async (HttpContext context, string? returnUrl) =>
        {
            var identity = new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.Name, "an.nguyen"),
                new Claim(ClaimTypes.GivenName, "An"),
                new Claim(ClaimTypes.Surname, "Nguyen"),
                new Claim(ClaimTypes.MobilePhone, "0901 234 567"),
                new Claim("picture", "avatar.svg")
            }, CookieAuthenticationDefaults.AuthenticationScheme);
            await context.SignInAsync(new ClaimsPrincipal(identity));
            return Results.Redirect(LocalUrl(context, returnUrl));
        });
        app.MapGet("/Account/Logout", async (HttpContext context) =>
        {
            await context.SignOutAsync();
            return Results.Redirect("/");
        });
    }

    /// <summary>
    /// The return address may be absolute, as the theme sends it, but must be on this site.
    /// </summary>
    private static string LocalUrl(HttpContext context, string? returnUrl)
    {
        var site = new Uri($"{context.Request.Scheme}://{context.Request.Host}/");
        return Uri.TryCreate(site, returnUrl, out var uri) && uri.Authority == site.Authority ? uri.PathAndQuery : "/";
    }
}
