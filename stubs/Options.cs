// Stand-ins for the options classes of ABP's Blazor packages (not served by any registry here).
using System.Reflection;

namespace Volo.Abp.AspNetCore.Components.Web
{
    public class AbpAspNetCoreComponentsWebOptions
    {
        public bool IsBlazorWebApp { get; set; }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.Routing
{
    public class AbpRouterOptions
    {
        public Assembly AppAssembly { get; set; }

        public List<Assembly> AdditionalAssemblies { get; } = new();
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.Layout
{
    public class PageHeaderOptions
    {
        public bool RenderPageTitle { get; set; } = true;

        public bool RenderBreadcrumbs { get; set; } = true;
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars
{
    public class PageToolbar
    {
    }
}
