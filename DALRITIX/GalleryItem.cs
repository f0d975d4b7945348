using System.Collections.Generic;
using System.Collections.ObjectModel;
using DALRITIX.Model;

namespace DALRITIX
{
    /// <summary>
    /// A gallery tile on the search page; the statics hold the gallery and the share links marked.
    /// </summary>
    public class GalleryItem : NewsCategory
    {
        public static ObservableCollection<GalleryItem> _MainList = new ObservableCollection<GalleryItem>();
        public static List<string> ShareLinks = new List<string>();
        public static string ShareUrl = "";
    }
}
