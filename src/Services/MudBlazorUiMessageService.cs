/*
 * Replaces the registered IUiMessageService with MudBlazor message boxes whose button captions
 * come from the AbpUiResource localizer. Every method awaits the box, so a caller continues only
 * after the user closes it.
 */
using System;
using System.Threading.Tasks;
using Localization.Resources.AbpUi;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services;

[Dependency(ReplaceServices = true)]
public class MudBlazorUiMessageService : IUiMessageService, IScopedDependency
{
    private readonly IDialogService _dialogService;
    private readonly IStringLocalizer<AbpUiResource> _localizer;

    public MudBlazorUiMessageService(IDialogService dialogService, IStringLocalizer<AbpUiResource> localizer)
    {
        _dialogService = dialogService;
        _localizer = localizer;
    }

    /// <summary>
    /// ShowMessageBoxAsync returns a nullable bool. A box closed without pressing Yes or No gives
    /// null, which becomes false, so the method returns true only for Yes.
    /// </summary>
    public async Task<bool> Confirm(string message, string? title = null, Action<UiMessageOptions>? options = null)
    {
        return await _dialogService.ShowMessageBoxAsync(title, message, yesText: _localizer["Yes"], noText: _localizer["No"]) ?? false;
    }

    public async Task Error(string message, string? title = null, Action<UiMessageOptions>? options = null)
    {
        // Error, Info, Success and Warn each show the same box with a single Ok button, and
        // nothing in it varies by kind.
        await _dialogService.ShowMessageBoxAsync(title, message, yesText: _localizer["Ok"]);
    }

    public async Task Info(string message, string? title = null, Action<UiMessageOptions>? options = null)
    {
        await _dialogService.ShowMessageBoxAsync(title, message, yesText: _localizer["Ok"]);
    }

    public async Task Success(string message, string? title = null, Action<UiMessageOptions>? options = null)
    {
         await _dialogService.ShowMessageBoxAsync(title, message, yesText: _localizer["Ok"]);
    }

    public async Task Warn(string message, string? title = null, Action<UiMessageOptions>? options = null)
    {
        await _dialogService.ShowMessageBoxAsync(title, message, yesText: _localizer["Ok"]);
    }
}
