/*
 * Popup page that closes itself when its button is clicked, and sends the same "preventLandScape"
 * message through MessagingCenter both when it appears and when it disappears, with this page as
 * sender.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadSuccessPopup : PopupPage
    {
        public UploadSuccessPopup()
        {
            InitializeComponent();
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Removes the topmost popup from the Rg.Plugins.Popup navigation stack, which is this
            // page while it is showing.
            await PopupNavigation.Instance.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "preventLandScape");
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
    }
}
