/*
 * Shows a passed image on a page and, through MessagingCenter, sends "ForceLandscape" when built
 * and "preventLandScape" when the page disappears, for subscribers to act on.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoomImage : ContentPage
    {
        public ZoomImage(ImageSource image)
        {
            InitializeComponent();

            Imagestk.Source = image;

            MessagingCenter.Send<ZoomImage>(this, "ForceLandscape");
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send<ZoomImage>(this, "preventLandScape");
        }
    }
}
