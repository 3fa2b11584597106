namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

/// <summary>
/// A child of a menu group: rendered as a first-level item is, so a nested group holds
/// SecondLevelNavMenuItems in Order and also closes on navigation.
/// </summary>
public class SecondLevelNavMenuItem : FirstLevelNavMenuItem
{
}
