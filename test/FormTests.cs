/*
 * Tests the theme's form components in bUnit: EnumSelect, SharedLookupSelect,
 * SharedDateRangePicker and SharedSearchForm. Opened select lists are read from the container that
 * RenderProviders returns, not from the component itself. Tests that call SetWindowWidth before
 * rendering check the small-screen layout of the date picker and the search form, and the others
 * check the wide one. Selections and changes are observed through the components' changed
 * callbacks and the inner MudBlazor instances.
 */
using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;
using Xunit;

namespace MudBlazorTheme.Tests;

public record Customer(int Id, string Name);

public class FormTests : ThemeTestContext
{
    private static readonly List<Customer> Customers = new() { new(1, "Minh Phát"), new(2, "Hoa Sen"), new(3, "Blue River") };

    /// <summary>
    /// The providers are rendered before the select, so the list opened by the mouse-down on its
    /// input renders into them; they are returned for reading that list.
    /// </summary>
    private IRenderedComponent<ContainerFragment> OpenEnumSelect(Type? resourceType, Action<Stage>? changed = null)
    {
        var providers = RenderProviders();
        Render<EnumSelect<Stage>>(p => p
            .Add(s => s.Value, Stage.Done)
            .Add(s => s.ResourceType, resourceType)
            .Add(s => s.ValueChanged, changed ?? (_ => { })))
            .Find(".mud-input-control").MouseDown();
        return providers;
    }

    /// <summary>
    /// The trimmed text of each list item, in the order shown.
    /// </summary>
    private static List<string> Labels(IRenderedComponent<ContainerFragment> providers) =>
        providers.FindAll(".mud-list-item").Select(i => i.TextContent.Trim()).ToList();

    [Fact]
    public void EnumSelect_lists_every_value_labelled_from_the_resource_and_binds_value()
    {
        Stage? picked = null;
        var providers = OpenEnumSelect(typeof(TestResource), v => picked = v);
        // Both Stage values are listed and labelled from TestResource. Clicking the first one
        // reports Draft through ValueChanged.
        Assert.Equal(new[] { "Nháp", "Xong" }, Labels(providers));

        providers.FindAll(".mud-list-item")[0].Click();
        Assert.Equal(Stage.Draft, picked);
    }

    [Fact]
    public void EnumSelect_without_resource_shows_the_names()
    {
        // Without a resource, each label is the enum member's name.
        Assert.Equal(new[] { "Draft", "Done" }, Labels(OpenEnumSelect(null)));
    }

    [Fact]
    public async Task SharedLookupSelect_searches_items_on_shown_text_and_maps_values()
    {
        var values = new List<int>();
        // Value 2 selects the item for which ItemValueFunc gives 2, which is Customers[1].
        var lookup = Render<SharedLookupSelect<Customer, int>>(p => p
            .Add(l => l.Items, Customers)
            .Add(l => l.Value, 2)
            .Add(l => l.ItemValueFunc, c => c.Id)
            .Add(l => l.ItemTextFunc, c => c.Name)
            .Add(l => l.ValueChanged, values.Add));
        var autocomplete = lookup.FindComponent<MudAutocomplete<Customer>>().Instance;

        Assert.Same(Customers[1], autocomplete.Value);
        // The search matches on the ItemTextFunc text ignoring case, so "bLUE" finds only Blue
        // River.
        Assert.Equal(new[] { Customers[2] }, await autocomplete.SearchFunc("bLUE", default));
        await lookup.InvokeAsync(() => autocomplete.ValueChanged.InvokeAsync(Customers[2]));
        lookup.Find(".mud-input-clear-button").Click();

        // Picking Blue River reports 3, and clearing reports 0, default(int), so the reported
        // values are 3 then 0.
        Assert.Equal(new[] { 3, 0 }, values);
    }

