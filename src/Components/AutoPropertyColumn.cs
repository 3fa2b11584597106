/*
 * Sets defaults on a MudBlazor property column from the type of the bound property, changing only
 * values the markup left unset. On each parameter pass the base class runs first. Then the type,
 * with any Nullable wrapper removed, picks one branch: bool gets a read-only checkbox cell,
 * DateTime a date format, decimal a whole-number format, and the other listed numeric types only
 * alignment.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

public class AutoPropertyColumn<T, TProperty> : PropertyColumn<T, TProperty>
{
    private Func<T, TProperty>? _cellValueGetter;

    public AutoPropertyColumn()
    {
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Sortable and Hideable are nullable, and only a null is replaced, so an explicit true
        // from markup survives every parameter pass.
        if (!Sortable.HasValue)
        {
            Sortable = false;
        }

        if (!Hideable.HasValue)
        {
            Hideable = false;
        }

        var type = typeof(TProperty);
        // Removing Nullable puts int? and int, for example, into the same branch.
        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;

        if (underlyingType == typeof(bool))
        {
            _cellValueGetter = Property.Compile();
            
            if (string.IsNullOrEmpty(Style))
            {
                Style = "text-align: center;";
            }

            // The template is used only when none was supplied. For a bool? whose value is null
            // the pattern match fails and the cell stays empty.
            CellTemplate ??= (CellContext<T> context) => builder => {
                var value = _cellValueGetter(context.Item);
                if (value is bool boolValue)
                {
                    builder.OpenComponent<MudCheckBox<bool>>(0);
                    builder.AddComponentParameter(1, "Value", boolValue);
                    builder.AddComponentParameter(2, "ReadOnly", true);
                    builder.AddComponentParameter(3, "Size", MudBlazor.Size.Small);
                    builder.CloseComponent();
                }
            };
        }
        else if (underlyingType == typeof(DateTime))
        {
            if (string.IsNullOrEmpty(Format))
            {
                // Day, month and four-digit year separated by slashes, with no time part.
                Format = "dd/MM/yyyy";
            }
            if (string.IsNullOrEmpty(CellStyle))
            {
                CellStyle = "text-align: center;";
            }
        }
        else if (IsCurrencyType(underlyingType))
        {
            if (string.IsNullOrEmpty(Format))
            {
                 // N0 drops decimal places and groups digits, so 1234567.4 shows as 1234567 split
                 // into groups of three.
                 Format = "N0";
            }
            if (string.IsNullOrEmpty(CellStyle))
            {
                CellStyle = "text-align: right;";
            }
        }
        else if (IsNumericType(underlyingType))
        {
            if (string.IsNullOrEmpty(CellStyle))
            {
                CellStyle = "text-align: center;";
            }
        }

        // This runs for every property type, so any column without an explicit Culture formats
        // with vi-VN.
        if (Culture == null)
        {
             Culture = new System.Globalization.CultureInfo("vi-VN");
        }
    }

    private bool IsNumericType(Type type)
    {
        return type == typeof(int) || type == typeof(long) ||
               type == typeof(double) || type == typeof(float) || type == typeof(short);
    }

    private bool IsCurrencyType(Type type)
    {
        return type == typeof(decimal);
    }
}
