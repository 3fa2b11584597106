/*
 * Renders a search form in two layouts chosen by screen width, with exactly one shown at a time.
 * Wider screens get the caller's SearchFields in a grid with an inline search button. Narrower
 * screens get a single button that opens a bottom drawer holding the same fields. Both search
 * buttons raise OnSearch, and the drawer button closes the drawer first. _isOpen is the only
 * state: the mobile button sets it, and the close icon, the drawer's OpenChanged and a mobile
 * search clear it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class SharedSearchForm : ComponentBase
{
    /// <summary>
    /// Constant SVG path markup, passed as MudBlazor icon strings to the buttons and the drawer
    /// title below.
    /// </summary>
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";
    private const string FilterIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 18h4v-2h-4v2zM3 6v2h18V6H3zm3 7h12v-2H6v2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
    private const string RoundedSearchIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27c1.2-1.4 1.82-3.31 1.48-5.34-.47-2.78-2.79-5-5.59-5.34-4.23-.52-7.79 3.04-7.27 7.27.34 2.8 2.56 5.12 5.34 5.59 2.03.34 3.94-.28 5.34-1.48l.27.28v.79l4.25 4.25c.41.41 1.08.41 1.49 0 .41-.41.41-1.08 0-1.49L15.5 14zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    /// <summary>
    /// The same fragment is rendered in both layouts. On desktop it shares a MudGrid with the
    /// button cell, so its own grid items lay out in the same 12-column row.
    /// </summary>
    [Parameter]
    public RenderFragment SearchFields { get; set; } = default!;

    [Parameter]
    public EventCallback OnSearch { get; set; }

    [Parameter]
    public string SearchButtonText { get; set; } = "Tìm kiếm";

    /// <summary>
    /// Controls drawer visibility and matters only for the mobile layout.
    /// </summary>
    private bool _isOpen;
    
    [Inject]
    private IBrowserViewportService BreakpointService { get; set; } = default!;

    private async Task OnSearchClick()
    {
        await OnSearch.InvokeAsync();
    }

    /// <summary>
    /// Closing first means the render that follows the handler already shows the drawer gone when
    /// the search completes.
    /// </summary>
    private async Task HandleMobileSearch()
    {
        _isOpen = false;
        await OnSearch.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With Invert set, MudHidden shows its content only inside the breakpoint. This block is
        // for MdAndUp and the next for SmAndDown, so the two ranges never overlap.
        builder.OpenComponent<MudHidden>(0);
        builder.AddComponentParameter(1, "Breakpoint", Breakpoint.MdAndUp);
        builder.AddComponentParameter(2, "Invert", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderDesktopForm);
        builder.CloseComponent();

        builder.OpenComponent<MudHidden>(27);
        builder.AddComponentParameter(28, "Breakpoint", Breakpoint.SmAndDown);
        builder.AddComponentParameter(29, "Invert", true);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)RenderMobileForm);
        builder.CloseComponent();
    }

    private void RenderDesktopForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(4);
        builder.AddComponentParameter(5, "Class", "pa-4 mb-4");
        builder.AddComponentParameter(6, "Elevation", 1);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(8);
            paper.AddComponentParameter(9, "Spacing", 2);
            paper.AddComponentParameter(10, "Class", "d-flex align-items-center");
            paper.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
            {
                // The caller's fields come first, then the button cell, which spans all 12 columns
                // on xs and 2 columns from md up.
                grid.AddContent(12, SearchFields);
                grid.OpenComponent<MudItem>(14);
                grid.AddComponentParameter(15, "xs", 12);
                grid.AddComponentParameter(16, "md", 2);
                grid.AddComponentParameter(17, "Class", "d-flex align-center");
                grid.AddAttribute(18, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(19);
                    item.AddComponentParameter(20, "Variant", Variant.Filled);
                    item.AddComponentParameter(21, "Color", Color.Default);
                    // Raises OnSearch directly with no state change, since there is no drawer to
                    // close in this layout.
                    item.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSearchClick));
                    item.AddComponentParameter(23, "StartIcon", SearchIcon);
                    item.AddAttribute(24, "ChildContent", (RenderFragment)(button => button.AddContent(25, SearchButtonText)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderMobileForm(RenderTreeBuilder builder)
    {
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "d-flex justify-end mb-2");
        builder.OpenComponent<MudButton>(33);
        builder.AddComponentParameter(34, "Variant", Variant.Outlined);
        builder.AddComponentParameter(35, "Color", Color.Primary);
        // Only opens the drawer. The EventCallback triggers a re-render, which then reaches the
        // drawer branch below.
        builder.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isOpen = true; }));
        builder.AddComponentParameter(37, "StartIcon", FilterIcon);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(button => button.AddContent(39, SearchButtonText)));
        builder.CloseComponent();
        builder.CloseElement();

        // A closed drawer is removed from the tree rather than hidden. Reopening it rebuilds it,
        // including a fresh SearchFields instance.
        if (!_isOpen)
        {
            return;
        }

        builder.OpenComponent<MudDrawer>(40);
        builder.AddComponentParameter(41, "Anchor", Anchor.Bottom);
        builder.AddComponentParameter(42, "Height", "auto");
        builder.AddComponentParameter(43, "Elevation", 4);
        builder.AddComponentParameter(44, "Variant", DrawerVariant.Temporary);
        builder.AddComponentParameter(45, "Class", "rounded-t-xl");
        // Open is always true here, because this point is reached only when _isOpen is set.
        // OpenChanged lets the drawer close itself by setting _isOpen to false, which drops it on
        // the next render.
        builder.AddComponentParameter(46, "Open", _isOpen);
        builder.AddComponentParameter(47, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => { _isOpen = value; }));
        builder.AddAttribute(48, "ChildContent", (RenderFragment)RenderDrawerContent);
        builder.CloseComponent();
    }

    private void RenderDrawerContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "pa-4");
        // Caps the drawer at 80% of the viewport height and scrolls inside it, so long field lists
        // stay reachable.
        builder.AddAttribute(51, "style", "max-height: 80vh; overflow-y: auto;");
        // Fixed markup that draws a small centered rounded bar at the top of the drawer, colored
        // with the theme's line color.
        builder.AddMarkupContent(52, "<div class=\"d-flex justify-center mb-2\"><div style=\"width: 40px; height: 4px; background-color: var(--mud-palette-lines-default); border-radius: 2px;\"></div></div>");

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "d-flex align-center justify-space-between mb-4");
        builder.OpenComponent<MudText>(55);
        builder.AddComponentParameter(56, "Typo", Typo.h6);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudIcon>(58);
            title.AddComponentParameter(59, "Icon", SearchIcon);
            title.AddComponentParameter(60, "Class", "me-2");
            title.CloseComponent();
            title.AddContent(61, SearchButtonText);
        }));
        builder.CloseComponent();
        builder.OpenComponent<MudIconButton>(63);
        builder.AddComponentParameter(64, "Icon", CloseIcon);
        // Closes the drawer without searching.
        builder.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isOpen = false; }));
        builder.AddComponentParameter(66, "Size", Size.Small);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<MudStack>(68);
        builder.AddComponentParameter(69, "Spacing", 4);
        builder.AddComponentParameter(70, "Class", "pb-4");
        builder.AddAttribute(71, "ChildContent", (RenderFragment)(stack =>
        {
            // The same SearchFields fragment as the desktop layout, stacked vertically with the
            // search button below it.
            stack.AddContent(72, SearchFields);
            stack.OpenComponent<MudButton>(74);
            stack.AddComponentParameter(75, "Variant", Variant.Filled);
            stack.AddComponentParameter(76, "Color", Color.Secondary);
            stack.AddComponentParameter(77, "Size", Size.Small);
            stack.AddComponentParameter(78, "StartIcon", RoundedSearchIcon);
            // HandleMobileSearch clears _isOpen and then awaits OnSearch.
            stack.AddComponentParameter(79, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMobileSearch));
            stack.AddComponentParameter(80, "FullWidth", true);
            stack.AddAttribute(81, "ChildContent", (RenderFragment)(button => button.AddContent(82, SearchButtonText)));
            stack.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