    [Fact]
    public async Task SharedLookupSelect_finds_the_value_through_SearchFunc_or_as_the_item_itself()
    {
        var searches = new List<string>();
        // With no Items, value 3 is resolved by calling SearchFunc with empty text and matching
        // through ItemValueFunc. A later search passes the typed text on, so searches holds ""
        // then "ho".
        var bySearch = Render<SharedLookupSelect<Customer, int>>(p => p
            .Add(l => l.Value, 3)
            .Add(l => l.ItemValueFunc, c => c.Id)
            .Add(l => l.SearchFunc, text => { searches.Add(text); return Task.FromResult<IEnumerable<Customer>>(Customers); }));
        Assert.Same(Customers[2], bySearch.FindComponent<MudAutocomplete<Customer>>().Instance.Value);
        await bySearch.FindComponent<MudAutocomplete<Customer>>().Instance.SearchFunc("ho", default);
        Assert.Equal(new[] { "", "ho" }, searches);
        // Changing Value to 1 resolves the selected item again, to Customers[0].
        bySearch.Render(p => p.Add(l => l.Value, 1));
        Assert.Same(Customers[0], bySearch.FindComponent<MudAutocomplete<Customer>>().Instance.Value);

        // Item and value are both strings and no ItemValueFunc is given, so the value is shown as
        // the item itself.
        var itself = Render<SharedLookupSelect<string, string>>(p => p.Add(l => l.Value, "Hoa Sen"));
        Assert.Equal("Hoa Sen", itself.FindComponent<MudAutocomplete<string>>().Instance.Value);
    }

    /// <summary>
    /// At 1400 px the picker is inline with two months; at 400 px it is a dialog with one month.
    /// </summary>
    [Theory]
    [InlineData(1400, PickerVariant.Inline, 2)]
    [InlineData(400, PickerVariant.Dialog, 1)]
    public async Task SharedDateRangePicker_binds_the_range_and_fits_the_screen(int width, PickerVariant variant, int months)
    {
        SetWindowWidth(width);
        DateRange? changed = null;
        var picker = Render<SharedDateRangePicker>(p => p
            .Add(d => d.DateRange, new DateRange(new DateTime(2024, 3, 5), new DateTime(2024, 3, 9)))
            .Add(d => d.DateRangeChanged, r => changed = r));
        var inner = picker.FindComponent<MudDateRangePicker>();

        // The test waits here because the variant may settle only after the first render.
        picker.WaitForAssertion(() => Assert.Equal(variant, inner.Instance.PickerVariant));
        Assert.Equal(months, inner.Instance.DisplayMonths);
        // The input shows the start of the range with day first and a two-digit year: 05/03/24.
        Assert.Equal("05/03/24", picker.Find("input").GetAttribute("value"));

        var next = new DateRange(new DateTime(2024, 4, 1), new DateTime(2024, 4, 2));
        // A range picked in the inner picker reaches DateRangeChanged and also updates the
        // component's own DateRange.
        await picker.InvokeAsync(() => inner.Instance.DateRangeChanged.InvokeAsync(next));
        Assert.Equal(next, changed);
        Assert.Equal(next, picker.Instance.DateRange);
    }

    /// <summary>
    /// SearchFields is given as markup holding one input with id field, which the tests look for.
    /// </summary>
    private IRenderedComponent<SharedSearchForm> RenderSearchForm(Action onSearch) =>
        Render<SharedSearchForm>(p => p.Add(f => f.SearchFields, "<input id=\"field\" />").Add(f => f.OnSearch, onSearch));

    [Fact]
    public void SharedSearchForm_on_wide_screens_searches_inline()
    {
        var searches = 0;
        var form = RenderSearchForm(() => searches++);

        // On a wide screen the fields sit inline in a paper. Its button calls OnSearch once, and
        // no drawer is rendered.
        Assert.Single(form.FindAll(".mud-paper #field"));
        form.Find(".mud-paper button").Click();

        Assert.Equal(1, searches);
        Assert.Empty(form.FindAll(".mud-drawer"));
    }

    [Fact]
    public void SharedSearchForm_on_small_screens_searches_from_a_bottom_sheet_and_closes_it()
    {
        SetWindowWidth(400);
        var searches = 0;
        var form = RenderSearchForm(() => searches++);
        // At 400 px the fields are not rendered until the sheet opens. The first button opens the
        // sheet, and its filled button searches once and closes it.
        form.WaitForAssertion(() => Assert.Empty(form.FindAll("#field")));

        form.Find("button").Click();
        Assert.Single(form.FindAll(".mud-drawer #field"));
        form.Find(".mud-drawer button.mud-button-filled").Click();

        Assert.Equal(1, searches);
        Assert.Empty(form.FindAll(".mud-drawer"));
    }
}
