/*
 * Checks the registrations the theme module makes when loaded through AddApplication: the
 * MudBlazor message and notification services, a PageStateStore that lives per scope, and the
 * theme assembly among the router's additional assemblies.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Xunit;

namespace MudBlazorTheme.Tests;

public class ModuleTests : ThemeTestContext
{
    [Fact]
    public void Module_registers_theme_services_and_router_assembly()
    {
        // Two scopes are needed: the same store twice from scope1 and a different one from scope2
        // together show it is scoped, neither singleton nor transient.
        using var scope1 = Services.CreateScope();
        using var scope2 = Services.CreateScope();
        var services = scope1.ServiceProvider;

        Assert.IsType<MudBlazorUiMessageService>(services.GetRequiredService<IUiMessageService>());
        Assert.IsType<MudBlazorUiNotificationService>(services.GetRequiredService<IUiNotificationService>());
        Assert.Same(services.GetRequiredService<PageStateStore>(), services.GetRequiredService<PageStateStore>());
        Assert.NotSame(services.GetRequiredService<PageStateStore>(), scope2.ServiceProvider.GetRequiredService<PageStateStore>());
        Assert.Contains(typeof(AbpAspNetCoreComponentsWebMudBlazorThemeModule).Assembly,
            services.GetRequiredService<IOptions<AbpRouterOptions>>().Value.AdditionalAssemblies);
    }
}
