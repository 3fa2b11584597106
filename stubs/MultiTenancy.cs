// Stand-in for ABP's multi-tenancy abstractions and branding contract (not served by any registry
// here). The theme only injects ICurrentTenant; the host gives its own IBrandingProvider.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy
{
    public interface ICurrentTenant
    {
    }

    public class CurrentTenant : ICurrentTenant, ITransientDependency
    {
    }
}

namespace Volo.Abp.Ui.Branding
{
    public interface IBrandingProvider
    {
        string AppName { get; }
    }
}
