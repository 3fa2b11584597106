/*
 * Drives the message and notification services through rendered MudBlazor providers and checks
 * their results. Dialog tests start a call on the renderer, wait for the dialog, answer or cancel
 * it, then await the task the call returned. Notifications are read back from the snackbar service
 * in call order. PageStateStore is tested directly for overwrite, a missing key and a type
 * mismatch.
 */
using Bunit;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services;
using Xunit;

namespace MudBlazorTheme.Tests;

public class ServiceTests : ThemeTestContext
{
    [Fact]
    public async Task Confirm_is_true_on_yes_and_false_on_no_or_dismissal()
    {
        // Message dialogs appear inside these providers, so they are rendered before any message
        // is shown.
        var providers = RenderProviders();
        var messages = Get<IUiMessageService>();

        async Task<bool> Answer(Action<IRenderedComponent<MudDialogContainer>> answer)
        {
            // Confirm is started on the renderer's dispatcher and its task is kept, because the
            // task finishes only once the dialog is answered.
            Task<bool> confirmed = null!;
            await providers.InvokeAsync(() => { confirmed = messages.Confirm("Delete the order?", "Confirm"); });
            var dialog = providers.WaitForElement(".mud-dialog");
            Assert.Contains("Delete the order?", dialog.TextContent);
            answer(providers.FindComponent<MudDialogContainer>());
            return await confirmed;
        }

        Assert.True(await Answer(d => d.FindAll("button").Single(b => b.TextContent.Contains("Yes")).Click()));
        Assert.False(await Answer(d => d.FindAll("button").Single(b => b.TextContent.Contains("No")).Click()));
        // Cancelling through the dialog instance counts as dismissal and yields false, the same as
        // No.
        Assert.False(await Answer(d => d.InvokeAsync(((IMudDialogInstance)d.Instance).Cancel)));
    }

    [Fact]
    public async Task Error_info_success_and_warn_show_a_message_box_with_ok()
    {
        var providers = RenderProviders();
        var messages = Get<IUiMessageService>();

        foreach (var show in new Func<string, string, Task>[] { (m, t) => messages.Error(m, t), (m, t) => messages.Info(m, t), (m, t) => messages.Success(m, t), (m, t) => messages.Warn(m, t) })
        {
            Task shown = null!;
            await providers.InvokeAsync(() => { shown = show("Saved.", "Result"); });
            var dialog = providers.WaitForElement(".mud-dialog");
            Assert.Contains("Saved.", dialog.TextContent);
            // Each of the four kinds shows a single Ok button, and clicking it lets the shown task
            // finish.
            Assert.Equal("Ok", dialog.QuerySelectorAll("button").Single().TextContent.Trim());
            dialog.QuerySelector("button")!.Click();
            await shown;
        }
    }

    [Fact]
    public async Task Notifications_show_a_snackbar_of_the_matching_severity()
    {
        var notifications = Get<IUiNotificationService>();

        await notifications.Error("e");
        await notifications.Info("i");
        await notifications.Success("s");
        await notifications.Warn("w");

        // Warn maps to Severity.Warning; the others map to the severity of the same name.
        Assert.Equal(new[] { ("e", Severity.Error), ("i", Severity.Info), ("s", Severity.Success), ("w", Severity.Warning) },
            Get<ISnackbar>().ShownSnackbars.Select(s => (s.Message, s.Severity)));
    }

    [Fact]
    public void PageStateStore_saves_and_gets_by_key()
    {
        var store = new PageStateStore();
        // A second Save under the same key replaces the first value.
        store.Save("orders", new List<int> { 1 });
        store.Save("orders", new List<int> { 2 });

        Assert.Equal(new List<int> { 2 }, store.Get<List<int>>("orders"));
        Assert.Null(store.Get<string>("missing"));
        // A value of another type throws on Get, while a missing key gives null.
        Assert.Throws<InvalidCastException>(() => store.Get<string>("orders"));
    }
}
