/*
 * Tests how SharedStatusChip turns a status value into a colour, an icon and a text. The Chip
 * helper renders it with the status and any extra parameters, then reads these three back from the
 * inner MudChip and its markup. The cases check that explicit values beat selectors, that maps and
 * keyword matching come after them, and the order of the lookups that localize the text.
 */
using Bunit;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;
using Xunit;

namespace MudBlazorTheme.Tests;

public class ChipTests : ThemeTestContext
{
    /// <summary>
    /// A fragment that the error icon's markup is expected to contain.
    /// </summary>
    private const string ErrorIconPart = "m1 15h-2v-2h2v2z";

    private (Color Color, string Icon, string Text) Chip(object status, Action<ComponentParameterCollectionBuilder<SharedStatusChip>> set)
    {
        var chip = Render<SharedStatusChip>(p => set(p.Add(c => c.Status, status)));
        var mudChip = chip.FindComponent<MudChip<string>>().Instance;
        // A missing colour counts as Default and a missing icon as empty, so a status that matches
        // nothing compares as (Default, "").
        return (mudChip.Color ?? Color.Default, mudChip.Icon ?? "", chip.Find(".mud-chip").TextContent.Trim());
    }

    [Fact]
    public void SharedStatusChip_takes_colour_icon_and_text_from_the_status()
    {
        var (color, icon, text) = Chip("Waiting", p => p.Add(c => c.ResourceType, typeof(TestResource)));

        Assert.Equal(Color.Warning, color);
        Assert.Contains("M6 2v6h.01", icon);
        Assert.Equal("Chờ", text);
    }

    [Fact]
    public void Explicit_values_win_a_throwing_selector_falls_through_to_map_then_keywords()
    {
        Func<object, Color> throwingColor = _ => throw new InvalidOperationException();
        Func<object, string> throwingIcon = _ => throw new InvalidOperationException();

        // Explicit Color, Icon and Text win even though a ColorSelector is also given.
        Assert.Equal((Color.Tertiary, "<path/>", "Shown"), Chip("Inactive", p => p
            .Add(c => c.Color, Color.Tertiary).Add(c => c.Icon, "<path/>").Add(c => c.Text, "Shown")
            .Add(c => c.ColorSelector, _ => Color.Info)));

        // Both selectors throw, so the ColorMap and IconMap entries for Inactive decide.
        var mapped = Chip("Inactive", p => p
            .Add(c => c.ColorSelector, throwingColor).Add(c => c.IconSelector, throwingIcon)
            .Add(c => c.ColorMap, new Dictionary<object, Color> { ["Inactive"] = Color.Dark })
            .Add(c => c.IconMap, new Dictionary<object, string> { ["Inactive"] = "<g/>" }));
        Assert.Equal((Color.Dark, "<g/>"), (mapped.Color, mapped.Icon));

        // With throwing selectors and no maps, Inactive falls through to keyword matching and gets
        // the Error colour and the error icon. Active, with no parameters at all, gets Success.
        var byKeyword = Chip("Inactive", p => p.Add(c => c.ColorSelector, throwingColor).Add(c => c.IconSelector, throwingIcon));
        Assert.Equal(Color.Error, byKeyword.Color);
        Assert.Contains(ErrorIconPart, byKeyword.Icon);
        Assert.Equal(Color.Success, Chip("Active", p => { }).Color);
    }

    [Fact]
    public void Success_keywords_inside_other_words_do_not_mark_success()
    {
        // A success keyword counts only as a whole word: ValidationError and Cancellation still
        // show Error, Unavailable gets Default with no icon, while On alone gives Success.
        Assert.Equal(Color.Error, Chip("ValidationError", p => { }).Color);
        Assert.Equal(Color.Error, Chip("Cancellation", p => { }).Color);
        var unavailable = Chip("Unavailable", p => { });
        Assert.Equal((Color.Default, ""), (unavailable.Color, unavailable.Icon));
        Assert.Equal(Color.Success, Chip("On", p => { }).Color);
    }

    [Fact]
    public void Text_tries_prefix_then_enum_type_then_plain_status_then_raw_value()
    {
        Action<ComponentParameterCollectionBuilder<SharedStatusChip>> localized = p => p.Add(c => c.ResourceType, typeof(TestResource));

        // With TestResource, Open is found through its prefixed key and Stage.Done through its
        // enum-type key, while Unknown has no entry and shows raw. Without a ResourceType, the raw
        // value is shown.
        Assert.Equal("Đang mở", Chip("Open", localized).Text);
        Assert.Equal("Xong", Chip(Stage.Done, localized).Text);
        Assert.Equal("Unknown", Chip("Unknown", localized).Text);
        Assert.Equal("Open", Chip("Open", p => { }).Text);
    }
}
