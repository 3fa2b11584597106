using System;
using Microsoft.AspNetCore.Components;
using Volo.Abp.Account;
using Volo.Abp.Users;
using Volo.Abp.ObjectExtending;
using System.Text.Json;
using System.Threading.Tasks;
using MudBlazor;


namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
/// <summary>
/// Card showing the signed-in user's avatar or initial, full name and phone number; MudCard
/// parameters Class and Style pass through unchanged.
/// </summary>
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
    private string? AvatarBase64 { get; set; }

    /// <summary>
    /// Anonymous users skip the profile call entirely, so AvatarBase64 stays null and the initial
    /// is shown.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (CurrentUser.IsAuthenticated)
        {
            // Any failure loading the profile is swallowed, so the card still renders with the
            // initial instead of breaking the layout.
            try
            {
                var user = await ProfileAppService.GetAsync();

                // The avatar is read from the profile's extra properties under "Avatar"; only a
                // string value is taken, anything else leaves the initial in place.
                if (user.ExtraProperties.TryGetValue("Avatar", out var avatarObj))
                {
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
    /// Falls back from Name to UserName to "U", so the avatar never renders empty. Example: Name
    /// "an" gives "A"; empty Name with UserName "bob" gives "B".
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

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudCard>(0);
        __builder.AddComponentParameter(1, "Elevation", 0);
        __builder.AddComponentParameter(2, "Square", true);
        __builder.AddComponentParameter(3, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String?>(Class));
        __builder.AddComponentParameter(4, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String?>(Style));
        __builder.AddAttribute(5, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudCardHeader>(6);
            __builder2.AddAttribute(7, "CardHeaderAvatar", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudAvatar>(8);
                __builder3.AddComponentParameter(9, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                __builder3.AddComponentParameter(10, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
                __builder3.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // An empty or null avatar string renders the initial; a non-empty string is
                    // used as the image source as is.
                    if (!string.IsNullOrEmpty(AvatarBase64))
                    {
                        __builder4.OpenComponent<global::MudBlazor.MudImage>(12);
                        __builder4.AddComponentParameter(13, "Src", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String?>(AvatarBase64));
                        __builder4.AddComponentParameter(14, "Alt", "Avatar");
                        __builder4.CloseComponent();
                    }
                    else
                    {
                        __builder4.AddContent(15, GetInitials());
                    }
                }));
                __builder3.CloseComponent();
            }));
            __builder2.AddAttribute(16, "CardHeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudText>(17);
                __builder3.AddComponentParameter(18, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.body2));
                __builder3.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // Name and SurName are joined by one space; if either is null the other still
                    // shows, with a stray space.
                    __builder4.AddContent(20, CurrentUser.Name);
                    __builder4.AddContent(21, " ");
                    __builder4.AddContent(22, CurrentUser.SurName);
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(23, "\n            ");
                __builder3.OpenComponent<global::MudBlazor.MudText>(24);
                __builder3.AddComponentParameter(25, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.button));
                __builder3.AddAttribute(26, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(27, CurrentUser.PhoneNumber);
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
