/*
 * Renders a page heading block: breadcrumbs if any are given, a bold title with an optional
 * subtitle, and an optional toolbar area. Flex utility classes stack the title and toolbar on
 * narrow screens. From the sm breakpoint up, they sit on one row pushed to opposite ends.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class SharedPageHeader : ComponentBase
{
    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string Subtitle { get; set; } = string.Empty;

    [Parameter]
    public string Class { get; set; } = string.Empty;

    /// <summary>
    /// A null or empty list leaves out the breadcrumbs component entirely.
    /// </summary>
    [Parameter]
    public List<BreadcrumbItem> BreadcrumbItems { get; set; } = null;

    [Parameter]
    public RenderFragment ToolbarContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The caller's Class is appended after the base classes. An empty Class only adds a
        // trailing space.
        builder.AddAttribute(1, "class", "d-flex flex-column mb-6 " + Class);

        if (BreadcrumbItems != null && BreadcrumbItems.Any())
        {
            builder.OpenComponent<MudBreadcrumbs>(2);
            builder.AddComponentParameter(3, "Items", BreadcrumbItems);
            builder.AddComponentParameter(4, "Class", "pa-0 mb-1");
            builder.CloseComponent();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-flex flex-column flex-sm-row align-start align-sm-center justify-space-between gap-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column");

        builder.OpenComponent<MudText>(9);
        builder.AddComponentParameter(10, "Typo", Typo.h5);
        builder.AddComponentParameter(11, "Color", Color.Primary);
        builder.AddComponentParameter(12, "Class", "font-weight-bold");
        // The title text is always rendered, even when it is empty, so the heading row keeps its
        // structure.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(title => title.AddContent(14, Title)));
        builder.CloseComponent();

        // The subtitle line appears only when Subtitle has text.
        if (!string.IsNullOrEmpty(Subtitle))
        {
            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.body2);
            builder.AddComponentParameter(17, "Color", Color.Secondary);
            builder.AddComponentParameter(18, "Class", "mt-1");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(subtitle => subtitle.AddContent(20, Subtitle)));
            builder.CloseComponent();
        }

        builder.CloseElement();

        // The toolbar wrapper is emitted only when content is supplied. It is full width (w-100)
        // below sm and sizes to its content from sm up, right-aligned in both cases.
        if (ToolbarContent != null)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "d-flex align-center gap-2 w-100 w-sm-auto justify-end");
            builder.AddContent(23, ToolbarContent);
            builder.CloseElement();
        }

        // Closes the title/toolbar row. The next line closes the outer container opened at the
        // start.
        builder.CloseElement();
        builder.CloseElement();
    }
}
