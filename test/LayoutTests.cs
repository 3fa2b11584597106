/*
 * Renders the top-menu layout and the branding inside the shared theme context, then checks what
 * reaches the markup: the page body, the app bar, the menu and providers, the light palette and
 * the user menu. Stored theme and language values are supplied through localStorage.getItem
 * setups. A dark-mode change is checked against a matching setItem setup. Other tests swap a
 * throwing body for a plain one to see the error boundary clear, and turn on the Blazor Web App
 * option to see where logging out leads.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
using Xunit;

namespace MudBlazorTheme.Tests;

public class LayoutTests : ThemeTestContext
{
    /// <summary>
    /// Every test renders through this helper, so the layout always receives a Body; tests that
    /// don't care about content pass an empty fragment.
    /// </summary>
    private IRenderedComponent<TopMenuLayout> RenderLayout(RenderFragment body) =>
        Render<TopMenuLayout>(p => p.Add(l => l.Body, body));

    [Fact]
    public void TopMenuLayout_shows_app_bar_light_palette_and_user_menu()
    {
        var layout = RenderLayout(b => b.AddContent(0, "page body"));

        Assert.Contains("page body", layout.Find(".mud-main-content").TextContent);
        Assert.Contains("Test App", layout.Find(".mud-appbar").TextContent);
        layout.FindComponent<TopMenu>();
        layout.FindComponent<MudSnackbarProvider>();
        layout.FindComponent<MudDialogProvider>();
        // With no stored theme the light palette is drawn, and this is seen in the primary colour
        // CSS variable written into the markup.
        Assert.Contains("--mud-palette-primary: rgba(13,71,161,1)", layout.Markup);
        Assert.StartsWith("M12 2C6.48", layout.Find(".mud-appbar .mud-menu svg path").GetAttribute("d"));

        // The menu items exist only after the app bar's menu button is clicked, so the click must
        // come first; the three texts are expected in exactly this order.
        layout.Find(".mud-appbar .mud-menu button").Click();
        var items = layout.FindAll(".mud-menu-item").Select(i => i.TextContent.Trim()).ToList();
        Assert.Equal(new[] { "Hồ sơ", "Cài đặt", "Đăng xuất" }, items);
    }

    [Fact]
    public void Branding_shows_logo_and_app_name()
    {
        var branding = Render<Branding>();

        Assert.Equal("logo.png", branding.Find("img").GetAttribute("src"));
        Assert.Contains("Test App", branding.Markup);
    }

    [Fact]
    public void Stored_dark_mode_and_arabic_are_drawn_on_load()
    {
        JSInterop.Setup<string>("localStorage.getItem", "Abp.MudBlazor.Theme").SetResult("dark");
        JSInterop.Setup<string>("localStorage.getItem", "Abp.SelectedLanguage").SetResult("ar");

        var layout = RenderLayout(b => { });

        // The stored values are applied after the first render, so the dark flag is waited for;
        // once it holds, the RTL state and layout class are already in place.
        layout.WaitForAssertion(() => Assert.True(layout.FindComponent<MudThemeProvider>().Instance.IsDarkMode));
        Assert.True(layout.FindComponent<MudRTLProvider>().Instance.RightToLeft);
        Assert.Contains("mud-application-layout-rtl", layout.Markup);
    }

    [Fact]
    public async Task Dark_mode_choice_is_written_to_storage()
    {
        // The setup matches only this key with the value "dark", so a count of one shows that
        // exact pair was written.
        var stored = JSInterop.SetupVoid("localStorage.setItem", "Abp.MudBlazor.Theme", "dark");
        var layout = RenderLayout(b => { });
        var themeProvider = layout.FindComponent<MudThemeProvider>();

        await layout.InvokeAsync(() => themeProvider.Instance.IsDarkModeChanged.InvokeAsync(true));

        // The layout writes the choice in the background.
        Assert.True(SpinWait.SpinUntil(() => stored.Invocations.Count == 1, 5000));
        Assert.True(themeProvider.Instance.IsDarkMode);
    }

    [Fact]
    public void Error_of_a_page_shows_in_the_layout_and_is_cleared_on_navigation()
    {
        // The fragment throws while rendering; the boundary inside the layout catches it, so the
        // app bar around it still renders.
        var layout = RenderLayout(b => b.AddContent(0, (RenderFragment)(_ => throw new InvalidOperationException("page failed"))));
        Assert.NotEmpty(layout.FindAll(".blazor-error-boundary"));
        layout.FindComponent<MudAppBar>();

        // A new Body arrives here the way a navigation reaches the layout, and the error markup
        // must be gone afterwards.
        layout.Render(p => p.Add(l => l.Body, b => b.AddContent(0, "next page")));

        Assert.Empty(layout.FindAll(".blazor-error-boundary"));
        Assert.Contains("next page", layout.Markup);
    }

    [Fact]
    public void Log_out_reloads_the_sign_out_page_of_a_blazor_web_app()
    {
        Services.Configure<AbpAspNetCoreComponentsWebOptions>(o => o.IsBlazorWebApp = true);
        var layout = RenderLayout(b => { });

        layout.Find(".mud-appbar .mud-menu button").Click();
        layout.FindAll(".mud-menu-item").Single(i => i.TextContent.Contains("Đăng xuất")).Click();

        var navigation = Get<BunitNavigationManager>();
        Assert.Equal("http://localhost/Account/Logout", navigation.Uri);
        Assert.True(navigation.History.First().Options.ForceLoad);
    }
}
