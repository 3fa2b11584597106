/*
 * Partial App component whose only addition here is the ABP router options, injected by the Blazor
 * container.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;


namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic
{
    public partial class App : ComponentBase
    {
        [Inject] IOptions<AbpRouterOptions> RouterOptions { get; set; } = default!;
    }
}
