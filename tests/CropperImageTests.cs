/*
 * Renders CropperImage with bUnit and checks two paths. In the first, an upload opens the crop
 * modal, and its save button hands the cropped file to infoImageCallBack, closes the modal and
 * shows the crop in the label. In the second, the perfilImage value or its default and the
 * showImageComponent and showFileInput flags decide what is drawn.
 */
using System;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic.Components.CropperImage;
using Xunit;

namespace Tests
{
    public class CropperImageTests
    {
        private static readonly Rgba32 TopLeft = new Rgba32(255, 0, 0);
        private static readonly Rgba32 Elsewhere = new Rgba32(0, 0, 255);

        [Fact]
        public void SalvarSendsTheCropAndShowsIt()
        {
            using var context = new BunitContext();
            CropperImage.CropperResponse response = null;
            var cut = context.Render<CropperImage>(parameters => parameters
                .Add(p => p.Titulo, "Recortar")
                .Add(p => p.showImageComponent, true)
                .Add(p => p.showFileInput, true)
                .Add(p => p.MaxHeight, 300d)
                .Add(p => p.MaxWidth, 300d)
                .Add(p => p.Height, 400d)
                .Add(p => p.Quality, 90)
                .Add(p => p.infoImageCallBack, (CropperImage.CropperResponse value) => response = value));

            // A 400 by 500 picture whose top-left 200 by 250 block is red and the rest blue, so
            // the colour at a corner of the crop shows where the crop box lay.
            using var picture = new Image<Rgba32>(400, 500);
            for (int y = 0; y < 500; y++)
            {
                for (int x = 0; x < 400; x++)
                {
                    picture[x, y] = x < 200 && y < 250 ? TopLeft : Elsewhere;
                }
            }
            using var png = new System.IO.MemoryStream();
            picture.SaveAsPng(png);
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(png.ToArray(), "foto.png", null, "image/png"));

            // The upload alone opens the modal, which carries the Titulo given above as its title.
            Assert.Equal("Recortar", cut.Find(".modal.show .modal-title").TextContent);
            cut.Find(".modal-footer button").Click();
            // The save runs asynchronously after the click, so the callback may not have run yet
            // when Click returns.
            cut.WaitForAssertion(() => Assert.NotNull(response));

            Assert.Equal("foto.png", response.OriginalFileName);
            using (var cropped = Image.Load<Rgba32>(Convert.FromBase64String(response.Base64Data)))
            {
                // With MaxWidth and MaxHeight of 300 the crop is 300 by 300. Red at 0,0 and blue
                // at 299,299 show that it starts at the picture's corner and reaches past the red
                // block's 200 by 250 edge.
                Assert.Equal((300, 300), (cropped.Width, cropped.Height));
                Assert.Equal(TopLeft, cropped[0, 0]);
                Assert.Equal(Elsewhere, cropped[299, 299]);
            }
            // The display form is the PNG data URL prefix, with a space after the comma, then the
            // same Base64 text.
            Assert.Equal("data:image/png;base64, " + response.Base64Data, response.Base64DataToDisplay);
            cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".modal.show")));
            Assert.Equal(response.Base64DataToDisplay, cut.Find("label img").GetAttribute("src"));
        }

        [Fact]
        public void PictureShowsTheDefaultOrTheValueAndTheFlagsHideItsParts()
        {
            using var context = new BunitContext();
            var cut = context.Render<CropperImage>(parameters => parameters
                .Add(p => p.showImageComponent, true)
                .Add(p => p.showFileInput, true));
            Assert.Equal("/img/no-image.svg", cut.Find("label[for=profile-picture-input] img").GetAttribute("src"));
            // An empty perfilImage falls back to the default picture, just as an unset one does.
            cut.Render(parameters => parameters.Add(p => p.perfilImage, ""));
            Assert.Equal("/img/no-image.svg", cut.Find("label img").GetAttribute("src"));
            cut.Render(parameters => parameters.Add(p => p.perfilImage, "/img/eu.png"));
            Assert.Equal("/img/eu.png", cut.Find("label img").GetAttribute("src"));
            Assert.Single(cut.FindAll("input#profile-picture-input[type=file]"));

            // Rendered fresh without the two flags, which stay false, it shows neither the label
            // nor the file input, and the modal is present but hidden.
            cut = context.Render<CropperImage>(parameters => parameters.Add(p => p.perfilImage, "/img/eu.png"));
            Assert.Empty(cut.FindAll("label"));
            Assert.Empty(cut.FindAll("input"));
            Assert.Equal("display: none;", cut.Find(".modal").GetAttribute("style"));
        }
    }
}
