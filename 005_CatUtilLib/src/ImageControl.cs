/*
 * Paints its own thumbnail cell: the image is drawn at its own size, centred in the area above a
 * fixed caption strip, and the caption is centred in that strip and cut with an ellipsis when too
 * wide. The location, text and segment id are carried along but take no part in painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CatUtilLib
{
    /// <summary>
    /// One thumbnail in the album: the image above, its text in the lower 27 pixels.
    /// </summary>
    public class ImageControl : PictureBox
    {
        private const int CaptionHeight = 27;

        public ImageControl(ulong location, string text)
        {
            DialogCatalystLocation = location;
            DialogText = text;
            SizeMode = PictureBoxSizeMode.CenterImage;
            BackColor = Color.White;
        }

        public ulong DialogCatalystLocation { get; }

        public string DialogText { get; }

        public int FirstSegmentId { get; set; }

        public bool Selected { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Rectangle imageArea = new Rectangle(0, 0, Width, Height - CaptionHeight);
            if (Image != null)
            {
                // Example: a 100x80 image in a 120x93 control has a 120x66 image area, so it is
                // drawn at (10, -7); an image larger than the area is clipped, not scaled.
                pe.Graphics.DrawImage(Image, imageArea.X + (imageArea.Width - Image.Width) / 2, imageArea.Y + (imageArea.Height - Image.Height) / 2, Image.Width, Image.Height);
            }
            TextRenderer.DrawText(pe.Graphics, DialogText, Font, new Rectangle(0, Height - CaptionHeight, Width, CaptionHeight), ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
