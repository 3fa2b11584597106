namespace MudBlazorTheme.Tests;

/// <summary>
/// The tests' localization resource; its texts are in TestResource.resx.
/// </summary>
public class TestResource
{
}

public enum Stage
{
    Draft,
    Done
}
