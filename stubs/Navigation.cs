// Stand-in for ABP's UI navigation package (not served by any registry here): the main menu is
// built by the menu contributors that the host adds to AbpNavigationOptions.
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.UI.Navigation;

public class ApplicationMenuItem
{
    /// <summary>
    /// Takes no name, unlike ABP's constructor, whose first argument is a unique name.
    /// </summary>
    public ApplicationMenuItem(string displayName, string? url = null, string? icon = null, int order = 1000, string? target = null)
    {
        DisplayName = displayName;
        Url = url;
        Icon = icon;
        Order = order;
        Target = target;
    }

    public string DisplayName { get; set; }

    public string? Url { get; set; }

    public string? Icon { get; set; }

    public string? Target { get; set; }

    public int Order { get; set; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public bool IsLeaf => Items.Count == 0;

    public ApplicationMenuItem AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}

public class ApplicationMenu
{
    public List<ApplicationMenuItem> Items { get; } = new();
}

public class MenuConfigurationContext
{
    public MenuConfigurationContext(ApplicationMenu menu, IServiceProvider serviceProvider)
    {
        Menu = menu;
        ServiceProvider = serviceProvider;
    }

    public ApplicationMenu Menu { get; }

    public IServiceProvider ServiceProvider { get; }
}

public interface IMenuContributor
{
    Task ConfigureMenuAsync(MenuConfigurationContext context);
}

public class AbpNavigationOptions
{
    public List<IMenuContributor> MenuContributors { get; } = new();
}

public interface IMenuManager
{
    Task<ApplicationMenu> GetMainMenuAsync();
}

public class MenuManager : IMenuManager, ITransientDependency
{
    private readonly AbpNavigationOptions _options;
    private readonly IServiceProvider _serviceProvider;

    public MenuManager(IOptions<AbpNavigationOptions> options, IServiceProvider serviceProvider)
    {
        _options = options.Value;
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Returns items in the order contributors added them, unlike ABP's MenuManager, which sorts
    /// them by Order.
    /// </summary>
    public async Task<ApplicationMenu> GetMainMenuAsync()
    {
        var menu = new ApplicationMenu();
        var context = new MenuConfigurationContext(menu, _serviceProvider);
        foreach (var contributor in _options.MenuContributors)
        {
            await contributor.ConfigureMenuAsync(context);
        }
        return menu;
    }
}
