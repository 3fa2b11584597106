namespace MudBlazorTheme.Example.Localization;

/// <summary>
/// The example's localization resource; its texts are in ExampleResource.resx.
/// </summary>
public class ExampleResource
{
}
