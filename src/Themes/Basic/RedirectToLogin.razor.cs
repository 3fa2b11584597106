/*
 * Sends an unauthenticated visitor to the login page, with the current absolute address escaped
 * into the returnUrl query. The login route and whether the browser does a full page load depend
 * on the hosting mode.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public class RedirectToLogin : ComponentBase
{
    [Inject]
    private IOptions<AbpAspNetCoreComponentsWebOptions> AbpAspNetCoreComponentsWebOptions { get; set; } = default!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    private NavigationManager Navigation { get; set; } = default!;

    /// <summary>
    /// The component renders nothing, because it exists only for the navigation done during
    /// initialization.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }

    protected override void OnInitialized()
    {
        if (AbpAspNetCoreComponentsWebOptions.Value.IsBlazorWebApp)
        {
            // A Blazor Web App forces a full page load, so the request reaches the server-side
            // Account/Login endpoint.
            Navigation.NavigateTo("Account/Login?returnUrl=" + Uri.EscapeDataString(Navigation.Uri), true);
        }
        else if (JSRuntime is IJSInProcessRuntime)
        {
            // An in-process JavaScript runtime means the app runs in WebAssembly, so it moves to
            // the client-side authentication route without reloading.
            Navigation.NavigateTo("authentication/login?returnUrl=" + Uri.EscapeDataString(Navigation.Uri));
        }
        else
        {
            // Any other runtime reaches the same authentication route through a full page load.
            Navigation.NavigateTo("authentication/login?returnUrl=" + Uri.EscapeDataString(Navigation.Uri), true);
        }
    }
}
