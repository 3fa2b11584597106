/*
 * Covers the theme's page building blocks: a CRUD page base fed by an app service, both page
 * headers, the back button and the update detector. BookAppService returns a fixed page of two
 * books, and BooksPage writes only the names in Entities joined by commas, so the markup shows
 * exactly what the base class loaded. The headers are rendered with and without their optional
 * parts. JS interop setups record the history and update-registration calls.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;
using Volo.Abp.AspNetCore.Components.Web.Theming.Layout;
using Xunit;

namespace MudBlazorTheme.Tests;

public class BookDto : IEntityDto<Guid>
{
    public Guid Id { get; set; }

    public string Name { get; set; } = "";
}

public interface IBookAppService : ICrudAppService<BookDto, Guid>;

public class BookAppService : IBookAppService
{
    /// <summary>
    /// The total count of 2 matches the two returned items; their Ids stay as empty Guids.
    /// </summary>
    public Task<PagedResultDto<BookDto>> GetListAsync(PagedAndSortedResultRequestDto input) =>
        Task.FromResult(new PagedResultDto<BookDto>(2, new[] { new BookDto { Name = "Clean Code" }, new BookDto { Name = "Refactoring" } }));
}

public class BooksPage : MudCrudPageBase<IBookAppService, BookDto, Guid>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, string.Join(", ", Entities.Select(b => b.Name)));
}

public class PageTests : ThemeTestContext
{
    /// <summary>
    /// One linked item and one disabled item without a URL; shared by the tests, which only read
    /// it.
    /// </summary>
    private static readonly List<BreadcrumbItem> Breadcrumbs = new() { new("Home", "/"), new("Orders", null, disabled: true) };

    [Fact]
    public void MudCrudPageBase_with_three_type_arguments_lists_entities_from_the_app_service()
    {
        Services.AddTransient<IBookAppService, BookAppService>();

        var page = Render<BooksPage>();

        // Entities are filled asynchronously after the first render, so the markup is awaited
        // until both names appear.
        page.WaitForAssertion(() => Assert.Equal("Clean Code, Refactoring", page.Markup));
    }

    [Fact]
    public void SharedPageHeader_shows_breadcrumbs_title_subtitle_and_toolbar_when_set()
    {
        // With all four parameters set, every optional part appears; the toolbar string is
        // rendered as markup and must give exactly one button.
        var full = Render<SharedPageHeader>(p => p
            .Add(h => h.Title, "Orders").Add(h => h.Subtitle, "Last weeks")
            .Add(h => h.BreadcrumbItems, Breadcrumbs).Add(h => h.ToolbarContent, "<button>New</button>"));
        Assert.Equal(new[] { "Home", "Orders" }, full.FindAll(".mud-breadcrumb-item").Select(i => i.TextContent.Trim()));
        Assert.Equal("Orders", full.Find(".mud-typography-h5").TextContent);
        Assert.Equal("Last weeks", full.Find(".mud-typography-body2").TextContent);
        Assert.Single(full.FindAll("button"));

        // With no subtitle, no toolbar and an empty breadcrumb list, the breadcrumbs, the subtitle
        // and the .justify-end element are all left out.
        var bare = Render<SharedPageHeader>(p => p.Add(h => h.Title, "Orders").Add(h => h.BreadcrumbItems, new List<BreadcrumbItem>()));
        Assert.Empty(bare.FindAll(".mud-breadcrumbs, .mud-typography-body2, .justify-end"));
    }

    [Fact]
    public void MudPageHeader_shows_title_and_breadcrumbs_when_the_options_allow()
    {
        var header = Render<MudPageHeader>(p => p.Add(h => h.Title, "Books").Add(h => h.BreadcrumbItems, Breadcrumbs));
        Assert.Equal("Books", header.Find(".mud-typography-h5").TextContent);
        Assert.Single(header.FindAll(".mud-breadcrumbs"));
        Assert.DoesNotContain("mud-toolbar-gutters", header.Find(".mud-toolbar").ClassName);

        // Re-rendering with an empty list removes the breadcrumbs even though the options still
        // allow them.
        header.Render(p => p.Add(h => h.BreadcrumbItems, new List<BreadcrumbItem>()));
        Assert.Empty(header.FindAll(".mud-breadcrumbs"));
    }

    [Fact]
    public void MudPageHeader_hides_title_and_breadcrumbs_when_the_options_say_so()
    {
        Services.Configure<PageHeaderOptions>(o => o.RenderPageTitle = o.RenderBreadcrumbs = false);

        var header = Render<MudPageHeader>(p => p.Add(h => h.Title, "Books").Add(h => h.BreadcrumbItems, Breadcrumbs));

        Assert.Empty(header.FindAll(".mud-typography-h5, .mud-breadcrumbs"));
    }

    [Fact]
    public void SharedBackButton_steps_back_in_history()
    {
        var back = JSInterop.SetupVoid("history.back");

        Render<SharedBackButton>().Find("button").Click();

        back.VerifyInvoke("history.back");
    }

    [Fact]
    public async Task UpdateAvailableDetector_registers_and_shows_reload_button_on_update()
    {
        // The setup answers true for any arguments; the second recorded argument is the name of
        // the .NET method to call back.
        var registration = JSInterop.Setup<object>("registerForUpdateAvailableNotification", _ => true);
        var detector = Render<UpdateAvailableDetector>();
        Assert.Equal("OnUpdateAvailable", registration.VerifyInvoke("registerForUpdateAvailableNotification").Arguments[1]);
        Assert.Empty(detector.FindAll("button"));

        // Calling the callback directly plays the script's notification; only after it does the
        // reload button appear.
        await detector.InvokeAsync(detector.Instance.OnUpdateAvailable);

        Assert.Contains("window.location.reload()", detector.Find("button.floating-update-button").GetAttribute("onclick"));
    }
}
