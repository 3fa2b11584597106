/*
 * Wraps a MudBlazor autocomplete so that callers bind a TValue key while the autocomplete itself
 * works on TItem objects. OnParametersSetAsync turns the incoming Value into _selectedItem in one
 * of three ways: a lookup in Items, a query through SearchFunc with an empty string, or a direct
 * cast when TItem and TValue are the same type. When the user picks an item, OnItemSelected maps
 * it back to a TValue and raises ValueChanged. While that runs, _isUpdating stops the parameter
 * pass it triggers from re-resolving the item. Typed queries go through SearchInternal, which uses
 * SearchFunc if set and otherwise filters Items by display text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class SharedLookupSelect<TItem, TValue> : ComponentBase
{
    [Parameter]
    public TValue Value { get; set; }
    [Parameter]
    public EventCallback<TValue> ValueChanged { get; set; }

    [Parameter]
    public string Label { get; set; } = string.Empty;
    [Parameter]
    public string Placeholder { get; set; } = string.Empty;

    [Parameter]
    public Func<string, Task<IEnumerable<TItem>>> SearchFunc { get; set; }
    [Parameter]
    public Func<TItem, TValue> ItemValueFunc { get; set; }
    /// <summary>
    /// SafeItemTextFunc falls back to ToString if a caller sets this to null.
    /// </summary>
    [Parameter]
    public Func<TItem, string> ItemTextFunc { get; set; } = (item) => item?.ToString() ?? string.Empty;

    [Parameter]
    public bool Clearable { get; set; } = true;
    [Parameter]
    public bool Dense { get; set; } = true;
    [Parameter]
    public Margin Margin { get; set; } = Margin.Dense;
    [Parameter]
    public Variant Variant { get; set; } = Variant.Outlined;
    [Parameter]
    public bool Required { get; set; }
    [Parameter]
    public string RequiredError { get; set; } = "Trường này là bắt buộc.";
    [Parameter]
    public Expression<Func<TItem>> ForExpression { get; set; }

    [Parameter]
    public string Class { get; set; } = string.Empty;
    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public IEnumerable<TItem> Items { get; set; }


    /// <summary>
    /// Formats an item as display text.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private string SafeItemTextFunc(TItem item)
    {
        // Null items display as empty text, so neither ToString nor ItemTextFunc is ever called on
        // null, including inside the Items filter.
        if (item == null)
        {
            return string.Empty;
        }

        if (ItemTextFunc == null)
        {
            return item.ToString() ?? string.Empty;
        }

        return ItemTextFunc(item);
    }

    /// <summary>
    /// Acts as the autocomplete's search callback. SearchFunc takes priority whenever it is set, so
    /// Items is ignored in that case.
    /// </summary>
    private async Task<IEnumerable<TItem>> SearchInternal(string value, CancellationToken cancellationToken)
    {
        if (SearchFunc != null)
        {
            return await SearchFunc(value);
        }

        if (Items != null)
        {
            // A null or empty query returns every item unfiltered.
            if (string.IsNullOrEmpty(value))
            {
                return Items;
            }

            // Does a case-insensitive substring match on display text: for example, the query "an"
            // matches an item shown as "Hanoi".
            return Items.Where(i => SafeItemTextFunc(i).Contains(value, StringComparison.OrdinalIgnoreCase));
        }
        // With no SearchFunc and no Items, the dropdown stays empty.
        return Array.Empty<TItem>();
    }

    /// <summary>
    /// Holds the item the autocomplete displays, kept in step with Value.
    /// </summary>
    private TItem _selectedItem;
    /// <summary>
    /// Stays true while OnItemSelected raises ValueChanged, so the re-render this triggers cannot
    /// replace the item just picked.
    /// </summary>
    private bool _isUpdating = false;

    protected override async Task OnParametersSetAsync()
    {
        if (_isUpdating) return;

        // A default value counts as no selection: with TValue as int, a Value of 0 clears the item
        // exactly as null does.
        if (Value == null || EqualityComparer<TValue>.Default.Equals(Value, default))
        {
            _selectedItem = default;
            return;
        }

        if (ItemValueFunc != null)
        {
            if (Items != null)
            {
                // If no item's key matches Value, FirstOrDefault leaves _selectedItem at default.
                _selectedItem = Items.FirstOrDefault(i => EqualityComparer<TValue>.Default.Equals(ItemValueFunc(i), Value));
            }
            else if (SearchFunc != null && (_selectedItem == null || !EqualityComparer<TValue>.Default.Equals(ItemValueFunc(_selectedItem), Value)))
            {
                // If we only have search, we might need to fetch this specific item
                try
                {
                    // Runs only when the current item does not already map to Value. The item is
                    // found only if the empty-query results include it. Any exception is
                    // swallowed, which keeps the previous _selectedItem.
                    var foundItems = await SearchFunc(string.Empty);
                    if (foundItems != null)
                    {
                        _selectedItem = foundItems.FirstOrDefault(i => EqualityComparer<TValue>.Default.Equals(ItemValueFunc(i), Value));
                    }
                }
                catch
                {
                    /* ignore */
                }
            }
        }
        else if (typeof(TItem) == typeof(TValue))
        {
            // Without ItemValueFunc, the value can be used as the item only when the types are
            // identical; otherwise _selectedItem keeps its old value.
            _selectedItem = (TItem)(object)Value;
        }
    }

    private async Task OnItemSelected(TItem item)
    {
        // This is set before the first await, so a parameter pass caused by ValueChanged hits the
        // early return in OnParametersSetAsync.
        _isUpdating = true;
        _selectedItem = item;

        // A cleared selection (null item), or differing types with no ItemValueFunc, both produce
        // default(TValue).
        TValue newValue = default;
        if (item != null)
        {
            if (ItemValueFunc != null)
            {
                newValue = ItemValueFunc(item);
            }
            else if (typeof(TItem) == typeof(TValue))
            {
                newValue = (TValue)(object)item;
            }
        }

        // Value is updated locally, so the next parameter pass compares against the new key even
        // if the parent does not bind it back.
        Value = newValue;
        await ValueChanged.InvokeAsync(newValue);
        _isUpdating = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAutocomplete<TItem>>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "Placeholder", Placeholder);
        // The autocomplete binds to the resolved item, not to Value. Its changes come back through
        // OnItemSelected, which converts them to TValue.
        builder.AddComponentParameter(3, "Value", _selectedItem);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<TItem>(this, OnItemSelected));
        builder.AddComponentParameter(5, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<TItem>>>(SearchInternal));
        builder.AddComponentParameter(6, "ToStringFunc", new Func<TItem, string>(SafeItemTextFunc));
        builder.AddComponentParameter(7, "Clearable", Clearable);
        builder.AddComponentParameter(8, "Dense", Dense);
        builder.AddComponentParameter(9, "Margin", Margin);
        builder.AddComponentParameter(10, "Variant", Variant);
        builder.AddComponentParameter(11, "Required", Required);
        builder.AddComponentParameter(12, "RequiredError", RequiredError);
        builder.AddComponentParameter(13, "For", ForExpression);
        builder.AddComponentParameter(14, "Class", Class);
        builder.AddComponentParameter(15, "Disabled", Disabled);
        // Clearing the text resets the item to null, and OnItemSelected then reports
        // default(TValue) to the parent.
        builder.AddComponentParameter(16, "ResetValueOnEmptyText", true);
        builder.AddComponentParameter(17, "CoerceText", false);
        builder.AddComponentParameter(18, "CoerceValue", false);
        builder.CloseComponent();
    }
}
