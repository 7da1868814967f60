/*
 * Checks that, once the exposed services are registered, rendering the base RedirectToLogin
 * navigates to /authentication/login and carries the page it was on as the return URL in the
 * navigation state.
 */
using System.Linq;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic;
using Volo.Abp.DependencyInjection;
using Xunit;

namespace Tests
{
    public class RedirectToLoginTests
    {
        [Fact]
        public void RedirectToLoginGoesToTheLoginPageWithTheReturnUrl()
        {
            using var context = new BunitContext();
            context.Services.AddExposedServices(typeof(WebAssemblyRedirectToLogin).Assembly);
            var navigation = context.Services.GetRequiredService<BunitNavigationManager>();
            navigation.NavigateTo("perfil");

            context.Render<RedirectToLogin>();

            Assert.Equal("http://localhost/authentication/login", navigation.Uri);
            // The first History entry is the login navigation, not the earlier one to "perfil",
            // and its state holds the return URL.
            var options = navigation.History.First().StateFromJson<InteractiveRequestOptions>();
            Assert.Equal("http://localhost/perfil", options.ReturnUrl);
        }
    }
}
