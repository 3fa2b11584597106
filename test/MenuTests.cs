/*
 * Registers one menu contributor and checks how TopMenu turns its items into links: sorted by
 * Order, with leading '/' and '~' trimmed, and a leaf without a URL dropped. A second test checks
 * that the group opens on click and closes again after a navigation.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
using Volo.Abp.UI.Navigation;
using Xunit;

namespace MudBlazorTheme.Tests;

public class MenuTests : ThemeTestContext
{
    /// <summary>
    /// Items and children are added in the opposite order of their Order values, so any correct
    /// rendered order can only come from sorting; Child A uses the "~/" prefix to exercise
    /// trimming.
    /// </summary>
    private class Contributor : IMenuContributor
    {
        public Task ConfigureMenuAsync(MenuConfigurationContext context)
        {
            context.Menu.Items.Add(new ApplicationMenuItem("Group", order: 3)
                .AddItem(new ApplicationMenuItem("Child B", "/b", order: 2))
                .AddItem(new ApplicationMenuItem("Child A", "~/a", order: 1)));
            context.Menu.Items.Add(new ApplicationMenuItem("No url", order: 2));
            context.Menu.Items.Add(new ApplicationMenuItem("Home", "/home", order: 1));
            return Task.CompletedTask;
        }
    }

    public MenuTests()
    {
        Services.Configure<AbpNavigationOptions>(o => o.MenuContributors.Add(new Contributor()));
    }

    [Fact]
    public void TopMenu_renders_main_menu_in_order()
    {
        var menu = Render<TopMenu>();

        // Leaves link with '/' and '~' trimmed, the leaf without a url is left out, and the
        // group's children follow in Order.
        Assert.Equal(new[] { "home", "a", "b" }, menu.FindAll("a").Select(a => a.GetAttribute("href")));
        Assert.DoesNotContain("No url", menu.Markup);
        Assert.True(menu.Markup.IndexOf("Home") < menu.Markup.IndexOf("Group"));
    }

    [Fact]
    public void Group_opens_on_click_and_closes_on_navigation()
    {
        var menu = Render<TopMenu>();
        var group = menu.FindComponent<MudNavGroup>();

        menu.Find(".mud-nav-group button").Click();
        Assert.True(group.Instance.Expanded);

        Get<NavigationManager>().NavigateTo("/home");
        // Closing follows the navigation event, so the test waits for it instead of checking once.
        menu.WaitForAssertion(() => Assert.False(group.Instance.Expanded));
    }
}
