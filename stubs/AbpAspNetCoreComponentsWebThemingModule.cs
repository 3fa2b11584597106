// Stand-in for ABP's Blazor theming module (not served by any registry here): it registers the
// stand-in services of this folder through ABP's conventional registration and hands localization
// on to Microsoft.Extensions.Localization.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Web.Theming;

public class AbpAspNetCoreComponentsWebThemingModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddLocalization();
    }
}
