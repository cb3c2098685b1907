using System;
using System.Drawing;
using System.IO;

namespace CatUtilLib
{
    /// <summary>
    /// A cached image resource with its two thumbnails. Two instances are equal when text,
    /// location, category, parent file and first segment agree; the group location and the images
    /// take no part, so ThumbAlreadyCached can probe with neither.
    /// </summary>
    public class ThumbnailStruct : IDisposable
    {
        private readonly string _Category;

        public ThumbnailStruct(string text, ulong location, ulong resourceTypeGroupLocation, string category, string parentFileName, int firstSegmentId)
        {
            Text = text;
            Location = location;
            ResourceTypeGroupLocation = resourceTypeGroupLocation;
            _Category = category;
            ParentFileName = parentFileName;
            FirstSegmentId = firstSegmentId;
        }

        public string Text { get; }

        public ulong Location { get; }

        public ulong ResourceTypeGroupLocation { get; }

        public string ParentFileName { get; }

        public int FirstSegmentId { get; }

        public Image ThumbnailBig { get; set; }

        public Image ThumbnailSmall { get; set; }

        /// <summary>
        /// The image in the stream, scaled to fit a square of the given size; null when the stream
        /// holds no image. The stream is read from its start, so one stream serves both sizes.
        /// </summary>
        public static Image CreateThumb(Stream stream, int size)
        {
            try
            {
                stream.Position = 0;
                using (Image image = Image.FromStream(stream))
                {
                    double scale = Math.Min(1.0, Math.Min((double)size / image.Width, (double)size / image.Height));
                    return new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            ThumbnailStruct other = obj as ThumbnailStruct;
            return other != null && Text == other.Text && Location == other.Location && _Category == other._Category &&
                ParentFileName == other.ParentFileName && FirstSegmentId == other.FirstSegmentId;
        }

        public override int GetHashCode()
        {
            return (Text ?? "").GetHashCode() ^ Location.GetHashCode() ^ FirstSegmentId;
        }

        public void Dispose()
        {
            ThumbnailBig?.Dispose();
            ThumbnailSmall?.Dispose();
        }
    }
}
