/*
 * Wraps MudDateRangePicker with fixed dd/MM/yy formats and auto-close, and passes the picked range
 * back through DateRangeChanged. After the first render it asks the viewport service for the
 * current breakpoint once. On small screens it then uses a dialog picker showing one month; on
 * larger screens it uses an inline picker showing two. The layout is not read again after that, so
 * resizing the window later does not change it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class SharedDateRangePicker : ComponentBase, IAsyncDisposable
{
    [Inject] private IBrowserViewportService BreakpointService { get; set; }

    [Parameter] public DateRange? DateRange { get; set; }
    [Parameter] public EventCallback<DateRange?> DateRangeChanged { get; set; }
    [Parameter] public string Label { get; set; } = "Chọn khoảng thời gian";
    [Parameter] public string PlaceholderStart { get; set; } = "Từ ngày";
    [Parameter] public string PlaceholderEnd { get; set; } = "Đến ngày";
    [Parameter] public Variant Variant { get; set; }
    [Parameter] public Margin Margin { get; set; } = Margin.Dense;
    [Parameter] public bool Clearable { get; set; } = true;
    [Parameter] public string Class { get; set; }

    /// <summary>
    /// These start as a default variant and two months, and are overwritten after the first render.
    /// </summary>
    private PickerVariant _pickerVariant;
    private bool _isMobile = false;
    private int _displayMonths = 2;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDateRangePicker>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "DateRange", DateRange);
        builder.AddComponentParameter(3, "DateRangeChanged", EventCallback.Factory.Create<DateRange?>(this, OnDateRangeChanged));
        builder.AddComponentParameter(4, "Variant", Variant);
        builder.AddComponentParameter(5, "Margin", Margin);
        builder.AddComponentParameter(6, "Clearable", Clearable);
        builder.AddComponentParameter(7, "PlaceholderStart", PlaceholderStart);
        builder.AddComponentParameter(8, "PlaceholderEnd", PlaceholderEnd);
        builder.AddComponentParameter(9, "AutoClose", true);
        builder.AddComponentParameter(10, "DateFormat", "dd/MM/yy");
        builder.AddComponentParameter(11, "PickerVariant", _pickerVariant);
        builder.AddComponentParameter(12, "DisplayMonths", _displayMonths);
        builder.AddComponentParameter(13, "TitleDateFormat", "dd/MM/yy");
        builder.AddComponentParameter(14, "Class", Class);
        builder.CloseComponent();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await UpdateValuesBasedOnBreakpoint();
            // The picker's parameters changed after rendering, so a new render is needed for them
            // to reach the picker.
            StateHasChanged();
        }
    }

    private async Task UpdateValuesBasedOnBreakpoint()
    {
        var breakpoint = await BreakpointService.GetCurrentBreakpointAsync();
        // True for Xs and Sm, since breakpoint values are ordered.
        _isMobile = breakpoint <= Breakpoint.Sm;

        _pickerVariant = _isMobile ? PickerVariant.Dialog : PickerVariant.Inline;
        _displayMonths = _isMobile ? 1 : 2;
    }

    private async Task OnDateRangeChanged(DateRange? range)
    {
        // The local value is updated before notifying, so the next render passes the new range
        // even if the parent does not bind it back.
        DateRange = range;
        await DateRangeChanged.InvokeAsync(range);
    }

    public async ValueTask DisposeAsync()
    {
    }
}
