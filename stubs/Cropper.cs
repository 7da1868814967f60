// Stand-in for the Blazor.Cropper component, which no registry here serves. It draws no crop box to drag:
// GetCropedResult crops the chosen file at the box its parameters give, through SixLabors.ImageSharp.
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;

namespace Blazor.Cropper
{
    public class Cropper : ComponentBase
    {
        [Parameter]
        public double MaxCropedHeight { get; set; }
        [Parameter]
        public double MaxCropedWidth { get; set; }
        [Parameter]
        public double CropperHeight { get; set; }
        [Parameter]
        public double FinalCropHeight { get; set; }
        [Parameter]
        public double FinalCropWidth { get; set; }
        [Parameter]
        public double AspectRatio { get; set; } = 1;
        [Parameter]
        public bool RequireAspectRatio { get; set; }
        [Parameter]
        public IBrowserFile ImageFile { get; set; }
        [Parameter]
        public bool AnimeGifEnable { get; set; }
        [Parameter]
        public double OffsetX { get; set; }
        [Parameter]
        public double OffsetY { get; set; }
        [Parameter]
        public double InitCropWidth { get; set; }
        [Parameter]
        public double InitCropHeight { get; set; }
        [Parameter]
        public bool IsCropLocked { get; set; }
        [Parameter]
        public bool IsImageLocked { get; set; }
        [Parameter]
        public int Quality { get; set; }
        [Parameter]
        public double Ratio { get; set; }
        [Parameter]
        public EventCallback<double> RatioChanged { get; set; }

        /// <summary>
        /// Crops the box at OffsetX, OffsetY of InitCropWidth by InitCropHeight (by InitCropWidth / AspectRatio
        /// when RequireAspectRatio), kept inside the picture, and encodes it in the file's own format.
        /// </summary>
        public async Task<ImageCroppedResult> GetCropedResult()
        {
            using Stream stream = ImageFile.OpenReadStream(ImageFile.Size);
            (Image image, var format) = await Image.LoadWithFormatAsync(stream);
            using (image)
            {
                double height = RequireAspectRatio ? InitCropWidth / AspectRatio : InitCropHeight;
                var box = new Rectangle((int)OffsetX, (int)OffsetY, (int)InitCropWidth, (int)height);
                image.Mutate(x => x.Crop(Rectangle.Intersect(box, image.Bounds())));
                using var cropped = new MemoryStream();
                await image.SaveAsync(cropped, format);
                return new ImageCroppedResult(cropped.ToArray());
            }
        }
    }

    public class ImageCroppedResult
    {
        private readonly byte[] data;

        public ImageCroppedResult(byte[] data)
        {
            this.data = data;
        }

        public Task<byte[]> GetDataAsync()
        {
            return Task.FromResult(data);
        }
    }
}
