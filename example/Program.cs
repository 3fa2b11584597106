using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http.HttpResults;
using MudBlazorTheme.Example;
using Volo.Abp;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(options => options.LoginPath = "/Account/Login");
builder.Services.AddAuthorization();
var application = builder.Services.AddApplication<ExampleModule>();

var app = builder.Build();
application.Initialize(app.Services);

app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapAccountEndpoints();
app.MapRazorComponents<HostPage>()
    .AddInteractiveServerRenderMode();
// An address no page holds still gets the host document, so the theme's router shows its
// not-found text inside the layout.
app.MapFallback(() => new RazorComponentResult<HostPage>());

app.Run();
