/*
 * Renders a CropperImage that crops to at most 300 by 300 at quality 90, a paragraph with what the
 * last crop sent back, and a button that makes the component also render RedirectToLogin. Both
 * callbacks take this component as receiver, so each run is followed by a re-render that shows the
 * new saved text or adds RedirectToLogin.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic.Components.CropperImage;

namespace Example
{
    /// <summary>
    /// A picture to crop, what the crop sent back, and a button that renders RedirectToLogin.
    /// </summary>
    public class App : ComponentBase
    {
        private string saved;
        private bool login;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CropperImage>(0);
            builder.AddComponentParameter(1, "Titulo", "Recortar imagem");
            builder.AddComponentParameter(2, "showImageComponent", true);
            builder.AddComponentParameter(3, "showFileInput", true);
            builder.AddComponentParameter(4, "MaxHeight", 300d);
            builder.AddComponentParameter(5, "MaxWidth", 300d);
            builder.AddComponentParameter(6, "Height", 400d);
            builder.AddComponentParameter(7, "Quality", 90);
            // Keeps only the file name and the length of the Base64 text, as in "foto.png: 1234",
            // not the picture itself.
            builder.AddComponentParameter(8, "infoImageCallBack", EventCallback.Factory.Create<CropperImage.CropperResponse>(this, response => saved = response.OriginalFileName + ": " + response.Base64Data.Length));
            builder.CloseComponent();
            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "id", "saved");
            builder.AddContent(11, saved);
            builder.CloseElement();
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create(this, () => login = true));
            builder.AddContent(14, "Entrar");
            builder.CloseElement();
            // login is never set back to false, so after one click RedirectToLogin stays in the
            // tree on every later render.
            if (login)
            {
                builder.OpenComponent<RedirectToLogin>(15);
                builder.CloseComponent();
            }
        }
    }
}
