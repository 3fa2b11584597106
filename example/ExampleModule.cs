/*
 * Configures the example host on top of the MudBlazor theme module. Routes come from this
 * assembly, the app runs as a Blazor Web App, one contributor builds the main menu, and a
 * singleton branding provider gives the app its name.
 */
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.Ui.Branding;
using Volo.Abp.UI.Navigation;

namespace MudBlazorTheme.Example;

[DependsOn(typeof(AbpAspNetCoreComponentsWebMudBlazorThemeModule))]
public class ExampleModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpRouterOptions>(options => options.AppAssembly = typeof(ExampleModule).Assembly);
        Configure<AbpAspNetCoreComponentsWebOptions>(options => options.IsBlazorWebApp = true);
        Configure<AbpNavigationOptions>(options => options.MenuContributors.Add(new ExampleMenuContributor()));
    }
}

public class ExampleBrandingProvider : IBrandingProvider, ISingletonDependency
{
    public string AppName => "Example Shop";
}

/// <summary>
/// Adds its items out of Order; the theme's menu sorts them.
/// </summary>
public class ExampleMenuContributor : IMenuContributor
{
    /// <summary>
    /// Items are added as More (4), Profile (3), Orders (1) and Books (2), and TopMenu sorts them
    /// into Orders, Books, Profile, More. The single child of More points at an address no page
    /// holds, so the host's fallback and the theme's router show the not-found text for it.
    /// </summary>
    public Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        context.Menu.Items.Add(new ApplicationMenuItem("More", order: 4)
            .AddItem(new ApplicationMenuItem("Unknown page", "/nowhere")));
        context.Menu.Items.Add(new ApplicationMenuItem("Profile", "/profile", order: 3));
        context.Menu.Items.Add(new ApplicationMenuItem("Orders", "/", order: 1));
        context.Menu.Items.Add(new ApplicationMenuItem("Books", "~/books", order: 2));
        return Task.CompletedTask;
    }
}
