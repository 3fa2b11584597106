/*
 * Branding component code-behind that receives the current tenant and the branding provider
 * through dependency injection.
 */
using Microsoft.AspNetCore.Components;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Ui.Branding;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public partial class Branding: ComponentBase
{
    [Inject] protected ICurrentTenant CurrentTenant { get; set; }
    [Inject] protected IBrandingProvider BrandingProvider { get; set; }
}
