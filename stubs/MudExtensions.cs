// Stand-in for CodeBeam.MudBlazor.Extensions (not served by any registry here). It registers
// nothing, since no theme file uses a MudExtensions component.
using Microsoft.Extensions.DependencyInjection;

namespace MudExtensions.Services;

public static class ExtensionServiceCollectionExtensions
{
    public static IServiceCollection AddMudExtensions(this IServiceCollection services)
    {
        return services;
    }
}
