/*
 * Renders an image picker made of an optional clickable preview, a hidden file input and a
 * Blazorise modal holding a Blazor.Cropper cropper, all built by hand in BuildRenderTree. Choosing
 * a file stores it in UploadedFile and opens the modal, and the cropper renders only while a file
 * is present. The Save button awaits the crop result, turns its bytes into a base64 data URL for
 * the preview, raises infoImageCallBack with the result, then hides the modal. The modal and
 * cropper references are captured during rendering, so the handlers need a render to have happened
 * first.
 */
using Blazor.Cropper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Volo.Abp.AspNetCore.Components.WebAssembly.BasicTheme.Themes.Basic.Components.CropperImage
{
    public class CropperImage : ComponentBase
    {
        /// <summary>
        /// Preview source used when perfilImage is null or empty.
        /// </summary>
        private const string DefaultImage = "/img/no-image.svg";
        private const string Indent = "\r\n        ";
        /// <summary>
        /// Emitted as raw markup after the modal on every render; the .profile-picture-input rule
        /// shrinks the file input to zero size, so users reach it through the label's for
        /// attribute.
        /// </summary>
        private const string ProfilePictureStyle =
            "<style>\r\n" +
            "    .profile-picture-input {\r\n" +
            "        position: absolute;\r\n" +
            "        height: 0;\r\n" +
            "        overflow: hidden;\r\n" +
            "        width: 0;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .profile-picture {\r\n" +
            "        cursor: pointer;\r\n" +
            "        margin: 0;\r\n" +
            "        position: relative;\r\n" +
            "        overflow: hidden;\r\n" +
            "        border-radius: 6px;\r\n" +
            "        display: block;\r\n" +
            "        width: 100%;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "        .profile-picture span {\r\n" +
            "            position: absolute;\r\n" +
            "            bottom: 0px;\r\n" +
            "            left: 0;\r\n" +
            "            display: block;\r\n" +
            "            width: 100%;\r\n" +
            "            color: #fff;\r\n" +
            "            background: rgba(0,0,0,.6);\r\n" +
            "            text-align: center;\r\n" +
            "            padding: 2px;\r\n" +
            "            transition: all 0.2s;\r\n" +
            "        }\r\n" +
            "\r\n" +
            "        .profile-picture:hover span {\r\n" +
            "            bottom: 0px;\r\n" +
            "        }\r\n" +
            "\r\n" +
            "</style>";

        [Inject]
		private IJSRuntime JSRuntime { get; set; }
		/// <summary>
		/// Set by the reference capture in RenderCropper and read by GetCropResult, so it stays
		/// null until a file is chosen and the cropper has rendered.
		/// </summary>
		private Blazor.Cropper.Cropper cropperImage;

		[Parameter]
		public string Titulo { get; set; }
		[Parameter]
		public bool enableProportion { get; set; } = false;
		/// <summary>
		/// Private and only read in RenderCropper, so the cropper's AspectRatio is 1 here.
		/// </summary>
		private double proportion = 1;
		[Parameter]
		public bool showImageComponent { get; set; }
		[Parameter]
		public bool showFileInput { get; set; }
		[Parameter]
		public double MaxHeight { get; set; }
		[Parameter]
		public double MaxWidth { get; set; }
		[Parameter]
		public double Height { get; set; }
		[Parameter]
		public int Quality { get; set; }
		[Parameter]
		public string perfilImage { get; set; }
		/// <summary>
		/// Kept in sync with the cropper through RatioChanged, so later renders pass the cropper's
		/// own value back instead of resetting it to 1.
		/// </summary>
		private double ratio = 1;
		/// <summary>
		/// The initial crop box is 300 by 300 at offset 0,0, all passed to the cropper as doubles.
		/// </summary>
		private int initw = 300;
		private int inith = 300;
		private int offsetx = 0;
		private int offsety = 0;
		/// <summary>
		/// Set by the reference capture in BuildRenderTree; OnFileChange calls Show on it and
		/// GetCropResult calls Hide.
		/// </summary>
		public Blazorise.Modal _croperModal;
		/// <summary>
		/// Set by OnFileChange; it decides whether the cropper renders and supplies ContentType and
		/// Name for the saved result.
		/// </summary>
		public IBrowserFile UploadedFile;

		/// <summary>
		/// Sequence numbers are literal constants, unique across this component's nested fragments;
		/// Blazor's diff matches frames by them, so they must stay the same from render to render.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Clicking the label activates the element with id profile-picture-input, which exists
			// only when showFileInput is also true.
			if (showImageComponent)
			{
				builder.OpenElement(0, "label");
				builder.AddAttribute(1, "for", "profile-picture-input");
				builder.AddAttribute(2, "class", "profile-picture");
				builder.OpenElement(3, "img");
				// After a save this shows the cropped data URL written by GetCropResult.
				builder.AddAttribute(4, "src", string.IsNullOrEmpty(perfilImage) ? DefaultImage : perfilImage);
				builder.AddAttribute(5, "style", "width: 100%;");
				builder.CloseElement();
				builder.AddMarkupContent(6, Indent);
				builder.AddMarkupContent(7, "<span><i class=\"fas fa-camera mr-1\"></i> Alterar Imagem\r\n        </span>");
				builder.CloseElement();
			}

			if (showFileInput)
			{
				builder.OpenComponent<InputFile>(8);
				builder.AddComponentParameter(9, "Accept", "Image/*");
				builder.AddComponentParameter(10, "id", "profile-picture-input");
				builder.AddComponentParameter(11, "class", "profile-picture-input");
				// Created with this component as receiver, so the component re-renders after
				// OnFileChange completes.
				builder.AddComponentParameter(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileChange));
				builder.CloseComponent();
			}

			// Rendered whatever the flags are, so _croperModal is captured on the first render.
			builder.OpenComponent<Blazorise.Modal>(13);
			builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderModalContent);
			builder.AddComponentReferenceCapture(64, component => _croperModal = (Blazorise.Modal)component);
			builder.CloseComponent();
			builder.AddMarkupContent(65, "\r\n\r\n\r\n\r\n");
			builder.AddMarkupContent(66, ProfilePictureStyle);
		}

		private void RenderModalContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Blazorise.ModalContent>(15);
			builder.AddComponentParameter(16, "Centered", true);
			builder.AddComponentParameter(17, "Size", Blazorise.ModalSize.Large);
			builder.AddAttribute(18, "ChildContent", (RenderFragment)RenderModalSections);
			builder.CloseComponent();
		}

		private void RenderModalSections(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Blazorise.ModalHeader>(19);
			builder.AddAttribute(20, "ChildContent", (RenderFragment)(header =>
			{
				header.OpenComponent<Blazorise.ModalTitle>(21);
				header.AddAttribute(22, "ChildContent", (RenderFragment)(title => title.AddContent(23, Titulo)));
				header.CloseComponent();
			}));
			builder.CloseComponent();
			builder.AddMarkupContent(24, Indent);

			builder.OpenComponent<Blazorise.ModalBody>(25);
			builder.AddAttribute(26, "ChildContent", (RenderFragment)RenderCropperLayout);
			builder.CloseComponent();
			builder.AddMarkupContent(56, Indent);

			builder.OpenComponent<Blazorise.ModalFooter>(57);
			builder.AddAttribute(58, "ChildContent", (RenderFragment)(footer =>
			{
				footer.OpenComponent<Blazorise.Button>(59);
				footer.AddComponentParameter(60, "Color", Blazorise.Color.Primary);
				// GetCropResult needs cropperImage, which exists only after a file has been chosen
				// and the cropper has rendered.
				footer.AddComponentParameter(61, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, GetCropResult));
				footer.AddAttribute(62, "ChildContent", (RenderFragment)(button => button.AddContent(63, "Salvar")));
				footer.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderCropperLayout(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Blazorise.Div>(27);
			builder.AddComponentParameter(28, "class", "container");
			builder.AddAttribute(29, "ChildContent", (RenderFragment)(container =>
			{
				container.OpenComponent<Blazorise.Div>(30);
				container.AddComponentParameter(31, "class", "row");
				container.AddAttribute(32, "ChildContent", (RenderFragment)(row =>
				{
					row.OpenComponent<Blazorise.Div>(33);
					row.AddComponentParameter(34, "class", "col-12");
					row.AddAttribute(35, "ChildContent", (RenderFragment)RenderCropper);
					row.CloseComponent();
				}));
				container.CloseComponent();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Renders nothing until a file is chosen, so the modal body is empty before the first
		/// upload.
		/// </summary>
		private void RenderCropper(RenderTreeBuilder builder)
		{
			if (UploadedFile == null)
			{
				return;
			}

			builder.OpenComponent<Blazor.Cropper.Cropper>(36);
			// MaxHeight and MaxWidth serve both as the crop limits and as the final output size,
			// while Height sets the cropper area's height.
			builder.AddComponentParameter(37, "MaxCropedHeight", MaxHeight);
			builder.AddComponentParameter(38, "CropperHeight", Height);
			builder.AddComponentParameter(39, "MaxCropedWidth", MaxWidth);
			builder.AddComponentParameter(40, "FinalCropHeight", MaxHeight);
			builder.AddComponentParameter(41, "FinalCropWidth", MaxWidth);
			// A proportion of 0 would be sent as 1.
			builder.AddComponentParameter(42, "AspectRatio", proportion == 0 ? 1d : proportion);
			// When enableProportion is true, the crop box must keep AspectRatio.
			builder.AddComponentParameter(43, "RequireAspectRatio", enableProportion);
			builder.AddComponentParameter(44, "ImageFile", UploadedFile);
			builder.AddComponentParameter(45, "AnimeGifEnable", true);
			builder.AddComponentParameter(46, "OffsetX", (double)offsetx);
			builder.AddComponentParameter(47, "OffsetY", (double)offsety);
			builder.AddComponentParameter(48, "InitCropWidth", (double)initw);
			builder.AddComponentParameter(49, "InitCropHeight", (double)inith);
			builder.AddComponentParameter(50, "IsCropLocked", false);
			builder.AddComponentParameter(51, "IsImageLocked", false);
			builder.AddComponentParameter(52, "Quality", Quality);
			builder.AddComponentParameter(53, "Ratio", ratio);
			builder.AddComponentParameter(54, "RatioChanged", EventCallback.Factory.Create<double>(this, value => ratio = value));
			builder.AddComponentReferenceCapture(55, component => cropperImage = (Blazor.Cropper.Cropper)component);
			builder.CloseComponent();
		}

		private async Task OnFileChange(InputFileChangeEventArgs args)
		{
			// The file is stored before Show so that the re-render after this handler lets
			// RenderCropper pass it to the cropper.
			UploadedFile = args.File;

			await _croperModal.Show();
		}

		/// <summary>
		/// Awaits the cropped image, reads its bytes, updates the preview, notifies the parent, and
		/// closes the modal, in that order.
		/// </summary>
		private async void GetCropResult()
		{
			ImageCroppedResult result = await cropperImage.GetCropedResult();

			await Task.Delay(10);

			byte[] data = await result.GetDataAsync();

			// The MIME type comes from the upload, so a PNG gives "data:image/png;base64, "
			// followed by the encoded bytes, with a space after the comma.
			perfilImage = "data:" + UploadedFile.ContentType + ";base64, " + Convert.ToBase64String(data);
			// Re-renders so the preview img shows the new data URL before the parent callback
			// runs.
			StateHasChanged();

			// Base64Data holds only the encoded bytes, Base64DataToDisplay the full data URL, and
			// OriginalFileName the name of the uploaded file rather than of the cropped output.
			await infoImageCallBack.InvokeAsync(new CropperResponse()
			{
				Base64Data = Convert.ToBase64String(data),
				Base64DataToDisplay = perfilImage,
				OriginalFileName = UploadedFile.Name
			});

			// An exception from any earlier await ends the method before this line, and the modal
			// stays open.
			await _croperModal.Hide();
		}

		[Parameter]
		public EventCallback<CropperResponse> infoImageCallBack { get; set; }

		/// <summary>
		/// Payload sent to infoImageCallBack after each save.
		/// </summary>
		public class CropperResponse
		{
			public string OriginalFileName { get; set; }

			public string Base64Data { get; set; }
			public string Base64DataToDisplay { get; set; }
		}

	}
}
