using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    /// <summary>
    /// The picture shown once after the first sign-in; the back button or a tap outside closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPage : PopupPage
    {
        public ImageViewPage()
        {
            InitializeComponent();
        }
    }
}
