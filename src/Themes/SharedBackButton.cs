/*
 * Renders a Bootstrap-styled button with a chevron icon followed by BackText. Clicking it calls
 * the browser's history.back through JS interop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes;

public class SharedBackButton : ComponentBase
{
    [Parameter]
    public string BackText { get; set; } = "Quay lại";

    [Parameter]
    public string BackUrl { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "btn btn-outline-primary");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, HandleBack));
        // The icon is added as raw markup, so the tag is emitted as HTML rather than escaped text,
        // and the trailing space separates it from the label.
        builder.AddMarkupContent(3, "<i class=\"fa fa-chevron-left\"></i> ");
        builder.AddContent(4, BackText);
        builder.CloseElement();
    }

    private async Task HandleBack()
    {
        // Quay về trang trước trong lịch sử trình duyệt
        await JsRuntime.InvokeVoidAsync("history.back");
    }
}
