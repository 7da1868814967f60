// Stand-in for the host theme's RedirectToLogin, the base of WebAssemblyRedirectToLogin; nothing calls any member.
using Microsoft.AspNetCore.Components;

namespace Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic
{
    public class RedirectToLogin : ComponentBase
    {
    }
}
