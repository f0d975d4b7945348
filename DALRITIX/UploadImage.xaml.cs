/*
 * Lets a user attach a photo to an item, identified by an item id and tag number, and send it to a
 * web service. The two values come from the constructor, from manual entry, or from a scanned QR
 * code that CheckTagNo resolves through the server. The photo comes from the cropper in
 * Camera_Clicked, and its path is kept in ImageFileName. UploadFile_Clicked validates the inputs
 * and rechecks the pair, then FileUploadToDB posts the pair, fetches a lot number, copies the
 * photo under a name built from lot, item and tag, and hands the copy to upload(). upload() posts
 * the file as multipart form data and then records the file name against the item.
 */
using Plugin.Connectivity;
using DALRITIX.Model;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using System.Net;
using Plugin.SimpleAudioPlayer;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Stormlion.ImageCropper;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadImage : ContentPage
    {
        private byte[] imgData;
        /// <summary>
        /// Shape of each element in the JSON arrays returned by the CHECKQRTAGKEY and CHECKQR
        /// lookups; only the first element is read.
        /// </summary>
        public class CHECKQR
        {
            public string itemid { get; set; }
            public string tagno { get; set; }
        }
        public bool isPageLoaded { get; set; }
        /// <summary>
        /// Static, so the list from the latest SPVALUE call is shared by every instance of this
        /// page and replaced on each upload.
        /// </summary>
        public static List<NewsCategory> CATEGORIES = new List<NewsCategory>();
        /// <summary>
        /// Overwritten by each server lookup; the page reads only element 0 right after
        /// deserializing it.
        /// </summary>
        public List<CHECKQR> checkqr = new List<CHECKQR>();
        Methods Method = new Methods();
        /// <summary>
        /// Path of the cropped photo, set by the cropper's success callback; UploadFile_Clicked
        /// refuses to continue while it is empty.
        /// </summary>
        public String ImageFileName = "";
        /// <summary>
        /// Path of the renamed copy that upload() reads; set by FileUploadToDB just before upload()
        /// runs.
        /// </summary>
        public string filepath = "";
        /// <summary>
        /// File name only (no directory) of the renamed copy, sent to UPDATEIMAGE as the Filename
        /// parameter.
        /// </summary>
        public string UploadFileName = "";
        public string Tagnosearchtext = "";
        public string QRItemIds = "";
        public string QRTagNo = "";
        public string TAGKEY = "";
        public string QRCODERESULT = "";
        public string local = "";
        Methods G_Obj = new Methods();
        /// <summary>
        /// Reused as the JSON body of the SPVALUE post; ITEMID and TAGNO are overwritten before
        /// each send.
        /// </summary>
        SPREQUEST returnsp = new SPREQUEST();
        string ImageName = "";
        public string newfile = "";
        /// <summary>
        /// Holds "ML" followed by the server's lot value, or just "ML" when that value is null or
        /// empty.
        /// </summary>
        public string LOTNO = "";
        public UploadImage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the page for a known item: both fields are filled and locked, and scanning is
        /// hidden. A null Itemid gives an empty item field, so the upload check asks the user to
        /// enter it.
        /// </summary>
        public UploadImage(string TagNo, int? Itemid)
        {
            InitializeComponent();
            TagNolbl.Text = TagNo;
            ItemIdlbl.Text = Itemid.ToString();
            TagNolbl.IsReadOnly = true;
            ItemIdlbl.IsReadOnly = true;
            ScanBtn.IsVisible = false;
            orlbl.IsVisible = false;
        }
        /// <summary>
        /// Plays an embedded sound through the shared player from CrossSimpleAudioPlayer.Current,
        /// reloading the stream on each call.
        /// </summary>
        void Play()
        {
            Stream audioStream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("DALRITIX.Audio.successnotification.wav");
            var player = CrossSimpleAudioPlayer.Current;
            player.Load(audioStream);
            player.Play();
        }
        /// <summary>
        /// Shows the scanner only after camera permission is granted; Reset is called so the
        /// scanner can detect codes again.
        /// </summary>
        async void Scan_Clicked(object sender, EventArgs e)
        {
            bool granted = await GoogleVisionBarCodeScanner.Methods.AskForRequiredPermission();
            if (granted)
            {
                ScanGrid.IsVisible = true;
                ScanCamera.IsEnabled = true;
                GoogleVisionBarCodeScanner.Methods.Reset();
            }
            else
            {
                // The alert is not awaited, so the handler returns while it is still shown.
                DisplayAlert("Alert", "You have to provide Camera permission", "Ok");
            }
        }
        async void Camera_Clicked(object sender, EventArgs e)
        {
            // The loading popup covers only the setup of the cropper; the photo itself arrives
            // later through the Success callback.
            await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
            try
            {
                ImageCropper cropper = new ImageCropper
                {
                    PageTitle = App.RootName,
                    CropShape = ImageCropper.CropShapeType.Rectangle,
                    Success = (imageFile) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FileImage.Source = ImageSource.FromFile(imageFile);
                        });
                        ImageFileName = imageFile;
                        FileImage.Source = imageFile;
                        FileImage.IsVisible = true;
                    },
                    SelectSourceTitle = "",
                    TakePhotoTitle = "Take Photo",
                    PhotoLibraryTitle = "Choose Photo"
                };
                cropper.Show(this);
            }
            catch (Exception ex)
            {
                // This pop stands in for the one below, so the popup is popped once.
                await PopupNavigation.Instance.PopAsync(true);
                return;
            }
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Only the display value of the last barcode in the batch is kept. With two codes
        /// detected, the second one wins. An empty batch passes "" to CheckTagNo.
        /// </summary>
        private async void CameraView_OnDetected(object sender, GoogleVisionBarCodeScanner.OnDetectedEventArg e)
        {
            var results = e.BarcodeResults;
            string GetQRcode = "";
            for (int x = 0; x < results.Count; x++)
            {
                 GetQRcode = (results[x].DisplayValue);
            }
            // Page state, the views and the network check run on the main thread, because the
            // detection event may arrive on another thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                QRCODERESULT = GetQRcode.ToString();
                // CheckTagNo is async void, so this call does not wait for it. Any failure inside
                // it, including an empty result list, is reported as a mismatch.
                CheckTagNo();
                ScanGrid.IsVisible = false;
                ScanCamera.IsEnabled = false;
            });
        }
        /// <summary>
        /// Resolves the scanned text to an item id and tag number through the server and fills both
        /// fields with the first match. A match plays the sound. A non-success status leaves the
        /// fields as they were and shows nothing.
        /// </summary>
        private async void CheckTagNo()
        {
            try
            {
                string result = "";
                // The scanned text is escaped as one query value.
                G_Obj.response = await G_Obj.client.GetAsync(Method.URL + "USERMASTER/CHECKQRTAGKEY?QRTAGKEY=" + Uri.EscapeDataString(QRCODERESULT));
                if (G_Obj.response.IsSuccessStatusCode)
                {
                     // The response has already been received here, so reading its body with
                     // .Result completes without waiting on the network.
                     result = G_Obj.response.Content.ReadAsStringAsync().Result;
                    checkqr = JsonConvert.DeserializeObject<List<CHECKQR>>(result);

                    // A null itemid or tagno makes ToString throw, and the catch below reports it
                    // as a mismatch.
                    ItemIdlbl.Text = checkqr[0].itemid.ToString();
                    TagNolbl.Text = checkqr[0].tagno.ToString();
                    if (ItemIdlbl.Text == "")
                    {
                        await DisplayAlert(App.RootName, "ItemId or TagNo Not Match", "Ok");
                    }
                    else
                    {
                        Play();
                    }

                }
            } catch (Exception ex)
            {
                await DisplayAlert(App.RootName, "ItemId or TagNo Not Match", "Ok");
            }
        }
        /// <summary>
        /// Validates the fields and the photo, then asks the server to confirm the item/tag pair.
        /// Fields are replaced with the server's values before FileUploadToDB runs. Each early exit
        /// pops the loading popup pushed here, and FileUploadToDB pushes its own.
        /// </summary>
        private async void UploadFile_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                if (string.IsNullOrEmpty(ItemIdlbl.Text )|| string.IsNullOrEmpty(TagNolbl.Text))
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    DisplayAlert(App.RootName, "Please Scan/Enter ItemId & TagNo", "Ok");
                    return;
                }

                if (string.IsNullOrEmpty(ImageFileName))
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    DisplayAlert(App.RootName, "Please Choose Image", "Ok");
                    return;
                }
                // Both checks are needed: a failed naming step or upload hides the preview but
                // leaves ImageFileName set, so the user must choose the photo again.
                if (FileImage.IsVisible == false)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    DisplayAlert(App.RootName, "Please Choose Image", "Ok");
                    return;
                }
                if (!string.IsNullOrEmpty(ItemIdlbl.Text) & !string.IsNullOrEmpty(TagNolbl.Text))
                {
                    string result = "";
                    // Convert.ToInt32 throws on a non-numeric item id, and the catch below shows
                    // that as a mismatch. A non-success status skips the pair check and still
                    // continues to the upload.
                    G_Obj.response = await G_Obj.client.GetAsync(Method.URL + "USERMASTER/CHECKQR?QRITEMID=" + Convert.ToInt32(ItemIdlbl.Text) + "&QRTAGNO=" + Uri.EscapeDataString(TagNolbl.Text));
                    if (G_Obj.response.IsSuccessStatusCode)
                    {
                        result = G_Obj.response.Content.ReadAsStringAsync().Result;
                        checkqr = JsonConvert.DeserializeObject<List<CHECKQR>>(result);

                        // An empty result list makes checkqr[0] throw, and that is handled the
                        // same way as a mismatch.
                        ItemIdlbl.Text = checkqr[0].itemid.ToString();
                        TagNolbl.Text = checkqr[0].tagno.ToString();
                        if (ItemIdlbl.Text == "")
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await DisplayAlert(App.RootName, "ItemId or TagNo Not Match", "Ok");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await PopupNavigation.Instance.PopAsync(true);
                await DisplayAlert(App.RootName, "ItemId or TagNo Not Match", "Ok");
                return;
            }
            await PopupNavigation.Instance.PopAsync(true);
            FileUploadToDB();
        }
        /// <summary>
        /// Sends the renamed copy, then records it against the item. Runs as async void from
        /// FileUploadToDB and pops the loading popup pushed there.
        /// </summary>
        private async void upload()
        {
            try
            {
                using var content = new MultipartFormDataContent();
                // The file is read before the first await, so the read finishes before the caller
                // continues past the call to upload().
                var fileContent = new ByteArrayContent(System.IO.File.ReadAllBytes(filepath));
                string fileName = Path.GetFileName(filepath);
                // The server receives the file under the form field "file", with the renamed file
                // name.
                content.Add(fileContent, "file", fileName);

                using var httpClient = new System.Net.Http.HttpClient();
                string myUri = Method.URL + "api/Files/Upload/";   // pass your host url in Method.URL 
                var uploadStatus = await httpClient.PostAsync(myUri, content);
                uploadStatus.EnsureSuccessStatusCode();
                // The upload response body is shown as is in RemotePathLabel.
                RemotePathLabel.Text = await uploadStatus.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                 await PopupNavigation.Instance.PopAsync(true);
                 await DisplayAlert(App.RootName, "Something Went Wrong" + Environment.NewLine + " Please Try Again Later", "OK");
                 FileImage.IsVisible = false;
                return;
            }
            // An example: item 17, tag "A5" and file "ML42I17TA5.jpg" post to
            // "USERMASTER/UPDATEIMAGE?ITEMID=17&TAGNO=A5&Filename=ML42I17TA5.jpg" with an empty
            // JSON body.
            int itemId = Convert.ToInt32(ItemIdlbl.Text);
            string updateUrl = "USERMASTER/UPDATEIMAGE";
            updateUrl = updateUrl + "?ITEMID=" + itemId.ToString();
            updateUrl = updateUrl + "&TAGNO=" + Uri.EscapeDataString(TagNolbl.Text);
            updateUrl = updateUrl + "&Filename=" + Uri.EscapeDataString(UploadFileName);
            try
            {
                // This runs only if the multipart post succeeded; a non-success upload status
                // throws above.
                G_Obj.response = await G_Obj.client.PostAsync(Method.URL + updateUrl, new StringContent("", Encoding.UTF8, "application/json"));
                if (G_Obj.response.IsSuccessStatusCode)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                   Play();
                    // The success popup is pushed without awaiting, after the loading popup has
                    // been popped.
                    PopupNavigation.Instance.PushAsync(new UploadSuccessPopup(), true);
                }
                else
                {
                    // A non-success status only closes the loading popup; no message is shown and
                    // the preview stays visible.
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await PopupNavigation.Instance.PopAsync(true);
                await DisplayAlert(App.RootName, "Something Went Wrong" + Environment.NewLine + " Please Try Again Later", "OK");
                FileImage.IsVisible = false;
            }
        }
        /// <summary>
        /// Runs after UploadFile_Clicked has popped its popup. It posts the pair to SPVALUE,
        /// fetches the lot number, copies the photo under the new name and calls upload().
        /// </summary>
        private async void FileUploadToDB()
        {
            if (FileImage.IsVisible == false)
            {
                // Reached only if the preview was hidden; the alert is not awaited.
                DisplayAlert(App.RootName, "Please Choose Image", "Ok");
                return;
            }
            try
            {
                // This loading popup stays open across upload(), and upload() pops it on every
                // path. If SPVALUE returns a non-success status, the else below pops it.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                returnsp.ITEMID = ItemIdlbl.Text;
                returnsp.TAGNO = TagNolbl.Text;
                var dbModel = JsonConvert.SerializeObject(returnsp);
                G_Obj.response = await G_Obj.client.PostAsync(Method.URL + "GLOBAL/SPVALUE", new StringContent(dbModel, Encoding.UTF8, "application/json"));
                if (G_Obj.response.IsSuccessStatusCode)
                {
                    CATEGORIES = new List<NewsCategory>();
                    // The response has already arrived, so .Result only reads its body.
                    CATEGORIES = JsonConvert.DeserializeObject<List<NewsCategory>>(G_Obj.response.Content.ReadAsStringAsync().Result);

                    try
                    {
                        try
                        {
                            G_Obj.response = await G_Obj.client.GetAsync(G_Obj.URL + "USERMASTER/GETLOTNO?TAGNO=" + Uri.EscapeDataString(TagNolbl.Text));
                            // A non-success status throws here, so the catch below stops the
                            // upload before a file name is built.
                            G_Obj.response.EnsureSuccessStatusCode();
                            if (G_Obj.response.IsSuccessStatusCode)
                            {
                                // The body is a JSON string. For example, "42" gives "ML42", and
                                // null or "" gives "ML".
                                var LOTNO2 = JsonConvert.DeserializeObject<string>(G_Obj.response.Content.ReadAsStringAsync().Result);

                                if (string.IsNullOrEmpty(LOTNO2))
                                {
                                    LOTNO = "ML";
                                }
                                else
                                {
                                    LOTNO = "ML" + LOTNO2;
                                }
                            }

                        }
                        catch (Exception EE)
                        {
                            // Without the lot number the file can't be named, so the upload stops.
                            await PopupNavigation.Instance.PopAsync(true);
                            await DisplayAlert(App.RootName, "Something Went Wrong", "ok");
                            return;
                        }
                        try
                        {
                            int itemId = Convert.ToInt32(ItemIdlbl.Text);
                            local = ImageFileName;
                            string Ext = System.IO.Path.GetExtension(ImageFileName);
                            // An example of the name: with lot "ML42", item 17 and tag "A5", a
                            // ".jpg" photo becomes "ML42I17TA5.jpg".
                            string newname1 = LOTNO + "I" + itemId.ToString() + "T" + TagNolbl.Text + Ext;
                            // The copy goes into the photo's own directory, so only the file name
                            // changes.
                            string path = System.IO.Path.GetDirectoryName(ImageFileName);
                            string saveImgPath = path + "/" + newname1;


                            // File.Copy without overwrite throws when the target exists, so an
                            // earlier copy with the same name is deleted first.
                            if (System.IO.File.Exists(saveImgPath))
                            {
                                System.IO.File.Delete(saveImgPath);
                            }
                            System.IO.File.Copy(local, saveImgPath);
                            FileImage.Source = saveImgPath;
                            filepath = saveImgPath;

                            UploadFileName = Path.GetFileName(saveImgPath);
                            // upload() is not awaited. Its synchronous part has already read the
                            // file, so the delete below removes only the local copy.
                            upload();
                            if (System.IO.File.Exists(saveImgPath))
                            {
                                System.IO.File.Delete(saveImgPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await DisplayAlert(App.RootName, "Same Image Already Exist!", "Ok");
                            FileImage.Source = "";
                            FileImage.IsVisible = false;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await DisplayAlert(App.RootName, "Same Image Already Exist!", "Ok");
                        FileImage.Source = "";
                        FileImage.IsVisible = false;
                        return;
                    }
                }
                else
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    await DisplayAlert(App.RootName, "Something Went Wrong" + Environment.NewLine + " Please Try Again Later", "OK");
                }
            }
            catch (Exception ex)
            {
                FileImage.Source = "";
                FileImage.IsVisible = false;
                await PopupNavigation.Instance.PopAsync(true);
                return;
            }
        }
        /// <summary>
        /// Downloads the whole resource at url synchronously and returns its bytes, blocking the
        /// caller until it completes.
        /// </summary>
        public byte[] GetBytes(string url)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadData(url);
            }
        }
        /// <summary>
        /// Warns once each time the page appears without a connection; the page stays usable.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");

            }
        }
        private void TagKey_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Focusing the item field hides and disables the scanner, so typed input is not replaced
        /// by a late scan.
        /// </summary>
        private void ItemIdlbl_Focused(object sender, FocusEventArgs e)
        {
            ScanGrid.IsVisible = false;
            ScanCamera.IsEnabled = false;
        }
        /// <summary>
        /// Does the same lot lookup as FileUploadToDB, but a non-success status leaves LOTNO
        /// unchanged instead of stopping. Errors only raise an alert.
        /// </summary>
        private async Task GetLotNo()
        {
            try
            {
                G_Obj.response = await G_Obj.client.GetAsync(G_Obj.URL + "USERMASTER/GETLOTNO?TAGNO=" + Uri.EscapeDataString(TagNolbl.Text));
                if (G_Obj.response.IsSuccessStatusCode)
                {
                    var LOTNO2 = JsonConvert.DeserializeObject<string>(G_Obj.response.Content.ReadAsStringAsync().Result);

                   if(string.IsNullOrEmpty(LOTNO2))
                    {
                        LOTNO = "ML";
                    }
                    else
                    {
                        LOTNO =  "ML" +  LOTNO2;
                    }
                }
            }
            catch (Exception EE)
            {
                await DisplayAlert(App.RootName, "Something Went Wrong", "ok");
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The same message is sent when the page appears and when it disappears; what it
            // changes depends on its subscribers.
            MessagingCenter.Send(this, "preventLandScape");
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
    }
}
