/*
 * Renders a flat, square card for the signed-in user, with an avatar, the first and last name, and
 * the phone number. On initialization an authenticated user's profile is loaded once, and a string
 * "Avatar" extra property, if present, becomes the avatar image source. Until that load finishes,
 * and whenever it fails or finds no avatar, the avatar shows an initial letter instead.
 */
using System;
using Microsoft.AspNetCore.Components;
using Volo.Abp.Account;
using Volo.Abp.Users;
using Volo.Abp.ObjectExtending;
using System.Text.Json;
using System.Threading.Tasks;
using MudBlazor;
using Microsoft.AspNetCore.Components.Rendering;


namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
public class PersonCard : ComponentBase
{
    [Inject]
    private ICurrentUser CurrentUser { get; set; } = null!;

    [Inject]
    private IProfileAppService ProfileAppService { get; set; } = null!;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }
    /// <summary>
    /// Holds the stored avatar string exactly as saved. It is passed straight to the image Src, so
    /// it must already be a usable source such as a data URI.
    /// </summary>
    private string? AvatarBase64 { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Anonymous users skip the profile call, so their card shows only the initial letter and
        // empty text.
        if (CurrentUser.IsAuthenticated)
        {
            try
            {
                // Blazor renders once while this call is pending and again when it completes, so
                // the initial can briefly appear before the image.
                var user = await ProfileAppService.GetAsync();

                if (user.ExtraProperties.TryGetValue("Avatar", out var avatarObj))
                {
                    // A non-string value under the key is ignored, and the avatar stays null.
                    if (avatarObj is string avatarString)
                    {
                        AvatarBase64 = avatarString;
                    }
                }
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// Returns the first letter of Name in upper case, otherwise the first letter of UserName,
    /// otherwise "U". For example, a Name of "anna" gives "A".
    /// </summary>
    private string GetInitials()
    {
        if (!string.IsNullOrEmpty(CurrentUser.Name))
        {
            return CurrentUser.Name.Substring(0, 1).ToUpper();
        }
        if (!string.IsNullOrEmpty(CurrentUser.UserName))
        {
            return CurrentUser.UserName.Substring(0, 1).ToUpper();
        }
        return "U";
    }

    /// <summary>
    /// The sequence numbers are fixed for each position in the tree so that the renderer can diff
    /// one render against the next. A new element needs its own number and should not reuse one
    /// from a different branch.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Square", true);
        builder.AddComponentParameter(3, "Class", Class);
        builder.AddComponentParameter(4, "Style", Style);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardHeader>(6);
            cardBuilder.AddAttribute(7, "CardHeaderAvatar", (RenderFragment)(headerAvatarBuilder =>
            {
                headerAvatarBuilder.OpenComponent<MudAvatar>(8);
                headerAvatarBuilder.AddComponentParameter(9, "Color", Color.Primary);
                headerAvatarBuilder.AddComponentParameter(10, "Variant", Variant.Filled);
                headerAvatarBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(avatarBuilder =>
                {
                    // An image and the initial letter are alternatives, so the avatar never shows
                    // both at once.
                    if (!string.IsNullOrEmpty(AvatarBase64))
                    {
                        avatarBuilder.OpenComponent<MudImage>(12);
                        avatarBuilder.AddComponentParameter(13, "Src", AvatarBase64);
                        avatarBuilder.AddComponentParameter(14, "Alt", "Avatar");
                        avatarBuilder.CloseComponent();
                    }
                    else
                    {
                        avatarBuilder.AddContent(15, GetInitials());
                    }
                }));
                headerAvatarBuilder.CloseComponent();
            }));
            cardBuilder.AddAttribute(16, "CardHeaderContent", (RenderFragment)(headerContentBuilder =>
            {
                headerContentBuilder.OpenComponent<MudText>(17);
                headerContentBuilder.AddComponentParameter(18, "Typo", Typo.body2);
                headerContentBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(nameBuilder =>
                {
                    // The first name, a space and the surname are written as three separate text
                    // nodes.
                    nameBuilder.AddContent(20, CurrentUser.Name);
                    nameBuilder.AddContent(21, " ");
                    nameBuilder.AddContent(22, CurrentUser.SurName);
                }));
                headerContentBuilder.CloseComponent();
                // This whitespace only separates the name line from the phone line in the output
                // markup.
                headerContentBuilder.AddMarkupContent(23, "\n            ");
                headerContentBuilder.OpenComponent<MudText>(24);
                headerContentBuilder.AddComponentParameter(25, "Typo", Typo.button);
                headerContentBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(phoneBuilder =>
                {
                    phoneBuilder.AddContent(27, CurrentUser.PhoneNumber);
                }));
                headerContentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
