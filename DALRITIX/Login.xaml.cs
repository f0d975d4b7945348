/*
 * Fills a picker with user names from a web service, then signs the user in when the button is
 * pressed. All requests share the client, base URL and response property of one Model.Methods
 * instance. Sign-in runs in order: a connectivity check, input checks, a version check, a user
 * name check, then the login request. A reply of "1" as a quoted string opens MainPage, and an
 * ImageViewPage popup is pushed only the first time, as recorded in Preferences.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Android.App;
using Android.Content;
using Android.Content.PM;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Each request here overwrites this object's response property, so a body is read right
        /// after its own awaited call.
        /// </summary>
        Model.Methods G_obj = new Model.Methods();
        /// <summary>
        /// Starts true and is cleared after the first Appearing run, so App.GETDET is awaited once
        /// per Login instance.
        /// </summary>
        bool isreload = true;
        public List<string> USERID = new List<string>();
        public Login()
        {
            InitializeComponent();

            lblLoading.IsVisible = true;
            lblLoading.IsVisible = true;
            // GetData is async void, so the constructor returns before the names arrive and the
            // picker fills later.
            GetData();
        }

        async void GetData()
        {
            try
            {
                // The body is parsed as a JSON array of strings. On a failed status or any
                // exception the picker simply stays empty.
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Usermaster/getusername");
                if (G_obj.response.IsSuccessStatusCode)
                {
                    var Result = G_obj.response.Content.ReadAsStringAsync().Result;
                    var USERNAMES = JsonConvert.DeserializeObject<List<string>>(Result);
                    foreach (var item in USERNAMES)
                    {
                        txtUserName.Items.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns false only when the installed build number is below the server's leading version
        /// number, after showing the update popup. Every other case returns true, including any
        /// exception. An empty OldVer makes Convert.ToInt32 throw and so also gives true.
        /// </summary>
        async Task<bool> VersionCheckAsync()
        {
            try
            {
                Context context = Android.App.Application.Context;
                int BuildNumber = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.MetaData).VersionCode;

                string OldVer = "";
                string Result1 = "";
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Global/GetSoftControl?CTL=WEB_APPVERSION");
                if (G_obj.response.IsSuccessStatusCode)
                {
                    Result1 = G_obj.response.Content.ReadAsStringAsync().Result;
                    // Strips the JSON quotes, so a body of "5.2" becomes 5.2 after Trim.
                    Result1 = Result1.Replace(@"/""", "");
                    Result1 = Result1.Replace('"', ' ');
                    OldVer = Result1.Trim();
                }

                var popup = new MsgPopup(App.RootName, "Update new version from Google Play store.", App.ImagePlayUrl);
                
                // Example: a server value of 5.2 gives CurVer_AR[0] = "5". Build 4 shows the popup
                // and returns false. Build 6 sends 6 to the server and returns true.
                string[] CurVer_AR = OldVer.Split('.');
                if (BuildNumber > Convert.ToInt32(CurVer_AR[0]))
                {
                    
                    G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Global/UpdateAppVersion?appversion=" + BuildNumber + "&CTL=WEB_APPVERSION");
                    if (G_obj.response.IsSuccessStatusCode)
                    {
                        Result1 = G_obj.response.Content.ReadAsStringAsync().Result;
                        Result1 = Result1.Replace(@"/""", "");
                        Result1 = Result1.Replace('"', ' ');
                        OldVer = Result1.Trim();
                    }
                }

                if (BuildNumber < Convert.ToInt32(CurVer_AR[0]))
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);
                    popup.Disappearing += PopUpDisappear;
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private async void PopUpDisappear(object sender, EventArgs e)
        {
        }
        private async void btnLogInClick(object sender, EventArgs e)
        {

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");

                return;
            }
            btnLogIn.Focus();
            
            // A null selection and an empty string both give the same empty-input alert.
            if (txtUserName.SelectedItem == "" || txtUserName.SelectedItem == null)
            {
                await DisplayAlert(App.RootName, "UserId Or Password" + System.Environment.NewLine + "should not be empty", "OK");
                return;
            }
            if (txtPwd.Text == "" || txtPwd.Text == null)
            {
                await DisplayAlert(App.RootName, "UserId Or Password" + System.Environment.NewLine + "should not be empty", "OK");

                return;
            }
            lblLoading.IsVisible = true;
            lblLoading.IsRunning = true;
            // A false result stops sign-in before the user name or password is sent.
            if (!await VersionCheckAsync())
            {
                lblLoading.IsVisible = false;
                lblLoading.IsRunning = false; 
                this.Content.IsEnabled = true;
                return;

            }
            // CheckUname replies with a JSON-quoted string, and only the exact text "0" counts as
            // an unknown user. GetApi runs on a thread-pool thread.
            if (await Task.Run(() => G_obj.GetApi("UserMaster/CheckUname?Uname=" + txtUserName.SelectedItem)) == "\"0\"")
            {
                lblLoading.IsVisible = false;
                lblLoading.IsRunning = false;
                await DisplayAlert(App.RootName, "UserId. Not Exist", "OK");
               
                this.Content.IsEnabled = true;
                return;
            }
            // Result keeps "0" when the status fails or an exception is caught. Either way it
            // falls through to the incorrect-credentials branch below.
            string Result = "0";
            try
            {
              
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Usermaster/Login?Uname=" + txtUserName.SelectedItem + "&pwd=" + Uri.EscapeDataString(txtPwd.Text));
                if (G_obj.response.IsSuccessStatusCode)
                {
                    Result = G_obj.response.Content.ReadAsStringAsync().Result;
                }
               
            }
            catch (Exception)
            {
                lblLoading.IsVisible = false;
                lblLoading.IsRunning = false; ;

                await DisplayAlert("Error", "Something Went Wrong" + System.Environment.NewLine + "Please Try Again Later", "OK");
            }
            lblLoading.IsVisible = false;
            lblLoading.IsRunning = false; 
            // Only the exact quoted string "1" counts as a successful login.
            if (Result == "\"1\"")
            {
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "Usermaster/Login?Uname=" + txtUserName.SelectedItem + "&pwd=" + Uri.EscapeDataString(txtPwd.Text));
                if (G_obj.response.IsSuccessStatusCode)
                {
                    var Result1 = G_obj.response.Content.ReadAsStringAsync().Result;
                    Result = Result1;
                    App.Mobile = Result1.Replace('"', ' ').Trim();
                }
                lblLoading.BindingContext = "Loading";
             try
                {
                    
                    // Once isDisplayed is set, later logins skip the popup and push MainPage
                    // directly. The flag is written right after the UI callback is queued, before
                    // that callback runs.
                    if (!Preferences.Get("isDisplayed", false))
                    {
                        Device.BeginInvokeOnMainThread(async () => {

                            var newpage = new MainPage();
                            await Navigation.PushAsync(newpage);
                            PopupNavigation.Instance.PushAsync(new ImageViewPage(), true);
                        });
                        Preferences.Set("isDisplayed", true);
					}
                    else
						{
						var newpage = new MainPage();
						await Navigation.PushAsync(newpage);
					}

				}
                catch(Exception)
                {
                    await DisplayAlert(App.RootName, "Something Went Wrong" + System.Environment.NewLine+" Please Try Again Later", "OK");
                    this.Content.IsEnabled = true;
                }
                    // These lines run after the navigation attempt even if it threw, leaving the
                    // credentials on App.
                    App.Mobile = txtUserName.SelectedItem.ToString();
                    App.Pwd = txtPwd.Text;


            }
            else
            {
                await DisplayAlert(App.RootName, "UserId Or PassWord " + System.Environment.NewLine +"Incorrect ", "OK");
                this.Content.IsEnabled = true;

            }
            // Runs on every path that reaches the end, so the page is enabled again after both
            // success and failure.
            this.Content.IsEnabled = true;
        }
        /// <summary>
        /// On each appearance this re-enables the page, sets MainPage's static isreload flag and
        /// hides the loading indicator.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
Content.IsEnabled = true;
            if (isreload)
            {
                App ap = new App();
                await ap.GETDET();
                isreload = false;
            }
            MainPage.isreload = true;
            lblLoading.IsVisible = false;
            lblLoading.IsVisible = false;
        }

        protected  override void OnAppearing()
        {
            base.OnAppearing();
            // The same message is also sent from OnDisappearing.
            MessagingCenter.Send<Login>(this, "preventLandScape");
        }
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send<Login>(this, "preventLandScape");
        }

    }
}
