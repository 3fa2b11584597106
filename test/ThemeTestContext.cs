using Bunit;
using Bunit.Rendering;
using Bunit.TestDoubles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme;
using Volo.Abp.Ui.Branding;
using Xunit;

namespace MudBlazorTheme.Tests;

/// <summary>
/// A bUnit context joined as an ABP host joins the theme: the module is loaded with ABP's
/// AddApplication, so MudBlazor, the theme's services and the stand-ins come from its registration.
/// The browser window is 1400 pixels wide unless a test sets another width.
/// </summary>
public abstract class ThemeTestContext : BunitContext, IAsyncLifetime
{
    protected ThemeTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        SetWindowWidth(1400);
        Auth = AddAuthorization();
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Abp:Telemetry:IsEnabled"] = "false" })
            .Build());
        Services.AddApplication<AbpAspNetCoreComponentsWebMudBlazorThemeModule>();
        Services.AddSingleton<IBrandingProvider>(new AppBranding());
    }

    protected BunitAuthorizationContext Auth { get; }

    protected T Get<T>() where T : notnull => ((IServiceProvider)Services).GetRequiredService<T>();

    protected void SetWindowWidth(int width)
    {
        JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize")
            .SetResult(new BrowserWindowSize { Width = width, Height = 900 });
    }

    /// <summary>
    /// Renders the dialog, snackbar and popover providers that the layout holds for its pages.
    /// </summary>
    protected IRenderedComponent<ContainerFragment> RenderProviders() => Render(b =>
    {
        b.OpenComponent<MudDialogProvider>(0);
        b.CloseComponent();
        b.OpenComponent<MudSnackbarProvider>(1);
        b.CloseComponent();
        b.OpenComponent<MudPopoverProvider>(2);
        b.CloseComponent();
    });

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // MudBlazor's viewport service can only be disposed asynchronously.
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    private class AppBranding : IBrandingProvider
    {
        public string AppName => "Test App";
    }
}
