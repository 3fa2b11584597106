using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components
{
    /// <summary>
    /// Renders a MudChip whose color, icon and text are each resolved on their own, in the order:
    /// explicit parameter, selector callback, map lookup, then keyword matching.
    /// </summary>
    public class SharedStatusChip : ComponentBase
    {
        /// <summary>
        /// The status value for which to render the chip
        /// </summary>
        [Parameter]
        public object? Status { get; set; }

        /// <summary>
        /// The text to display in the chip, or will do fall-back string conversion if empty
        /// </summary>
        [Parameter]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Icon to display on chip, or if empty will use a Status-based icon
        /// </summary>
        [Parameter]
        public string Icon { get; set; } = string.Empty;

        /// <summary>
        /// Color of chip, or if empty will use a fall-back Status-based approach
        /// </summary>
        [Parameter]
        public Color? Color { get; set; }

        /// <summary>
        /// Function called to select color based on status
        /// </summary>
        /// <returns>The best chip color based on status</returns>
        [Parameter]
        public Func<object, Color>? ColorSelector { get; set; }

        /// <summary>
        /// Function called to select icon based on status
        /// </summary>
        /// <returns>The best icon based on status</returns>
        [Parameter]
        public Func<object, string>? IconSelector { get; set; }

        /// <summary>
        /// Dictionary to look up Status to identify colour, else falls-back to string recognition
        /// </summary>
        [Parameter]
        public Dictionary<object, Color>? ColorMap { get; set; }

        /// <summary>
        /// Dictionary to look up Status to identify icon SVG, else falls-back to string recognition
        /// </summary>
        [Parameter]
        public Dictionary<object, string>? IconMap { get; set; }

        /// <summary>
        /// Chip variant
        /// </summary>
        [Parameter]
        public Variant Variant { get; set; }

        /// <summary>
        /// Chip size
        /// </summary>
        [Parameter]
        public Size Size { get; set; } 

        /// <summary>
        /// CSS class for the chip
        /// </summary>
        [Parameter]
        public string Class { get; set; } = string.Empty;

        /// <summary>
        /// CSS style for the chip
        /// </summary>
        [Parameter]
        public string Style { get; set; } = string.Empty;

        /// <summary>
        /// Localization prefix used when localizing the status in the form "{prefix}:{Status}"
        /// </summary>
        [Parameter]
        public string LocalizationPrefix { get; set; } = "Enum:Status";

        /// <summary>
        /// Resource type for the localizer
        /// </summary>
        [Parameter]
        public Type? ResourceType { get; set; }

        /// <summary>
        /// The localizer factory to use for resource type
        /// </summary>
        [Inject]
        private IStringLocalizerFactory LocalizerFactory { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudChip<string>>(0);
            // Color, icon and text are recomputed on every render, so selectors and maps are
            // called on each render.
            builder.AddComponentParameter(1, "Color", GetColor());
            builder.AddComponentParameter(2, "Icon", GetIcon());
            builder.AddComponentParameter(3, "Variant", Variant);
            builder.AddComponentParameter(4, "Size", Size);
            builder.AddComponentParameter(5, "Label", true);
            builder.AddComponentParameter(6, "Class", Class);
            builder.AddComponentParameter(7, "Style", Style);
            // Sequence number 9 belongs to the child builder's own frame sequence and is separate
            // from the chip's 0–8.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(9, GetText())));
            builder.CloseComponent();
        }

        protected override void OnParametersSet()
        {
            if ( ResourceType != null)
            {
                // The localizer is recreated each time parameters are set with a ResourceType;
                // when ResourceType becomes null, the localizer created earlier stays in use.
                _localizer = LocalizerFactory.Create(ResourceType);
            }
        }
        private IStringLocalizer? _localizer;

        /// <summary>
        /// Get the chip color from status
        /// </summary>
        /// <returns>Chip color - default if no match</returns>
        private Color GetColor()
        {
            // Highest priority: explicit color parameter
            if (this.Color.HasValue)
            {
                return this.Color.Value;
            }

            // A null Status with no explicit Color gives Default even when a selector or map is
            // supplied, because both are only consulted with a non-null Status.
            if (Status == null)
            {
                return MudBlazor.Color.Default;
            }


            if (ColorSelector != null)
            {
                try
                {
                    // If the selector throws, the exception is swallowed and resolution continues
                    // with ColorMap and then keyword matching, so it never reaches rendering.
                    return ColorSelector(Status);
                }
                catch
                {
                    // Fall through to other methods
                }
            }

            // Next priority: colorMap lookup
            if (ColorMap != null && ColorMap.TryGetValue(Status, out var color))
            {
                // The lookup uses the dictionary's own key equality, so a key must equal Status in
                // both type and value; a boxed int key does not match an enum Status.
                return color;
            }

            // Fall back to string-based logic
            var statusStr = Status.ToString()?.ToLower() ?? string.Empty;

            // Check for success patterns
            if (!statusStr.Contains("inactive") && !statusStr.Contains("unavailable") &&
                (statusStr.Contains("active") || statusStr.Contains("success") ||
                statusStr.Contains("complete") || statusStr.Contains("approved") ||
                statusStr.Contains("available") || statusStr.Contains("true") ||
                statusStr == "on" || statusStr.Contains("instock")))
            {
                // Reached only when the lowercased status lacks "inactive" and "unavailable" but
                // holds a success keyword or is exactly "on". The exclusions matter because
                // "inactive" contains "active" and "unavailable" contains "available", so both fall
                // through to the later branches; "on" is matched whole because words such as
                // "cancellation" contain it.
                return MudBlazor.Color.Success;
            }

            // Check for warning/info patterns
            if (statusStr.Contains("pending") || statusStr.Contains("waiting") ||
                statusStr.Contains("progress") || statusStr.Contains("draft"))
            {
                // Branches are tried in order and the first match wins, so a status holding both a
                // success and a pending keyword gets Success.
                return MudBlazor.Color.Warning;
            }

            // Check for error/inactive patterns
            if (statusStr.Contains("inactive") || statusStr.Contains("error") ||
                statusStr.Contains("cancel") || statusStr.Contains("fail") ||
                statusStr.Contains("false") || statusStr.Contains("off") ||
                statusStr.Contains("disabled") || statusStr.Contains("outofstock"))
            {
                return MudBlazor.Color.Error;
            }

            // Check for info patterns
            if (statusStr.Contains("info") || statusStr.Contains("new"))
            {
                return MudBlazor.Color.Info;
            }

            // Default
            return MudBlazor.Color.Default;
        }

        /// <summary>
        /// Get the chip icon from status
        /// </summary>
        private string GetIcon()
        {
            // Explicit icon takes priority
            if (!string.IsNullOrEmpty(Icon))
            {
                // An explicit Icon wins even when Status is null.
                return Icon;
            }

            if (Status == null)
            {
                return string.Empty;
            }

     
            if (IconSelector != null)
            {
                try
                {
                    // If the selector throws, the exception is swallowed and resolution continues
                    // with IconMap and then keyword matching.
                    return IconSelector(Status);
                }
                catch
                {
                    // Fall through to other methods
                }
            }

            // Next priority: iconMap lookup
            if (IconMap != null && IconMap.TryGetValue(Status, out var icon))
            {
                return icon;
            }

            // Fall back to string-based logic
            var statusStr = Status.ToString()?.ToLower() ?? string.Empty;

            // Maps Status strings to icon SVG
            if (!statusStr.Contains("inactive") && !statusStr.Contains("unavailable") &&
                (statusStr.Contains("active") || statusStr.Contains("success") ||
                statusStr.Contains("complete") || statusStr.Contains("approved") ||
                statusStr.Contains("available") || statusStr.Contains("true")))
            {
                // The icon keyword list is narrower than the color list: a status matching only
                // "on" or "instock" gets the Success color but not this icon.
                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
            }

            if (statusStr.Contains("pending") || statusStr.Contains("waiting") ||
                statusStr.Contains("progress"))
            {
                return "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M6 2v6h.01L6 8.01 10 12l-4 4 .01.01H6V22h12v-5.99h-.01L18 16l-4-4 4-3.99-.01-.01H18V2H6zm10 14.5V20H8v-3.5l4-4 4 4zm-4-5l-4-4V4h8v3.5l-4 4z\"/>";
            }

            // "warning" is checked only for the icon; no color branch tests it, so its color comes
            // from the other keywords or stays Default.
            if (statusStr.Contains("warning") || statusStr.Contains("draft"))
            {
                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";
            }

            if (statusStr.Contains("inactive") || statusStr.Contains("error") ||
                statusStr.Contains("cancel") || statusStr.Contains("fail") ||
                statusStr.Contains("false") || statusStr.Contains("disabled") ||
                statusStr.Contains("outofstock"))
            {
                return "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>";
            }

            // With no keyword match there is no icon, including for "info" and "new", which still
            // get the Info color.
            return string.Empty;
        }

        /// <summary>
        /// Returns the display text for the status
        /// </summary>
        private string GetText()
        {
            // Explicit text takes priority
            if (!string.IsNullOrEmpty(Text))
            {
                // Explicit Text wins even when Status is null; an empty string counts as unset.
                return Text;
            }

            if (Status == null)
            {
                return string.Empty;
            }

            // Unlike color and icon matching, this keeps the original casing for both the
            // localization keys and the raw fallback.
            var statusStr = Status.ToString() ?? string.Empty;

            // Try localization if localizer is provided
            if (_localizer != null)
            {
                var type = Status.GetType();
                // Try localization with provided prefix
                var key = $"{LocalizationPrefix}:{statusStr}";
                // Lookups run in order and the first found wins. For example, an enum value
                // OrderState.Paid with the default prefix tries "Enum:Status:Paid", then
                // "Enum:OrderState:Paid", then "Paid".
                var loc = _localizer[key];
                if (!loc.ResourceNotFound)
                {
                    return loc.Value;
                }

                // Try localization with Enum prefix
                key = $"Enum:{type.Name}:{statusStr}";
                loc = _localizer[key];
                if (!loc.ResourceNotFound)
                {
                    return loc.Value;
                }

                // Try plain localization
                loc = _localizer[statusStr];
                if (!loc.ResourceNotFound)
                {
                    return loc.Value;
                }
            }

            // Default fall-back: return the raw value
            return statusStr;
        }
    }
}
