/*
 * Tests AutoPropertyColumn and SharedDataGrid. Column builds an AutoPropertyColumn for one Row
 * property and passes on any named parameters. RenderGrid always gives SharedDataGrid a Name
 * column, a card template and a toolbar, and each test adds its own data and callbacks. Server
 * answers grid requests from Rows by the requested page and page size, records each request, and
 * claims 45 items in all. On wide windows the grid is a table with a pager; at 400 px the same
 * data shows as cards with a MudPagination, and Resize moves a rendered grid across that
 * breakpoint.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Services;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;
using Xunit;

namespace MudBlazorTheme.Tests;

public record Row(string Name, bool Paid, bool? Checked, DateTime Date, decimal Total, int Count);

public class GridTests : ThemeTestContext
{
    /// <summary>
    /// Row1 is paid and has a null Checked; every other row is unpaid with Checked false. All rows
    /// share one date and one total, and Count is i.
    /// </summary>
    private static readonly List<Row> Rows = Enumerable.Range(1, 23)
        .Select(i => new Row($"row{i}", i == 1, i == 1 ? null : false, new DateTime(2024, 3, 5), 1234567.5m, i))
        .ToList();

    /// <summary>
    /// Each tuple becomes a component parameter by name, so a test can set any column parameter,
    /// such as Format or CellTemplate.
    /// </summary>
    private static RenderFragment Column<TProperty>(System.Linq.Expressions.Expression<Func<Row, TProperty>> property, params (string Name, object Value)[] parameters) => b =>
    {
        b.OpenComponent<AutoPropertyColumn<Row, TProperty>>(0);
        b.AddComponentParameter(1, "Property", property);
        foreach (var parameter in parameters)
        {
            b.AddComponentParameter(2, parameter.Name, parameter.Value);
        }
        b.CloseComponent();
    };

    /// <summary>
    /// Each card shows the row name in a span of class card, which the tests count and read.
    /// </summary>
    private static RenderFragment<Row> Card => row => b => b.AddMarkupContent(0, $"<span class=\"card\">{row.Name}</span>");

    private IRenderedComponent<SharedDataGrid<Row>> RenderGrid(Action<ComponentParameterCollectionBuilder<SharedDataGrid<Row>>> parameters) =>
        Render<SharedDataGrid<Row>>(p => parameters(p
            .Add(g => g.ChildContent, Column(r => r.Name))
            .Add(g => g.MobileTemplate, Card)
            .Add(g => g.ToolbarContent, "<b>tools</b>")));

    private static Func<GridState<Row>, Task<GridData<Row>>> Server(List<GridState<Row>> calls) => state =>
    {
        calls.Add(state);
        // Serves the requested page from Rows but reports 45 items, so the pager counts pages that
        // Rows cannot fill: 45 at 10 per page gives 5.
        return Task.FromResult(new GridData<Row> { Items = Rows.Skip(state.Page * state.PageSize).Take(state.PageSize), TotalItems = 45 });
    };

    [Fact]
    public void AutoPropertyColumn_formats_cells_by_type()
    {
        var grid = Render<MudDataGrid<Row>>(p => p
            .Add(g => g.Items, Rows.Take(2))
            .Add(g => g.Columns, Column(r => r.Paid) + Column(r => r.Checked) + Column(r => r.Date) + Column(r => r.Total) + Column(r => r.Count)));

        // Each entry is one row's cells, in column order Paid, Checked, Date, Total, Count.
        var cells = grid.FindAll("tbody tr").Select(r => r.QuerySelectorAll("td")).ToList();
        // Booleans render as checkboxes, checked for the paid row1. A null bool? shows no
        // checkbox, while false shows an unchecked one.
        Assert.True(cells[0][0].QuerySelector("input")!.HasAttribute("checked"));
        Assert.False(cells[1][0].QuerySelector("input")!.HasAttribute("checked"));
        Assert.Null(cells[0][1].QuerySelector("input"));
        Assert.NotNull(cells[1][1].QuerySelector("input"));
        // Dates are centred and show as 05/03/2024. The decimal is right-aligned and shows
        // 1234567.5 as 1.234.568. Ints are centred, and the int column is neither sortable nor
        // hideable.
        Assert.Equal("05/03/2024", cells[0][2].TextContent.Trim());
        Assert.Contains("text-align: center", cells[0][2].GetAttribute("style"));
        Assert.Equal("1.234.568", cells[0][3].TextContent.Trim());
        Assert.Contains("text-align: right", cells[0][3].GetAttribute("style"));
        Assert.Contains("text-align: center", cells[0][4].GetAttribute("style"));
        Assert.All(grid.FindComponents<AutoPropertyColumn<Row, int>>(), c => Assert.False(c.Instance.Sortable == true || c.Instance.Hideable == true));
    }

    [Fact]
    public void AutoPropertyColumn_keeps_what_the_caller_set()
    {
        var grid = Render<MudDataGrid<Row>>(p => p
            .Add(g => g.Items, Rows.Take(1))
            .Add(g => g.Columns, Column(r => r.Total, ("Format", "N2"), ("CellStyle", "color: red"), ("Culture", new System.Globalization.CultureInfo("en-US")), ("Sortable", true))
                + Column(r => r.Paid, ("CellTemplate", (RenderFragment<CellContext<Row>>)(c => b => b.AddContent(0, c.Item.Paid ? "paid" : "due"))))));

        var cell = grid.Find("tbody td");
        // The caller's N2 format and en-US culture give 1,234,567.50, and its CellStyle replaces
        // the default alignment; its CellTemplate and Sortable are also kept.
        Assert.Equal("1,234,567.50", cell.TextContent.Trim());
        Assert.Equal("color: red;", cell.GetAttribute("style"));
        Assert.Equal("paid", grid.FindAll("tbody td")[1].TextContent.Trim());
        Assert.True(grid.FindComponent<AutoPropertyColumn<Row, decimal>>().Instance.Sortable);
    }

    [Fact]
    public void SharedDataGrid_on_wide_screens_shows_the_grid_with_select_column_pager_and_toolbar()
    {
        MudDataGrid<Row>? bound = null;
        var selections = new List<HashSet<Row>>();
        var grid = RenderGrid(p => p
            .Add(g => g.Items, Rows)
            .Add(g => g.MultiSelection, true)
            .Add(g => g.DataGridChanged, value => bound = value)
            .Add(g => g.SelectedItemsChanged, selections.Add));

        // DataGridChanged hands out the inner MudDataGrid instance.
        Assert.Same(grid.FindComponent<MudDataGrid<Row>>().Instance, bound);
        Assert.NotNull(grid.Find("thead th").QuerySelector("input[type=checkbox]"));
        // Only the first page of the 23 rows shows, at 10 rows per page.
        Assert.Equal(10, grid.FindAll("tbody tr").Count);
        grid.FindComponent<MudDataGridPager<Row>>();
        Assert.Contains("tools", grid.Find(".mud-table-toolbar").TextContent);
        Assert.Empty(grid.FindAll(".card"));

        // The grid's selection reaches SharedDataGrid, and the next render hands it back.
        grid.Find("tbody tr input[type=checkbox]").Change(true);
        Assert.Equal(new[] { Rows[0] }, grid.Instance.SelectedItems);
        Assert.Equal(new[] { Rows[0] }, selections.Last());
        grid.Render();
        // After a re-render the inner grid still holds the selection that SharedDataGrid received
        // from it.
        Assert.Equal(new[] { Rows[0] }, grid.FindComponent<MudDataGrid<Row>>().Instance.SelectedItems);
    }

    [Fact]
    public async Task SharedDataGrid_reloads_server_data_of_the_grid()
    {
        var calls = new List<GridState<Row>>();
        var grid = RenderGrid(p => p.Add(g => g.OnServerData, Server(calls)));
        grid.WaitForAssertion(() => Assert.Equal(10, grid.FindAll("tbody tr").Count));
        // The first render may make more than one request, so only the single extra request made
        // by ReloadAsync is asserted.
        var loads = calls.Count;

        await grid.InvokeAsync(grid.Instance.ReloadAsync);

        Assert.Equal(loads + 1, calls.Count);
    }

    [Fact]
    public void SharedDataGrid_on_small_screens_pages_cards_of_static_items_and_selects_by_checkbox()
    {
        SetWindowWidth(400);
        var selections = new List<HashSet<Row>>();
        var grid = RenderGrid(p => p
            .Add(g => g.Items, Rows)
            .Add(g => g.MultiSelection, true)
            .Add(g => g.SelectedItemsChanged, selections.Add));

        // Cards replace the table, and 23 static items at 10 per page give 3 pages.
        grid.WaitForAssertion(() => Assert.Equal(10, grid.FindAll(".card").Count));
        Assert.Empty(grid.FindAll("table"));
        Assert.Contains("tools", grid.Markup);
        Assert.Equal(3, grid.FindComponent<MudPagination>().Instance.Count);

        // The checkbox at index 1 belongs to the second card, so Rows[1] is reported.
        grid.FindAll(".mud-card .mud-checkbox input")[1].Change(true);
        Assert.Equal(new[] { Rows[1] }, selections.Last());

        // Page 3 holds the last three rows, 21 to 23.
        grid.FindAll(".mud-pagination-item button").Single(b => b.TextContent.Trim() == "3").Click();
        Assert.Equal(new[] { "row21", "row22", "row23" }, grid.FindAll(".card").Select(c => c.TextContent));
    }

    [Fact]
    public async Task SharedDataGrid_on_small_screens_loads_server_pages_with_a_loading_bar()
    {
        SetWindowWidth(400);
        var calls = new List<GridState<Row>>();
        var pending = new TaskCompletionSource<GridData<Row>>();
        // The first request is answered at once; later ones wait on pending, so the reload can be
        // seen while it is still running.
        var grid = RenderGrid(p => p.Add(g => g.OnServerData, state => calls.Count == 0 ? Server(calls)(state) : pending.Task));
        grid.WaitForAssertion(() => Assert.Equal(10, grid.FindAll(".card").Count));
        // The 45 claimed items make 5 pages, and the first request asks for page 0 with size 10.
        Assert.Equal(5, grid.FindComponent<MudPagination>().Instance.Count);
        Assert.Equal((0, 10), (calls[0].Page, calls[0].PageSize));

        var reload = grid.InvokeAsync(grid.Instance.ReloadAsync);
        // The loading bar shows while the reload waits. The two-item result then replaces the
        // cards and removes the bar.
        grid.WaitForAssertion(() => grid.FindComponent<MudProgressLinear>());
        pending.SetResult(new GridData<Row> { Items = Rows.Take(2), TotalItems = 2 });
        await reload;

        Assert.Equal(2, grid.FindAll(".card").Count);
        Assert.Empty(grid.FindComponents<MudProgressLinear>());
    }

    [Fact]
    public async Task SharedDataGrid_follows_the_window_across_the_breakpoint()
    {
        SetWindowWidth(400);
        var grid = RenderGrid(p => p.Add(g => g.Items, Rows));
        grid.WaitForAssertion(() => Assert.Equal(10, grid.FindAll(".card").Count));

        // At 1400 px (Lg) the table and its pager appear, showing 1-10 of 23; back at 400 px (Xs)
        // the cards and the 3 pages return.
        await Resize(grid, 1400, Breakpoint.Lg);
        grid.WaitForAssertion(() => Assert.Contains("1-10 of 23", grid.Find(".mud-table-pagination").TextContent));

        await Resize(grid, 400, Breakpoint.Xs);
        grid.WaitForAssertion(() => Assert.Equal(10, grid.FindAll(".card").Count));
        Assert.Equal(3, grid.FindComponent<MudPagination>().Instance.Count);
    }

    /// <summary>
    /// Reports a new window size as the browser's resize listener does.
    /// </summary>
    private Task Resize(IRenderedComponent<SharedDataGrid<Row>> grid, int width, Breakpoint breakpoint)
    {
        // Takes the last registration made through MudBlazor's resize listener, looks up the
        // viewport service's RaiseOnResized by reflection, and calls it on the renderer's
        // dispatcher. The call gets the new size, the breakpoint and the registration's third
        // argument.
        var listener = JSInterop.Invocations["mudResizeListenerFactory.listenForResize"].Last();
        var service = Get<IBrowserViewportService>();
        var raise = service.GetType().GetMethod("RaiseOnResized")!;
        return grid.InvokeAsync(() => (Task)raise.Invoke(service, new object[] { new BrowserWindowSize { Width = width, Height = 900 }, breakpoint, listener.Arguments[2]! })!);
    }

    [Fact]
    public void SharedDataGrid_card_click_in_single_selection_sets_the_item_before_row_click()
    {
        SetWindowWidth(400);
        Row? selectedAtClick = null;
        IRenderedComponent<SharedDataGrid<Row>> grid = null!;
        // grid is assigned before any click, so the handler can read SelectedItem at the moment
        // the row is clicked.
        grid = RenderGrid(p => p
            .Add(g => g.Items, Rows)
            .Add(g => g.OnRowClick, row => selectedAtClick = grid.Instance.SelectedItem));

        // In single selection, a click on the third card's parent sets SelectedItem to Rows[2]
        // before OnRowClick runs, and cards get no checkbox without MultiSelection.
        grid.WaitForAssertion(() => grid.FindAll(".card")[2].ParentElement!.Click());

        Assert.Same(Rows[2], selectedAtClick);
        Assert.Empty(grid.FindAll(".mud-card .mud-checkbox"));
    }
}
