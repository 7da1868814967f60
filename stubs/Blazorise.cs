// Stand-in for the Blazorise components that CropperImage uses; the real package needs a paid licence.
// Each renders its ChildContent in plain Bootstrap modal markup, with only the members CropperImage uses.
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise
{
    public enum Color
    {
        Default,
        Primary
    }

    public enum ModalSize
    {
        Default,
        Large
    }

    /// <summary>
    /// One element with its class, then the unmatched attributes, which may override that class.
    /// </summary>
    public class Div : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> Attributes { get; set; }

        protected virtual string Tag => "div";
        protected virtual string Class => null;
        protected virtual RenderFragment Content => ChildContent;

        protected virtual void AddAttributes(RenderTreeBuilder builder)
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, Tag);
            builder.AddAttribute(1, "class", Class);
            builder.AddMultipleAttributes(2, Attributes);
            AddAttributes(builder);
            builder.AddContent(5, Content);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Hidden until Show, hidden again after Hide.
    /// </summary>
    public class Modal : Div
    {
        private bool visible;

        /// <summary>
        /// Unlike the Blazorise Modal, which also draws a backdrop by default, this stub only
        /// switches the show class and the inline display.
        /// </summary>
        protected override string Class => visible ? "modal fade show" : "modal fade";

        protected override void AddAttributes(RenderTreeBuilder builder)
        {
            builder.AddAttribute(3, "style", visible ? "display: block;" : "display: none;");
        }

        public Task Show()
        {
            return SetVisible(true);
        }

        public Task Hide()
        {
            return SetVisible(false);
        }

        private Task SetVisible(bool value)
        {
            visible = value;
            return InvokeAsync(StateHasChanged);
        }
    }

    public class ModalContent : Div
    {
        [Parameter]
        public bool Centered { get; set; }
        [Parameter]
        public ModalSize Size { get; set; }

        protected override string Class => "modal-dialog" + (Centered ? " modal-dialog-centered" : "") + (Size == ModalSize.Large ? " modal-lg" : "");

        protected override RenderFragment Content => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-content");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        };
    }

    public class ModalHeader : Div
    {
        protected override string Class => "modal-header";
    }

    public class ModalTitle : Div
    {
        protected override string Tag => "h5";
        protected override string Class => "modal-title";
    }

    public class ModalBody : Div
    {
        protected override string Class => "modal-body";
    }

    public class ModalFooter : Div
    {
        protected override string Class => "modal-footer";
    }

    /// <summary>
    /// Raises Clicked on click.
    /// </summary>
    public class Button : Div
    {
        [Parameter]
        public Color Color { get; set; }
        [Parameter]
        public EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs> Clicked { get; set; }

        protected override string Tag => "button";
        protected override string Class => Color == Color.Primary ? "btn btn-primary" : "btn";

        protected override void AddAttributes(RenderTreeBuilder builder)
        {
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "onclick", Clicked);
        }
    }
}
