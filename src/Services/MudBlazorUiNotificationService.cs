/*
 * Replaces the registered IUiNotificationService with MudBlazor snackbar messages, mapping each
 * method to the snackbar severity that matches its name. The message is queued and the method
 * returns at once, without waiting for the snackbar to close.
 */
using System.Threading.Tasks;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.DependencyInjection;
using System;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services;

[Dependency(ReplaceServices = true)]
public class MudBlazorUiNotificationService : IUiNotificationService, IScopedDependency
{
    private readonly ISnackbar _snackbar;

    public MudBlazorUiNotificationService(ISnackbar snackbar)
    {
        _snackbar = snackbar;
    }

    public Task Error(string message, string? title = null, Action<UiNotificationOptions>? options = null)
    {
        _snackbar.Add(message, Severity.Error);
        return Task.CompletedTask;
    }

    public Task Info(string message, string? title = null, Action<UiNotificationOptions>? options = null)
    {
        _snackbar.Add(message, Severity.Info);
        return Task.CompletedTask;
    }

    public Task Success(string message, string? title = null, Action<UiNotificationOptions>? options = null)
    {
        _snackbar.Add(message, Severity.Success);
        return Task.CompletedTask;
    }

    public Task Warn(string message, string? title = null, Action<UiNotificationOptions>? options = null)
    {
        // The Warn method maps to Severity.Warning, because the snackbar has no severity named
        // Warn.
        _snackbar.Add(message, Severity.Warning);
        return Task.CompletedTask;
    }
}
