/*
 * Renders the main menu: the menu manager builds it once on initialization, then each top-level
 * item becomes a FirstLevelNavMenuItem, in ascending Order.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

/// <summary>
/// The app's main menu: one FirstLevelNavMenuItem per item, in ascending Order.
/// </summary>
public class TopMenu : ComponentBase
{
    [Inject]
    private IMenuManager MenuManager { get; set; }

    private ApplicationMenu Menu { get; set; }

    protected override async Task OnInitializedAsync()
    {
        Menu = await MenuManager.GetMainMenuAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Menu stays null until the await in OnInitializedAsync finishes, so the first render
        // draws nothing.
        if (Menu == null)
        {
            return;
        }

        // OrderBy is stable, so items with equal Order keep the order in which contributors added
        // them.
        foreach (var item in Menu.Items.OrderBy(i => i.Order))
        {
            builder.OpenComponent<FirstLevelNavMenuItem>(0);
            builder.AddComponentParameter(1, "MenuItem", item);
            builder.CloseComponent();
        }
    }
}
