/*
 * Registers the MudBlazor theme module on top of the ABP theming module. It adds a per-scope
 * PageStateStore and the MudBlazor and MudExtensions services, and it points the router at this
 * assembly.
 */
using Volo.Abp.Modularity;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services;
using MudBlazor.Services;
using MudExtensions.Services;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme;

[DependsOn(typeof(AbpAspNetCoreComponentsWebThemingModule))]
public class AbpAspNetCoreComponentsWebMudBlazorThemeModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        base.ConfigureServices(context);
        context.Services.AddScoped<PageStateStore>();
        context.Services.AddMudServices();
        context.Services.AddMudExtensions();
        Configure<AbpRouterOptions>(options =>
        {
            // Without this entry, the ABP router would not find routable pages declared in this
            // assembly.
            options.AdditionalAssemblies.Add(typeof(AbpAspNetCoreComponentsWebMudBlazorThemeModule).Assembly);
        });
    }
}
