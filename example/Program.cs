/*
 * Starts the WebAssembly host, registers the exposed services of the assembly holding
 * WebAssemblyRedirectToLogin, and mounts App on the #app element.
 */
using Example;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic;
using Volo.Abp.DependencyInjection;

WebAssemblyHostBuilder builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.Services.AddExposedServices(typeof(WebAssemblyRedirectToLogin).Assembly);
builder.RootComponents.Add<App>("#app");
await builder.Build().RunAsync();
