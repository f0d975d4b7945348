using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    /// <summary>
    /// Shown while the app waits; a tap outside does not close it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopupPage : PopupPage
    {
        public LoadingPopupPage()
        {
            InitializeComponent();
        }
    }
}
