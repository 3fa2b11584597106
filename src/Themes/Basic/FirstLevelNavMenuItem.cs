/*
 * Renders one top-level application menu entry. A leaf becomes a MudBlazor nav link, and an entry
 * with children becomes an expandable group of SecondLevelNavMenuItem components sorted by Order.
 * The group's open state lives in IsSubMenuOpen, which is flipped on each ExpandedChanged and
 * reset to closed on every navigation. Because of that reset, the LocationChanged subscription
 * made in OnInitialized has to be removed in Dispose.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public class FirstLevelNavMenuItem : ComponentBase, IDisposable
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Parameter]
    public ApplicationMenuItem MenuItem { get; set; }

    public bool IsSubMenuOpen { get; set; }

    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    private void ToggleSubMenu()
    {
        IsSubMenuOpen = !IsSubMenuOpen;
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
    }

    private void OnLocationChanged(object sender, LocationChangedEventArgs e)
    {
        IsSubMenuOpen = false;
        // LocationChanged can fire outside the renderer's synchronization context, so the
        // re-render is routed through InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Leading slashes and tildes are stripped so the link resolves against the base href:
        // "~/identity/users" becomes "identity/users". A null Url gives "#", but a leaf with no
        // Url renders nothing and a group never uses url.
        var url = MenuItem.Url == null ? "#" : MenuItem.Url.TrimStart('/', '~');
        if (MenuItem.IsLeaf)
        {
            if (MenuItem.Url != null)
            {
                builder.OpenComponent<MudNavLink>(0);
                builder.AddComponentParameter(1, "Icon", MenuItem.Icon);
                builder.AddComponentParameter(2, "Href", url);
                builder.AddComponentParameter(3, "Target", MenuItem.Target);
                // NavLinkMatch.All marks the link active only when the whole current path matches,
                // not just a prefix.
                builder.AddComponentParameter(4, "Match", NavLinkMatch.All);
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(6, MenuItem.DisplayName);
                }));
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<MudNavGroup>(7);
            builder.AddComponentParameter(8, "Icon", MenuItem.Icon);
            builder.AddComponentParameter(9, "Title", MenuItem.DisplayName);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                foreach (var item in MenuItem.Items.OrderBy(i => i.Order))
                {
                    content.OpenComponent<SecondLevelNavMenuItem>(11);
                    content.AddComponentParameter(12, "MenuItem", item);
                    content.CloseComponent();
                }
            }));
            builder.AddComponentParameter(13, "Expanded", IsSubMenuOpen);
            // The callback ignores the bool MudNavGroup passes and flips IsSubMenuOpen, so each
            // expand or collapse click toggles the stored state.
            builder.AddComponentParameter(14, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, ToggleSubMenu));
            builder.CloseComponent();
        }
    }
}
