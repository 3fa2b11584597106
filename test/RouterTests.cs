/*
 * Routes to three small pages (open, login-only and admin-only) through App and AppWithoutAuth,
 * and checks the text that reaches the layout's main content. Each page renders its own type name,
 * so the returned text names the matched page. RedirectToLoginTests checks which login address and
 * ForceLoad value RedirectToLogin picks, from the Blazor Web App option and from whether the JS
 * runtime runs in process.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Xunit;

namespace MudBlazorTheme.Tests;

public abstract class TestPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, GetType().Name);
}

[Route("/home")]
public class HomePage : TestPage;

[Route("/secret"), Authorize]
public class SecretPage : TestPage;

[Route("/admin"), Authorize(Roles = "admin")]
public class AdminPage : TestPage;

public class RouterTests : ThemeTestContext
{
    private const string NotFoundText = "Sorry, there's nothing at this address.";

    public RouterTests()
    {
        // The router looks for routes in this test assembly, which is why the pages below can be
        // reached.
        Services.Configure<AbpRouterOptions>(o => o.AppAssembly = typeof(RouterTests).Assembly);
    }

    private string RenderAt<TRouter>(string uri) where TRouter : IComponent
    {
        // Earlier renders are disposed first so each call starts with one router, and the address
        // is set before rendering so the router sees it on its first render.
        DisposeComponentsAsync().GetAwaiter().GetResult();
        Get<NavigationManager>().NavigateTo(uri);
        var app = Render<TRouter>();
        Assert.Contains("Test App", app.Markup);
        return app.Find(".mud-main-content").TextContent.Trim();
    }

    [Fact]
    public void App_routes_in_the_layout_and_guards_pages()
    {
        Assert.Equal("HomePage", RenderAt<App>("/home"));
        Assert.Equal(NotFoundText, RenderAt<App>("/nowhere"));

        // An anonymous visit to an Authorize page navigates to the login address with the current
        // address as returnUrl.
        RenderAt<App>("/secret");
        Assert.StartsWith("http://localhost/authentication/login?returnUrl=", Get<NavigationManager>().Uri);

        Auth.SetAuthorized("an");
        Assert.Equal("SecretPage", RenderAt<App>("/secret"));
        // Signed in without the admin role, the admin page shows the not-authorized text instead.
        Assert.Equal("You are not authorized to access this resource.", RenderAt<App>("/admin"));
    }

    [Fact]
    public void AppWithoutAuth_routes_with_no_authorization_check()
    {
        Assert.Equal("AdminPage", RenderAt<AppWithoutAuth>("/admin"));
        Assert.Equal(NotFoundText, RenderAt<AppWithoutAuth>("/nowhere"));
    }
}

public class RedirectToLoginTests : ThemeTestContext
{
    /// <summary>
    /// This runtime does not implement IJSInProcessRuntime, and every call returns a default value.
    /// </summary>
    private class OutOfProcessJSRuntime : IJSRuntime
    {
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) => default;

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => default;
    }

    /// <summary>
    /// A Blazor Web App goes to Account/Login with a full load; otherwise the path is
    /// authentication/login, fully loaded only when the JS runtime is out of process.
    /// </summary>
    [Theory]
    [InlineData(true, true, "Account/Login", true)]
    [InlineData(false, true, "authentication/login", false)]
    [InlineData(false, false, "authentication/login", true)]
    public void Goes_to_the_login_page_of_the_runtime(bool isBlazorWebApp, bool inProcess, string loginPath, bool forceLoad)
    {
        Services.Configure<AbpAspNetCoreComponentsWebOptions>(o => o.IsBlazorWebApp = isBlazorWebApp);
        if (!inProcess)
        {
            Services.AddSingleton<IJSRuntime>(new OutOfProcessJSRuntime());
        }
        var navigation = Get<BunitNavigationManager>();
        navigation.NavigateTo("/secret?id=1");

        Render<RedirectToLogin>();

        // The whole current address, including its query, is URL-encoded as returnUrl.
        Assert.Equal($"http://localhost/{loginPath}?returnUrl=http%3A%2F%2Flocalhost%2Fsecret%3Fid%3D1", navigation.Uri);
        Assert.Equal(forceLoad, navigation.History.First().Options.ForceLoad);
    }
}
