/*
 * Renders a MudSelect bound to an enum value, with one option per member returned by
 * Enum.GetValues, and passes the user's choice back through ValueChanged. Option labels come from
 * a localizer built from ResourceType in OnParametersSet, or from the member's ToString when no
 * resource type has been given.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class EnumSelect<TEnum> : ComponentBase where TEnum : struct, Enum
{
    [Inject]
    private IStringLocalizerFactory LocalizerFactory { get; set; }

    [Parameter]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public TEnum Value { get; set; }

    [Parameter]
    public EventCallback<TEnum> ValueChanged { get; set; }

    [Parameter]
    public Type ResourceType { get; set; }

    private IStringLocalizer L;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<TEnum>>(0);
        builder.AddAttribute(1, "Label", Label);
        builder.AddAttribute(2, "Value", Value);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<TEnum>(this, ValueChanged));
        // The For expression points at Value, so validation inside the MudSelect can attach to
        // this component's bound value.
        builder.AddAttribute(4, "For", (Expression<Func<TEnum>>)(() => Value));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            foreach (var e in Enum.GetValues<TEnum>())
            {
                // Key format example: for an enum named Status, the member Active looks up
                // "Enum:Status:Active".
                string key = $"Enum:{typeof(TEnum).Name}:{e}";
                optionsBuilder.OpenComponent<MudSelectItem<TEnum>>(6);
                optionsBuilder.AddAttribute(7, "Value", e);
                optionsBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(labelBuilder =>
                {
                    // L stays null until a ResourceType arrives, so the raw member name is the
                    // fallback label.
                    labelBuilder.AddContent(9, L != null ? L[key].Value : e.ToString());
                }));
                optionsBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    protected override void OnParametersSet()
    {
        if (ResourceType != null)
        {
            // A new localizer is built on every parameter update; when ResourceType is null, L
            // keeps whatever it held before.
            L = LocalizerFactory.Create(ResourceType);
        }
    }
}
