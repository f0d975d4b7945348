using System.Linq;
using Android.Graphics.Drawables;
using DALRITIX.Components;
using StandIn;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static DALRITIX.Tests.TheApp;

namespace DALRITIX.Tests
{
    public class LoginTests
    {
        [Fact]
        public void User_picker_lists_the_server_user_names_and_stays_empty_without_the_server()
        {
            // The picker lists the user names the server returns.
            Assert.Contains("txtUserName: Select USERID* (ADMIN | STAFF)", Start());
            ServerDown(() =>
            {
                var down = Start();
                Assert.Contains("txtUserName: Select USERID* ()", down);
                // With the server down the list is just empty and no "! " line appears.
                Assert.DoesNotContain("! ", down);
            });
        }

        [Fact]
        public void Sign_in_with_an_empty_field_says_it_should_not_be_empty()
        {
            Start();
            Assert.Contains("UserId Or Password\nshould not be empty", Send("tap Sign In"));
            // Dismisses the alert; with only the user picked, the password is still empty, so the
            // same message returns.
            Send("answer OK");
            Send("pick txtUserName ADMIN");
            Assert.Contains("should not be empty", Send("tap Sign In"));
        }

        [Fact]
        public void Sign_in_opens_the_search_page_and_the_picture_only_the_first_time()
        {
            Start();
            var first = TapSignIn();
            Assert.Contains("== MainPage", first);
            Assert.Contains("-- popup ImageViewPage --", first);

            // freshData false reuses the previous data folder, and with it the picture popup is
            // not shown again.
            Start(freshData: false);
            var second = TapSignIn();
            Assert.Contains("== MainPage", second);
            Assert.DoesNotContain("ImageViewPage", second);
        }

        [Fact]
        public void Sign_in_refuses_a_wrong_password_and_an_unknown_user()
        {
            Start();
            // STAFF exists, but admin123 is not its password.
            Assert.Contains("UserId Or PassWord \nIncorrect", TapSignIn("STAFF", "admin123"));
            Send("answer OK");

            // GHOST goes straight into the picker on the UI thread, so the name can be picked
            // though the server never lists it; RunOnMain needs a return value, hence 0.
            Phone.RunOnMain(() => { Phone.Get<MyPicker>("txtUserName").Items.Add("GHOST"); return 0; });
            Send("pick txtUserName GHOST");
            Assert.Contains("UserId. Not Exist", Send("tap Sign In"));
        }

        [Fact]
        public void Version_check_stops_at_a_newer_server_version_and_raises_an_older_one()
        {
            try
            {
                // The server now reports version 2, newer than the app, so sign-in stops with the
                // store popup and stays on Login.
                Api("Global/UpdateAppVersion?appversion=2&CTL=WEB_APPVERSION");
                Start();
                var stopped = TapSignIn();
                Assert.Contains("-- popup MsgPopup --\nDALRITIX\n<playstore.png>\nUpdate new version from Google Play store.", stopped);
                Assert.Contains("== Login", stopped);

                // Version 0 is older than the app, so sign-in goes through and writes the app's
                // own version, read back as the JSON string "1".
                Api("Global/UpdateAppVersion?appversion=0&CTL=WEB_APPVERSION");
                Send("tap Ok");
                Assert.Contains("== MainPage", Send("tap Sign In"));
                Assert.Equal("\"1\"", Api("Global/GetSoftControl?CTL=WEB_APPVERSION"));
            }
            finally
            {
                // Puts the server's version back to 1 for later tests, even after a failed assert.
                Api("Global/UpdateAppVersion?appversion=1&CTL=WEB_APPVERSION");
            }
        }

        [Fact]
        public void Without_network_sign_in_and_a_page_appearing_say_so()
        {
            SignIn();
            Send("back");
            Send("network off");
            Assert.Contains("Check Internet connection", Send("tap Sign In"));
            Send("answer OK");
            Send("network on");
            // Signs in again so the network can go off on the search page before Upload opens.
            Send("tap Sign In");
            Send("network off");
            var upload = Send("tap Upload");
            Assert.Contains("== UploadImage", upload);
            // The upload page opens, and its appearing reports the missing connection.
            Assert.Contains("Check Internet connection", upload);
        }

        [Fact]
        public void The_eye_shows_the_password_and_hides_it_again()
        {
            Start();
            // Typed text shows masked with the showpass icon; each tap on the field toggles plain
            // text and the hidepass icon.
            Assert.Contains("txtPwd: ******** {icon showpass", Send("type txtPwd admin123"));
            Assert.Contains("txtPwd: admin123 {icon hidepass", Send("tap txtPwd"));
            Assert.Contains("txtPwd: ******** {icon showpass", Send("tap txtPwd"));
        }

        [Fact]
        public void Master_data_loads_when_login_appears_and_fills_the_search_pickers()
        {
            Start();
            // Starting the app alone fills App.dATA with the server's four items, and they appear
            // sorted in the item picker after sign-in.
            Assert.Equal(4, App.dATA.ITEMMASTs.Count);
            Assert.Contains("ItemNamePicker: Item (A.S COLLECTION RT | ANKLET | CHAIN | RING)", TapSignIn());
        }

        [Fact]
        public void Zoom_turns_the_phone_to_landscape_and_leaving_it_back_to_portrait()
        {
            SearchLive();
            Send("item 1");
            // Zoom turns the phone to landscape, and going back leaves details in portrait.
            Assert.Contains("== ZoomImage (Landscape)", Send("tap ML7I19T1001.png"));
            Assert.Contains("== ProductDetails (Portrait)", Send("back"));
        }

        [Fact]
        public void MyPicker_with_an_image_gets_a_gray_outline_and_the_icon_at_its_right()
        {
            Assert.Contains("txtUserName: Select USERID* (ADMIN | STAFF) {outline Gray Stroke, icon drop3_3 30x30 Right}", Start());
            // The picker with an image gets a two-layer background whose first layer paints a
            // stroke; CostCenterPicker, without one, gets no background.
            var renderer = (IStandInRenderer)Phone.RendererOf(Phone.Get<MyPicker>("txtUserName"));
            var layers = (LayerDrawable)renderer.NativeControl.Background;
            Assert.Equal(2, layers.NumberOfLayers);
            Assert.Equal(Android.Graphics.Paint.Style.Stroke, ((ShapeDrawable)layers.GetDrawable(0)).Paint.GetStyle());

            SignIn();
            var plain = (IStandInRenderer)Phone.RendererOf(Phone.Get<MyPicker>("CostCenterPicker"));
            Assert.Null(plain.NativeControl.Background);
        }
    }
}
