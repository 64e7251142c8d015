using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Aras.Client.Controls
{
    /// <summary>Type of a status bar cell: what it shows and how it behaves.</summary>
    [Flags]
    public enum StatusBarType
    {
        TEXT = 1,
        IMAGE = 2,
        MESSAGE = 4,
        POPUP_MESSAGE = 8
    }

    /// <summary>A drawable part of a status bar cell.</summary>
    public abstract class StatusBarElement : IDisposable
    {
        bool disposed;

        /// <summary>Gets/sets the cell the element is drawn on.</summary>
        public virtual Control Parent { get; set; }

        public int Height { get; set; }

        public abstract void Draw(Graphics graphics, Rectangle bounds);

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                Dispose(true);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>Text of a cell, drawn with its horizontal alignment and centred vertically.</summary>
    public class StatusBarText : StatusBarElement
    {
        public string Text { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public Color TextColor { get; set; } = SystemColors.ControlText;
        public StringAlignment Alignment { get; set; }

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            using (var brush = new SolidBrush(TextColor))
            using (var format = new StringFormat { Alignment = Alignment, LineAlignment = StringAlignment.Center })
                graphics.DrawString(Text, Font, brush, bounds, format);
        }
    }

    /// <summary>Image of a cell, drawn at the left and centred vertically.</summary>
    public class StatusBarImage : StatusBarElement
    {
        public Image Image { get; set; }

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            if (Image != null)
                graphics.DrawImage(Image, bounds.Left, bounds.Top + (bounds.Height - Image.Height) / 2, Image.Width, Image.Height);
        }
    }

    /// <summary>Draws its elements side by side: an image takes its own width, the text the rest.</summary>
    public class StatusBarElementCompositor : StatusBarElement
    {
        readonly List<StatusBarElement> elements = new List<StatusBarElement>();

        public void Add(StatusBarElement element)
        {
            elements.Add(element);
        }

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            int left = bounds.Left;
            foreach (StatusBarElement element in elements)
            {
                var image = element as StatusBarImage;
                int width = image == null ? bounds.Right - left : image.Image == null ? 0 : image.Image.Width;
                element.Draw(graphics, new Rectangle(left, bounds.Top, width, bounds.Height));
                left += width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            elements.ForEach(e => e.Dispose());
        }
    }

    /// <summary>Wraps an element and draws it with something more.</summary>
    public abstract class StatusBarDecorator : StatusBarElement
    {
        internal StatusBarElement Element;

        public override Control Parent
        {
            get { return Element.Parent; }
            set { Element.Parent = value; }
        }

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            Element.Draw(graphics, bounds);
        }

        protected override void Dispose(bool disposing)
        {
            Element.Dispose();
        }
    }

    /// <summary>Fills the cell with its background before drawing the element.</summary>
    public class BackgroundDecorator : StatusBarDecorator
    {
        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            using (var brush = new SolidBrush(Parent.BackColor))
                graphics.FillRectangle(brush, bounds);
            base.Draw(graphics, bounds);
        }
    }

    /// <summary>Draws a status bar border round the element.</summary>
    public class BorderDecorator : StatusBarDecorator
    {
        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            base.Draw(graphics, Rectangle.Inflate(bounds, -1, -1));
            ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenOuter);
        }
    }

    public static class StatusBarElementFactory
    {
        public static T Decorate<T>(StatusBarElement element) where T : StatusBarDecorator, new()
        {
            return new T { Element = element };
        }
    }
}
