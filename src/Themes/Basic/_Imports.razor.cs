/*
 * Declares a _Imports type in the Basic theme namespace that contains only an empty Execute
 * method.
 */
namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public class _Imports
{
    protected void Execute()
    {
    }
}
