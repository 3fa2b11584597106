using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme;
using Volo.Abp.Ui.Branding;

namespace MudBlazorTheme.Tests;

/// <summary>
/// A bUnit context joined as an ABP host joins the theme: the module is loaded with ABP's
/// AddApplication, so MudBlazor, the theme's services and the stand-ins come from its registration.
/// </summary>
public abstract class ThemeTestContext : BunitContext
{
    protected ThemeTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        AddAuthorization();
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Abp:Telemetry:IsEnabled"] = "false" })
            .Build());
        Services.AddApplication<AbpAspNetCoreComponentsWebMudBlazorThemeModule>();
        Services.AddSingleton<IBrandingProvider>(new AppBranding());
    }

    /// <summary>
    /// Renders the dialog, snackbar and popover providers that the layout holds for its pages.
    /// </summary>
    protected IRenderedComponent<MudPopoverProvider> RenderProviders()
    {
        Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
        return Render<MudPopoverProvider>();
    }

    private class AppBranding : IBrandingProvider
    {
        public string AppName => "Test App";
    }
}
