// Stand-ins for the message and notification contracts of ABP's Blazor packages and ABP's UI
// localization resource (not served by any registry here). The theme implements the two services.
namespace Volo.Abp.AspNetCore.Components.Messages
{
    public class UiMessageOptions
    {
    }

    public interface IUiMessageService
    {
        Task<bool> Confirm(string message, string? title = null, Action<UiMessageOptions>? options = null);

        Task Error(string message, string? title = null, Action<UiMessageOptions>? options = null);

        Task Info(string message, string? title = null, Action<UiMessageOptions>? options = null);

        Task Success(string message, string? title = null, Action<UiMessageOptions>? options = null);

        Task Warn(string message, string? title = null, Action<UiMessageOptions>? options = null);
    }
}

namespace Volo.Abp.AspNetCore.Components.Notifications
{
    public class UiNotificationOptions
    {
    }

    public interface IUiNotificationService
    {
        Task Error(string message, string? title = null, Action<UiNotificationOptions>? options = null);

        Task Info(string message, string? title = null, Action<UiNotificationOptions>? options = null);

        Task Success(string message, string? title = null, Action<UiNotificationOptions>? options = null);

        Task Warn(string message, string? title = null, Action<UiNotificationOptions>? options = null);
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}
