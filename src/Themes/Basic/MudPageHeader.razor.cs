/*
 * Holds the inputs of a page header: a title, child content, a page toolbar and breadcrumb
 * settings, plus injected page header options. ToolbarItemRenders begins as an empty list that
 * nothing here fills, and both lifecycle overrides just await the base implementation.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public partial class MudPageHeader
{
    [Parameter]
    public string? Title { get; set; } = null;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public PageToolbar? Toolbar { get; set; }

    [Inject]
    private IOptions<PageHeaderOptions> Options { get; set; } = default!;

    protected List<RenderFragment> ToolbarItemRenders { get; set; } = new List<RenderFragment>();

    [Parameter]
    public bool BreadcrumbShowHome { get; set; } = true;

    [Parameter]
    public bool BreadcrumbShowCurrent { get; set; } = true;

    /// <summary>
    /// Starts as a new empty list per instance, so it is null only if a caller passes null.
    /// </summary>
    [Parameter]
    public List<BreadcrumbItem> BreadcrumbItems { get; set; } = new List<BreadcrumbItem>();

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }
}
