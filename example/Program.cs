// Hosts the example Razor component app with interactive server rendering, static web assets and
// antiforgery checks.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<example.App>().AddInteractiveServerRenderMode();
app.Run();
