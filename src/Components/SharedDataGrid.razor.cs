/*
 * Shows a MudDataGrid on medium and wider screens and a list of cards on small screens, each
 * inside its own MudHidden, and feeds both views from either a static Items list or the
 * OnServerData callback. _items holds what the cards display and what the grid gets in static
 * mode: one 10-item page on mobile, otherwise the whole static list. The first render reads the
 * breakpoint from the viewport service and sets _isMobile and _breakpointRead; after that,
 * HiddenChanged on the card view's MudHidden tracks crossings. Server loads for both the grid and
 * card paging go through HandleServerData, which sets _items, _totalPageCount and _loading.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class SharedDataGrid<T> : ComponentBase
{
    private MudDataGrid<T> _grid;
    [Parameter]
    public MudDataGrid<T> DataGrid { get; set; }
    [Parameter] public EventCallback<MudDataGrid<T>> DataGridChanged { get; set; }
    [Parameter]
    public bool Bordered { get; set; } = true;
    [Parameter]
    public bool Striped { get; set; } = true;
    [Parameter]
    public bool Dense { get; set; } = true;
    /// <summary>
    /// The card view renders this list directly, so it must hold exactly the current page whenever
    /// _isMobile is true.
    /// </summary>
    private List<T> _items = new();

    [Parameter]
    public int Elevation { get; set; } = 2;
    [Inject]
    private IBrowserViewportService BreakpointService { get; set; }
    [Parameter]
    public bool HorizontalScrollbar { get; set; } = true;
    [Parameter]
    public bool ShowToolbar { get; set; } = true;
    [Parameter]
    public bool SelectOnRowClick { get; set; } = true;
    [Parameter]
    public ResizeMode ColumnResizeMode { get; set; } = ResizeMode.Column;
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public RenderFragment<T> MobileTemplate { get; set; }
    [Parameter] public RenderFragment ToolbarContent { get; set; }
    [Parameter] public Func<GridState<T>, Task<GridData<T>>> OnServerData { get; set; }
    [Parameter] public EventCallback<T> OnRowClick { get; set; }

    [Parameter] public bool MultiSelection { get; set; }
    [Parameter] public List<T> Items { get; set; }
    /// <summary>
    /// OnCheckboxChanged adds to and removes from this set in place before raising
    /// SelectedItemsChanged.
    /// </summary>
    [Parameter] public HashSet<T> SelectedItems { get; set; } = new();
    [Parameter] public EventCallback<HashSet<T>> SelectedItemsChanged { get; set; }
    [Parameter] public T SelectedItem { get; set; }
    [Parameter] public EventCallback<T> SelectedItemChanged { get; set; }

    private bool _isMobile;
    /// <summary>
    /// Stays false until the first breakpoint read succeeds, and OnMobileHiddenChanged ignores
    /// events until then.
    /// </summary>
    private bool _breakpointRead;

    /// <summary>
    /// The reference capture assigns this on render, and each assignment also hands the grid
    /// instance to the parent through DataGridChanged.
    /// </summary>
    private MudDataGrid<T> DataGridRef
    {
        get => _grid;
        set
        {
            _grid = value;
            if (DataGridChanged.HasDelegate)
            {
                DataGridChanged.InvokeAsync(value);
            }
        }
    }

    public bool IsMobile { get => _isMobile; set => _isMobile = value; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudHidden>(0);
        // SmAndDown hides the grid on small screens, so the grid only shows from Md up.
        builder.AddComponentParameter(1, "Breakpoint", Breakpoint.SmAndDown);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<MudDataGrid<T>>(3);
            // Exactly one data source is given to the grid: the local list when there is no
            // OnServerData, otherwise the ServerData function.
            gridBuilder.AddComponentParameter(4, "Items", OnServerData == null ? _items : null);
            gridBuilder.AddComponentParameter(5, "ServerData", OnServerData != null ? new Func<GridState<T>, CancellationToken, Task<GridData<T>>>(HandleServerData) : null);
            gridBuilder.AddComponentParameter(6, "Bordered", Bordered);
            gridBuilder.AddComponentParameter(7, "Striped", Striped);
            gridBuilder.AddComponentParameter(8, "Dense", Dense);
            gridBuilder.AddComponentParameter(9, "MultiSelection", MultiSelection);
            gridBuilder.AddComponentParameter(10, "SelectOnRowClick", SelectOnRowClick);
            gridBuilder.AddComponentParameter(11, "SelectedItems", SelectedItems);
            // Selection sets go through OnSelectedItemsChangedInternal so the local SelectedItems
            // is replaced before the parent is told.
            gridBuilder.AddComponentParameter(12, "SelectedItemsChanged", EventCallback.Factory.Create<HashSet<T>>(this, OnSelectedItemsChangedInternal));
            gridBuilder.AddComponentParameter(13, "SelectedItem", SelectedItem);
            gridBuilder.AddComponentParameter(14, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, SelectedItemChanged));
            gridBuilder.AddComponentParameter(15, "ColumnResizeMode", ColumnResizeMode);
            gridBuilder.AddComponentParameter(16, "Elevation", Elevation);
            gridBuilder.AddComponentParameter(17, "HorizontalScrollbar", HorizontalScrollbar);
            gridBuilder.AddAttribute(18, "ToolBarContent", (RenderFragment)(toolbarBuilder =>
            {
                toolbarBuilder.AddContent(19, ToolbarContent);
            }));
            gridBuilder.AddAttribute(20, "Columns", (RenderFragment)(columnsBuilder =>
            {
                // In multi-selection the checkbox column is placed ahead of the caller's columns.
                if (MultiSelection)
                {
                    columnsBuilder.OpenComponent<SelectColumn<T>>(21);
                    columnsBuilder.CloseComponent();
                }
                columnsBuilder.AddContent(22, ChildContent);
            }));
            gridBuilder.AddAttribute(23, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudDataGridPager<T>>(24);
                pagerBuilder.CloseComponent();
            }));
            // ReloadAsync relies on this captured reference to ask the desktop grid to refetch.
            gridBuilder.AddComponentReferenceCapture(25, value => DataGridRef = (MudDataGrid<T>)value);
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudHidden>(27);
        // MdAndUp hides the card view on medium and wider screens, the complement of the grid's
        // breakpoint.
        builder.AddComponentParameter(28, "Breakpoint", Breakpoint.MdAndUp);
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(mobileBuilder =>
        {
            // ShowToolbar only affects the card view; the grid's toolbar slot always receives
            // ToolbarContent.
            if (ShowToolbar)
            {
                mobileBuilder.OpenComponent<MudCard>(30);
                mobileBuilder.AddComponentParameter(31, "Class", "mb-2");
                mobileBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(toolbarBuilder =>
                {
                    toolbarBuilder.AddContent(33, ToolbarContent);
                }));
                mobileBuilder.CloseComponent();
            }
            // _loading is only shown here; the desktop grid shows its own loading state.
            if (_loading)
            {
                mobileBuilder.OpenComponent<MudProgressLinear>(34);
                mobileBuilder.AddComponentParameter(35, "Color", Color.Primary);
                mobileBuilder.AddComponentParameter(36, "Indeterminate", true);
                mobileBuilder.CloseComponent();
            }
            mobileBuilder.OpenComponent<MudStack>(37);
            mobileBuilder.AddComponentParameter(38, "Spacing", 2);
            mobileBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(stackBuilder =>
            {
                foreach (var item in _items)
                {
                    stackBuilder.OpenComponent<MudCard>(40);
                    stackBuilder.AddComponentParameter(41, "Elevation", 1);
                    stackBuilder.AddComponentParameter(42, "Class", "pa-2");
                    stackBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        cardBuilder.OpenElement(44, "div");
                        cardBuilder.AddAttribute(45, "class", "d-flex align-center");
                        if (MultiSelection)
                        {
                            cardBuilder.OpenComponent<MudCheckBox<bool>>(46);
                            // Each checkbox reflects whether the card's item is in SelectedItems.
                            cardBuilder.AddComponentParameter(47, "Value", SelectedItems.Contains(item));
                            cardBuilder.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<bool>(this, val => OnCheckboxChanged(item, val)));
                            cardBuilder.AddComponentParameter(49, "Color", Color.Primary);
                            cardBuilder.CloseComponent();
                        }
                        cardBuilder.OpenElement(50, "div");
                        // The click target is the inner div beside the checkbox, so ticking a
                        // checkbox does not also trigger HandleRowClick.
                        cardBuilder.AddAttribute(51, "onclick", EventCallback.Factory.Create(this, () => HandleRowClick(item)));
                        cardBuilder.AddAttribute(52, "class", "mud-ripple cursor-pointer flex-grow-1");
                        cardBuilder.AddContent(53, MobileTemplate.Invoke(item));
                        cardBuilder.CloseElement();
                        cardBuilder.CloseElement();
                    }));
                    stackBuilder.CloseComponent();
                }
                stackBuilder.OpenElement(54, "div");
                stackBuilder.AddAttribute(55, "class", "d-flex justify-center mt-4");
                stackBuilder.OpenComponent<MudPagination>(56);
                // MudPagination reports 1-based pages, and OnPageChanged turns them into the
                // 0-based _currentPage.
                stackBuilder.AddComponentParameter(57, "SelectedChanged", EventCallback.Factory.Create<int>(this, OnPageChanged));
                stackBuilder.AddComponentParameter(58, "Count", _totalPageCount);
                stackBuilder.CloseComponent();
                stackBuilder.CloseElement();
            }));
            mobileBuilder.CloseComponent();
        }));
        builder.AddComponentParameter(59, "HiddenChanged", EventCallback.Factory.Create<bool>(this, OnMobileHiddenChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// Before the breakpoint is known, _isMobile is false, so static data starts as the whole list.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (OnServerData == null && Items != null)
        {
            _items = Items;
        }

        await base.OnInitializedAsync();
    }

    private int _currentPage = 0;

    /// <summary>
    /// The breakpoint is read once, after the first render. Later changes arrive through
    /// OnMobileHiddenChanged.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            try
            {
                var breakpoint = await BreakpointService.GetCurrentBreakpointAsync();
                // Breakpoint values are ordered, so this is true for Xs and Sm, the same range the
                // SmAndDown MudHidden hides the grid for.
                _isMobile = breakpoint <= Breakpoint.Sm;
                _breakpointRead = true;

                if (_isMobile)
                {
                    if (OnServerData == null && Items != null)
                    {
                        _currentPage = 0;
                        UpdateMobileItemsForStaticData();
                    }
                    else if (OnServerData != null)
                    {
                        // In server mode the card view has no data until this first manual load of
                        // page 0.
                        await LoadDataManual();
                    }
                }
                else
                {
                    if (OnServerData == null && Items != null)
                    {
                        _items = Items;
                    }
                }

                // The fields changed after the render had finished, so a new render is requested
                // to show them.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                // On failure _breakpointRead stays false, so later HiddenChanged events are
                // ignored and the component keeps its desktop state.
                Console.WriteLine($"Failed to get breakpoint during render: {ex.Message}");
            }
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Only static data is handled here. On mobile the list is re-sliced at the current page, so
    /// new Items keep the page the user was on.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (OnServerData == null && Items != null)
        {
            if (_isMobile)
            {
                UpdateMobileItemsForStaticData();
            }
            else
            {
                _items = Items;
            }
        }
    }

    /// <summary>
    /// After the first breakpoint read, the card view's MudHidden reports each time the window
    /// crosses the breakpoint, so the flag follows it: the cards start again at their first page
    /// and the grid gets the whole static list back.
    /// </summary>
    private async Task OnMobileHiddenChanged(bool hidden)
    {
        // Nothing happens before the first breakpoint read, or when the reported state already
        // matches _isMobile.
        if (!_breakpointRead || _isMobile == !hidden)
        {
            return;
        }

        _isMobile = !hidden;
        _currentPage = 0;
        // Switching to cards with server data loads page 0. Otherwise OnParametersSet re-slices or
        // restores the static list, and in server mode leaves _items alone because the grid
        // fetches its own data.
        if (_isMobile && OnServerData != null)
        {
            await LoadDataManual();
        }
        else
        {
            OnParametersSet();
        }
    }

    private int _totalPageCount = 0;

    private void UpdateMobileItemsForStaticData()
    {
        if (Items == null) return;

        // Example: with 25 items and _currentPage 2, Skip(20).Take(10) leaves the last 5 items.
        _items = Items.Skip(_currentPage * 10).Take(10).ToList();
        // The same 25 items give Ceiling(2.5) = 3 pages.
        _totalPageCount = (int)Math.Ceiling((double)Items.Count / 10);
    }

    /// <summary>
    /// Used only by the card checkboxes; the desktop grid reports selection through
    /// OnSelectedItemsChangedInternal.
    /// </summary>
    private async Task OnCheckboxChanged(T item, bool isChecked)
    {
        if (isChecked)
        {
            SelectedItems.Add(item);
        }
        else
        {
            SelectedItems.Remove(item);
        }

        await SelectedItemsChanged.InvokeAsync(SelectedItems);
    }

    /// <summary>
    /// Fetches the card view's current page with a fixed page size of 10 and shows the progress bar
    /// while waiting.
    /// </summary>
    public async Task LoadDataManual()
    {
        _loading = true;
        StateHasChanged();

        var state = new GridState<T>
        {
            Page = _currentPage,
            PageSize = 10
        };

        try
        {
            await HandleServerData(state);
        }
        finally
        {
            // A failed load still stops the progress bar; the error goes on to the caller.
            _loading = false;
            StateHasChanged();
        }
    }

    private bool _loading = false;
    /// <summary>
    /// This is the desktop grid's ServerData callback and also the card paging loader. In both
    /// cases _items and _totalPageCount take the response, and the grid's page count follows the
    /// grid's own PageSize.
    /// </summary>
    private async Task<GridData<T>> HandleServerData(GridState<T> state, CancellationToken token = default)
    {
        // Without a callback an empty result is returned.
        if (OnServerData == null)
            return new GridData<T>();

        _loading = true;
        var resp = await OnServerData.Invoke(state);
        _items = resp.Items.ToList();

        // Example: 23 total items at a page size of 10 gives 3 pages for the card pagination.
        _totalPageCount = (int)Math.Ceiling((double)resp.TotalItems / state.PageSize);

        // This reset runs only when the callback succeeds; LoadDataManual's finally block covers a
        // failed call.
        _loading = false;
        StateHasChanged();
        return resp;
    }

    private async Task OnPageChanged(int page)
    {
        // Page 1 from MudPagination becomes _currentPage 0, which matches Skip(0) and the server
        // state's Page.
        _currentPage = page - 1;

        if (OnServerData != null)
        {
            var state = new GridState<T>
            {
                Page = _currentPage,
                PageSize = 10
            };
            await HandleServerData(state);
        }
        else
        {
            UpdateMobileItemsForStaticData();
        }
    }

    /// <summary>
    /// Public refresh. On mobile it refetches or re-slices the current page. On desktop it asks the
    /// grid to reload server data, or just re-renders static data. Before the grid reference
    /// exists, a desktop call does nothing.
    /// </summary>
    public async Task ReloadAsync()
    {
        if (_isMobile)
        {
            if (OnServerData != null)
            {
                await LoadDataManual();
            }
            else
            {
                UpdateMobileItemsForStaticData();
                StateHasChanged();
            }
        }
        else if (_grid != null)
        {
            if (OnServerData != null)
            {
                await _grid.ReloadServerData();
            }
            else
            {
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// In single selection a card tap becomes the selected item and the parent is notified.
    /// OnRowClick fires in both modes.
    /// </summary>
    private async Task HandleRowClick(T item)
    {
        if (!MultiSelection)
        {
            SelectedItem = item;
            await SelectedItemChanged.InvokeAsync(item);
        }

        await OnRowClick.InvokeAsync(item);
    }

    /// <summary>
    /// Keeps the local set in step with the grid before forwarding it, so the card checkboxes read
    /// the same selection.
    /// </summary>
    private async Task OnSelectedItemsChangedInternal(HashSet<T> items)
    {
        SelectedItems = items;
        if (SelectedItemsChanged.HasDelegate)
        {
            await SelectedItemsChanged.InvokeAsync(items);
        }
    }
}
