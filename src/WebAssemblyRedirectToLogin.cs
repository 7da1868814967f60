/*
 * Replaces the theme's RedirectToLogin with a component that, when it initializes, sends the user
 * to the WebAssembly authentication route "authentication/login".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic
{
    /// <summary>
    /// ExposeServices with ReplaceServices registers this class in place of the base
    /// RedirectToLogin.
    /// </summary>
    [ExposeServices(typeof(RedirectToLogin))]
    [Dependency(ReplaceServices = true)]
    public class WebAssemblyRedirectToLogin : RedirectToLogin
    {
        [Inject] private NavigationManager Navigation { get; set; }

        protected override void OnInitialized()
        {
            Navigation.NavigateToLogin("authentication/login");
        }
    }
}    
