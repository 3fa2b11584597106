/*
 * Renders PersonCard for different users and checks the avatar, name and phone it shows. Claims
 * set on the bUnit authorization context carry the given name, surname, phone and picture. The
 * second test registers a profile service that always throws, to check the card still renders and
 * takes its initial from the claims and user name.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Account;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
using Xunit;

namespace MudBlazorTheme.Tests;

public class PersonCardTests : ThemeTestContext
{
    private class FailingProfileAppService : IProfileAppService
    {
        public Task<ProfileDto> GetAsync() => throw new InvalidOperationException("profile service down");
    }

    [Fact]
    public void PersonCard_shows_avatar_full_name_and_phone()
    {
        Auth.SetAuthorized("an.nguyen").SetClaims(
            new Claim(ClaimTypes.GivenName, "An"),
            new Claim(ClaimTypes.Surname, "Nguyen"),
            new Claim(ClaimTypes.MobilePhone, "0901 234 567"),
            new Claim("picture", "avatars/an.png"));

        var card = Render<PersonCard>();

        Assert.Equal("avatars/an.png", card.Find(".mud-avatar img").GetAttribute("src"));
        Assert.Contains("An Nguyen", card.Markup);
        Assert.Contains("0901 234 567", card.Markup);
    }

    [Fact]
    public void Initial_falls_back_from_name_to_user_name_to_U_and_a_failing_profile_still_renders()
    {
        Services.AddSingleton<IProfileAppService>(new FailingProfileAppService());
        // Each call sets authorization again; a null user name first authorizes an empty name and
        // then marks the user not authorized, so the card sees an anonymous user.
        string InitialFor(string? userName, string? name)
        {
            var authorization = Auth.SetAuthorized(userName ?? "");
            authorization.SetClaims(name == null ? Array.Empty<Claim>() : new[] { new Claim(ClaimTypes.GivenName, name) });
            if (userName == null)
            {
                Auth.SetNotAuthorized();
            }
            return Render<PersonCard>().Find(".mud-avatar").TextContent.Trim();
        }

        // The given name wins, then the user name, then the letter U; lowercase inputs come out
        // upper-case.
        Assert.Equal("A", InitialFor("bob", "an"));
        Assert.Equal("B", InitialFor("bob", null));
        Assert.Equal("U", InitialFor(null, null));
    }
}
