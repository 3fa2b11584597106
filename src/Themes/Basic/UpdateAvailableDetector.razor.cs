/*
 * Shows a fixed reload button once script reports that a new version of the app is available.
 * After the first render it passes script a .NET object reference and the name of a callback
 * method. The callback sets a flag and re-renders, and Dispose releases the reference.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic
{
    public class UpdateAvailableDetector : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JsRuntime { get; set; } = default!;

        private bool _newVersionAvailable;
        private DotNetObjectReference<UpdateAvailableDetector>? _objectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The style block is always emitted, so the button gets its position and slide-in
            // animation as soon as it appears.
            builder.AddMarkupContent(0, "<style>\n    .floating-update-button {\n  position: fixed;\n\n  right: 2rem;\n  bottom: 2rem;\n\n  padding: 1rem 1.5rem;\n\n  animation: fadein 2s ease-out;\n}\n\n@keyframes fadein {\n  from { right: -100%; }\n  to { right: 2rem; }\n}\n</style>");
            if (_newVersionAvailable)
            {
                // The button reloads the page by itself through an inline onclick handler, with no
                // .NET round trip.
                builder.AddMarkupContent(1, "<button type=\"button\" class=\"btn btn-warning shadow floating-update-button\" onclick=\"window.location.reload()\">\n        Một phiên bản mới của ứng dụng có sẵn. Nhấp vào đây để tải lại.\n    </button>");
            }
        }

        protected override async Task OnInitializedAsync()
        {
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // JavaScript interop cannot be called before the first render, and registering only
            // once keeps script from getting several references.
            if (firstRender)
            {
                await RegisterForUpdateAvailableNotification();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        private async Task RegisterForUpdateAvailableNotification()
        {
            // The reference is stored in the field as it is passed, so Dispose can release that
            // same object.
            await JsRuntime.InvokeAsync<object>(
                "registerForUpdateAvailableNotification",
                _objectReference = DotNetObjectReference.Create(this),
                nameof(OnUpdateAvailable));
        }

        /// <summary>
        /// The invokable identifier must match the name sent to script, or the script call finds no
        /// method.
        /// </summary>
        [JSInvokable(nameof(OnUpdateAvailable))]
        public Task OnUpdateAvailable()
        {
            _newVersionAvailable = true;
            // The callback comes from script, outside the normal component lifecycle, so a
            // re-render has to be requested explicitly.
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Releases the reference handed to script, so a removed detector is not kept alive by it.
        /// </summary>
        public void Dispose()
        {
            _objectReference?.Dispose();
        }
    }
}
