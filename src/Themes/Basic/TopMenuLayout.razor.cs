/*
 * Top-menu layout holding drawer, collapse, right-to-left and dark-mode state plus a fixed
 * MudBlazor light theme. After the first render it loads the saved language and theme from
 * localStorage, and setting IsDarkMode saves the choice back. It watches navigation between
 * OnInitialized and Dispose to close the collapse, and picks its logout route by hosting model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Ui.Branding;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Themes.Basic;

public partial class TopMenuLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// The drawer starts open; the RTL and dark-mode flags start false until the first render reads
    /// localStorage.
    /// </summary>
    protected bool _drawerOpen = true;
    protected bool _isRtl;
    protected bool _isDarkMode;
    private readonly MudTheme _currentTheme;
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ICurrentTenant CurrentTenant { get; set; }
    [Inject] private IBrandingProvider BrandingProvider {get; set;}
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private IOptions<AbpAspNetCoreComponentsWebOptions> AbpAspNetCoreComponentsWebOptions { get; set; }

    private ErrorBoundary? _errorBoundary;

    public bool IsDarkMode
    {
        get => _isDarkMode;
        set
        {
            if (_isDarkMode == value)
            {
                return;
            }

            _isDarkMode = value;

            // Setting an unchanged value returns before this point; otherwise the write is
            // fire-and-forget and the setter does not await the JS interop call.
            _ = Task.Run(async () =>
            {
                await JsRuntime.InvokeVoidAsync("localStorage.setItem", "Abp.MudBlazor.Theme", _isDarkMode ? "dark" : "light");
            });
        }
    }


    public TopMenuLayout()
    {
        // Built once per instance; only the light palette and border radius are customised, and
        // everything else keeps MudBlazor defaults.
        _currentTheme = new MudTheme
        {
            PaletteLight = new PaletteLight()
            {
                Primary = Colors.Blue.Darken4,
                Secondary = "#8A8D93",
                Info = "#16B1FF",
                Success = "#56CA00",
                Warning = "#FFB400",
                Error = "#FF4C51",
                AppbarBackground = "#F4F5FA",
                AppbarText = "#6F737B",
                DrawerBackground = "#F4F5FA",
                DrawerText = "#81848C",
                Background = "#F4F5FA",
                TextPrimary = "#676C74",
                TextSecondary = "#79767E",
                TextDisabled = "#B4B2B7"
            },
            LayoutProperties = new LayoutProperties()
            {
                DefaultBorderRadius = "6px",
            },
        };
    }
    
    protected void DrawerToggle()
    {
        _drawerOpen = !_drawerOpen;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            var selectedLanguage = await JsRuntime.InvokeAsync<string>("localStorage.getItem", "Abp.SelectedLanguage");
            // Only the exact stored value "ar" turns on right-to-left; any other value, or a
            // missing key, leaves it off.
            _isRtl = selectedLanguage.IsIn("ar");
            
            var localStorageTheme = await JsRuntime.InvokeAsync<string>("localStorage.getItem", "Abp.MudBlazor.Theme");
            // Assigned to the field rather than IsDarkMode, so loading the saved theme does not
            // write it straight back.
            _isDarkMode = localStorageTheme == "dark";
            // The first render drew the defaults, so the values just read are drawn now.
            StateHasChanged();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    protected override void OnParametersSet()
    {
        if (_errorBoundary != null)
        {
            // Resetting the boundary when new parameters such as a new Body arrive lets the next
            // page render instead of the old error content.
            _errorBoundary.Recover();
        }
    }

    public void Dispose()
    {
        // Removes the handler added in OnInitialized so navigation no longer calls into a disposed
        // layout.
        NavigationManager.LocationChanged -= OnLocationChanged;
    }
    
    protected override async Task OnInitializedAsync()
    {        await base.OnInitializedAsync();
    }

    private bool IsCollapseShown { get; set; }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        IsCollapseShown = false;
        // The event can arrive outside the renderer's context, so the re-render goes through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Mirrors RedirectToLogin: a Blazor Web App signs out on the server page, other runtimes at
    /// the authentication route, client-side only under WebAssembly.
    /// </summary>
    private void LogOut()
    {
        var isBlazorWebApp = AbpAspNetCoreComponentsWebOptions.Value.IsBlazorWebApp;
        // The second argument forces a full page load for a Blazor Web App or an out-of-process
        // runtime; WebAssembly without IsBlazorWebApp goes to authentication/logout with forceLoad
        // false.
        NavigationManager.NavigateTo(isBlazorWebApp ? "Account/Logout" : "authentication/logout", isBlazorWebApp || JsRuntime is not IJSInProcessRuntime);
    }

    private void ToggleCollapse()
    {
        IsCollapseShown = !IsCollapseShown;
    }
}
