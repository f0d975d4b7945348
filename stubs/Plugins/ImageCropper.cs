// Stand-in for Stormlion.ImageCropper (not served): asks on the page for the source and then a photo
// of the phone's photo folder, and hands Success a copy in the cache folder. Nothing is cropped.
using System;
using System.IO;
using System.Linq;
using StandIn;
using Xamarin.Forms;

namespace Stormlion.ImageCropper
{
    public class ImageCropper
    {
        public enum CropShapeType { Rectangle, Oval }

        public string PageTitle { get; set; }
        public CropShapeType CropShape { get; set; }
        public Action<string> Success { get; set; }
        public string SelectSourceTitle { get; set; }
        public string TakePhotoTitle { get; set; }
        public string PhotoLibraryTitle { get; set; }

        public async void Show(Page page)
        {
            var source = await page.DisplayActionSheet(SelectSourceTitle, "Cancel", null, TakePhotoTitle, PhotoLibraryTitle);
            if (source != TakePhotoTitle && source != PhotoLibraryTitle) return;
            var photos = Directory.GetFiles(Phone.PhotosDir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            var chosen = await page.DisplayActionSheet(PageTitle, "Cancel", null, photos.Select(Path.GetFileName).ToArray());
            var photo = photos.FirstOrDefault(p => Path.GetFileName(p) == chosen);
            if (photo == null) return;
            var copy = Path.Combine(Phone.CacheDir, Path.GetFileName(photo));
            File.Copy(photo, copy, true);
            Success?.Invoke(copy);
        }
    }
}
