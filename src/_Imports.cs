/*
 * Empty component class in the theme namespace; it renders nothing.
 */
namespace Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic
{
    public class _Imports : Microsoft.AspNetCore.Components.ComponentBase
    {
    }
}
