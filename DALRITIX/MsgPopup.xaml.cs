/*
 * Shows a popup with the title, message and picture it is built with; its button pops the top
 * Rg.Plugins popup, which is this one when it is on top.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MsgPopup : PopupPage
    {
        public MsgPopup(string title, string message, string imageUrl)
        {
            InitializeComponent();
            TitleLbl.Text = title;
            MessageLbl.Text = message;
            MsgImage.Source = imageUrl;
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
