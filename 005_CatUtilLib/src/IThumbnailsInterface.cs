/*
 * Declares a COM-visible contract for a thumbnail form. Callers cache images keyed by resource
 * location, text, category, parent file and first segment id, then filter or resize the shown
 * thumbnails. The user's clicked image is reported back through ref parameters.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CatUtilLib
{
    [ComVisible(true)]
    public interface IThumbnailsInterface
    {
        bool CreateForm(ref IntPtr windowHandle);
        void SetImageCount(int imageCount);
        void GetImageCount(ref int imageCount);
        void PreCacheImages();
        void PostCacheImages();
        bool ThumbAlreadyCached(UInt64 location, String imageText, String category, String parentFilename, int nFirstSegmentId);
        bool CacheImage(Byte[] image, UInt64 resourceLocation, UInt64 resourceTypeGroupLocation, String imageText, String category, String parentFilename, int nFirstSegmentId);
        bool ImageClickedByUser(ref int imageSelectedLocation, ref int firstSegmentId, ref string imageSelectedText);
        bool ProgressCreated(ref IntPtr progressHandle);
        void ClearImagesFromForm();
        void HideForm();
        void CloseForm();
        bool ForceSingleColumn(bool force);
        void FilterOnResourceType(String resourceType);
        void FilterOnResourceLocation(UInt64 resourceLocation, String parentFilename);
        void ShowLargeThumbs();
        void ShowSmallThumbs();
    }
    /// <summary>
    /// Internal enum, so it is not exposed through COM; Small and Large carry the explicit values
    /// 70 and 150.
    /// </summary>
    enum thumbnailSize
    {
        Small = 70,
        Large = 150
    }
}
