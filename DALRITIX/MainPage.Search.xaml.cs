/*
 * Turns the filter panel's choices into a search request, posts it as JSON to the server, and
 * opens a result page with the returned list. Before that page opens, each result gets a full
 * image URL and a VISIBLE flag from a HEAD request. It also manages selecting gallery images and
 * sharing them as downloaded files. The sub-item and designer lists filter the lookup data in
 * App.dATA, and the chosen sub-item limits which designers are offered. The handlers share the
 * selection fields (ITEMMASTsel, SUBITEMMASTsel, NEWDESIGNERsel, DESIGNERsel), the null-check
 * flags, getimg, SelectMode and GalleryItem.ShareLinks.
 */
using Newtonsoft.Json;
using DALRITIX.Model;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALRITIX
{
    public partial class MainPage : ContentPage
    {

        #region MainFunction
        /// <summary>
        /// Checks run in order: connectivity first, then that a Live or Sold radio is checked, both
        /// before the loading popup is shown, so those two early returns leave nothing to pop.
        /// </summary>
        private async void Apply_Clicked(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");
                return;
            }
            try
            {
                if (Liveradio.IsChecked == false && soldradio.IsChecked == false)
                {
                    await DisplayAlert(App.RootName, "Select Either Live or Sold", "OK");
                    return;
                }
             
                // The loading popup is popped on the no-records and error paths. On success the
                // result page is pushed above it.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(),true);

                SPREQUEST sprequest = new SPREQUEST();

                sprequest.ITEMGROUP = null;
                // When CostNullCheck is "Y" the cost filter is sent as null whatever is selected.
                // Otherwise it is the selected cost centre's id, or null when none is selected.
                // Metal and item below follow the same pattern.
                if(CostNullCheck == "Y")
                {
                    sprequest.COST= null;
                }
                else
                {
                    sprequest.COST = COSTCENTREsel == null ? null : COSTCENTREsel.COSTID;
                }
                if(MetalNullCheck == "Y")
                {
                    sprequest.METALID = null;
                }
                else
                {
                    sprequest.METALID = METALMASTsel == null ? null : METALMASTsel.METALID;
                }
                if(ItemNullCheck == "Y")
                {
                    sprequest.ITEMID = null;
                }
                else
                {
                    // An ITEMID of 0 is sent as null and any other id as text, so 12 becomes "12".
                    // ITEMMASTsel is read without a null check, and an exception here reaches the
                    // outer catch, which pops the popup and shows the generic alert.
                    sprequest.ITEMID = ITEMMASTsel.ITEMID == 0 ? null : ITEMMASTsel.ITEMID.ToString();
                }
                // The sub-item filter is chosen by the label text, not by a flag. "ALL" sends
                // null.
                if(SUBITEMText.Text == "ALL")
                {
                    sprequest.SUBITEMID = null;
                }
                else
                {
                    sprequest.SUBITEMID = SUBITEMMASTsel.SUBITEMID == 0 ? null : SUBITEMMASTsel.SUBITEMID.ToString();
                }
                sprequest.TAGNO = tagentrylbl.Text;
                if(DESIGNERText.Text == "ALL")
                {
                    sprequest.DESIGNER = "";
                }
                else
                {
                    // NEWDESIGNERsel wins when its name is non-empty, else DESIGNERsel is used. If
                    // NEWDESIGNERsel is null, reading its name throws, the empty catch swallows
                    // it, and DESIGNER is left unassigned by this block.
                    try
                    {
                        if (!string.IsNullOrEmpty(NEWDESIGNERsel.DESIGNERNAME))
                        {
                            sprequest.DESIGNER = NEWDESIGNERsel == null ? "" : NEWDESIGNERsel.DESIGNERID.ToString();
                        }
                        else
                        {
                            sprequest.DESIGNER = DESIGNERsel == null ? "" : DESIGNERsel.DESIGNERID.ToString();
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                sprequest.FROMNETWT = Netwtfromlbl.Text;
                sprequest.TONETWT = Netwttolbl.Text;
                // Any status text containing "ALL" is sent as an empty string, and other text is
                // sent unchanged.
                sprequest.STATUS = Statuslbl.Text.Contains("ALL") ?"": Statuslbl.Text;
                sprequest.APPVERSION = "APP";
                
                // Dates are sent only when both date pickers are visible. Reset hides them, so
                // after a reset no date range is sent.
                if(Salesfromlbl.IsVisible == true && Salestolbl.IsVisible == true)
                {
                    // The format is day first, then month, each as two digits, with a four-digit
                    // year, slash-separated whatever the phone's culture.
                    sprequest.FROMDATE = Salesfromlbl.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    sprequest.TODATE = Salestolbl.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
                else
                {
                    sprequest.FROMDATE = null;
                    sprequest.TODATE = null;
                }
                string json = JsonConvert.SerializeObject(sprequest);

                // The response is kept in the shared G_Obj.response, and the body is read from
                // there below.
                G_Obj.response = await G_Obj.client.PostAsync((G_Obj.URL + "GLOBAL/SPVALUE"), new StringContent(json, Encoding.UTF8, "application/json"));
                if (G_Obj.response.IsSuccessStatusCode)
                {
                    App.CATEGORIES = new List<NewsCategory>();

                    // .Result blocks the calling thread until the body has been read, then the
                    // JSON array replaces App.CATEGORIES.
                    App.CATEGORIES = JsonConvert.DeserializeObject<List<NewsCategory>>(G_Obj.response.Content.ReadAsStringAsync().Result);
                    // The form is reset before any result is shown, whether or not records came
                    // back, so the panel shows its defaults on return.
                    Reset();

                    if (App.CATEGORIES.Count == 0)
                    {
                        // If popping or the alert throws, the empty catch lets execution continue
                        // to the image checks and opens the result page with the empty list.
                        try
                        {
                            Reset();
                            await PopupNavigation.Instance.PopAsync(true);
                            await DisplayAlert("Alert", "No Records Found", "OK");

                            return;
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    // Any non-success status is reported the same way as an empty result.
                    await PopupNavigation.Instance.PopAsync(true);
                    await DisplayAlert("Alert", "No Records Found", "OK");
                    return;
                }
                try
                {
                    // ToList iterates a snapshot of the list, but the items are the same objects,
                    // so the edits below change App.CATEGORIES itself.
                    foreach (var pictures in App.CATEGORIES.ToList())
                    {
                        // PCTFILE is rewritten in place from the stored name to a full URL, so
                        // "a1.jpg" becomes Server + "/catalog/uploads/a1.jpg".
                        pictures.PCTFILE = Methods.Server + "/catalog/uploads/" + pictures.PCTFILE;
                        var uriToCheck = pictures.PCTFILE;  // Check its availability

                        HttpWebResponse response = null;
                        // HEAD asks only for headers, so no image body is downloaded. The requests
                        // run one at a time, one per item in list order, before the result page
                        // opens.
                        var request = (HttpWebRequest)WebRequest.Create(uriToCheck);
                        request.Method = "HEAD";

                        // Only a WebException is caught per item. Any other exception, such as a
                        // bad URI, stops the loop at the outer empty catch, leaves later items'
                        // VISIBLE unchanged, and the result page still opens.
                        try
                        {
                            response = (HttpWebResponse)await request.GetResponseAsync();
                            // A successful HEAD sets VISIBLE to false.
                            pictures.VISIBLE = false;
                        }
                        catch (WebException ex)
                        {
                            // A WebException is thrown if the response is not successful
                            ex.Response?.Close();
                            // An error response sets VISIBLE to true.
                            pictures.VISIBLE = true;
                        }
                        finally
                        {
                            // Don't forget to close your response.
                            if (response != null)
                            {
                                response.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                // The result page receives the same list object that App.CATEGORIES holds.
                await Navigation.PushAsync(new ShowResult(App.CATEGORIES));
            }
            catch (Exception ex)
            {
                // Any failure not caught above pops the loading popup and shows one generic alert.
                await PopupNavigation.Instance.PopAsync(true);
                await DisplayAlert(App.RootName, "Something Went Wrong" + System.Environment.NewLine + "Please Try Again Later", "OK");
			}
        }
		#endregion
        #region Tap
        private void filter_Clicked(object sender, EventArgs e)
        {
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // A height request of 0 means the panel is collapsed (its padding keeps its height above
            // 0), so this toggles between open and closed.
            // The target is the display height divided by 0.001, which is the same as multiplying
            // it by 1000. For example, 1920 becomes 1,920,000. The panel keeps growing until
            // layout limits it. The animation steps every 32 ms over 500 ms.
            if (MyDraggableView.HeightRequest == 0)
            {
                MyDraggableView.Animate("anim", (input) =>
                {
                    MyDraggableView.HeightRequest = input;
                }, 0, (displayInfo.Height / 0.001), 32, 500, Easing.CubicOut);
            }
            else
            {
                MyDraggableView.Animate("anim", (input) =>
                {
                    MyDraggableView.HeightRequest = input;
                }, (displayInfo.Height / 0.001), (0), 32, 500, Easing.SinOut);
            }
        }

        /// <summary>
        /// Clears the form and then collapses the panel. The animation always starts from the
        /// expanded height, even if the panel is already closed.
        /// </summary>
        private void closestk_Tapped(object sender, EventArgs e)
        {
            Reset();
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            MyDraggableView.Animate("anim", (input) =>
            {
                MyDraggableView.HeightRequest = input;
            }, (displayInfo.Height / 0.001), (0), 32, 500, Easing.SinOut);
        }

        private void tdpDoB_DateSelected(object sender, DateChangedEventArgs e)
        {

        }

        private void toDoB_DateSelected(object sender, DateChangedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the image upload page on top of this one.
        /// </summary>
        private async void upload_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new UploadImage());
        }

        /// <summary>
        /// Hands the link to the platform share sheet as text with a fixed title.
        /// </summary>
        public async Task ShareUri(string uri)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = "Share Web Link"
            });
        }

        private async void Share_Clicked(object sender, EventArgs e)
        {
            // With nothing selected, the share links are still cleared, so a later share starts
            // empty.
            if (getimg.Count == 0)
            {
                await DisplayAlert(App.RootName, "No Image Selected", "Ok");
                GalleryItem.ShareLinks.Clear();

                return;
            }
            // OnShare is not awaited. Its loop works on a copy of getimg, so clearing the list
            // below does not change the files being shared.
            OnShare();
            GalleryItem.ShareLinks.Clear();
            // An empty SelectMode leaves selection mode. Select_Clicked sets it to "1".
            SelectMode = "";
            // Each selected item's Img is set to empty before the list is emptied, matching
            // Clear_Clicked.
            foreach (GalleryItem c in getimg)
            {
                c.Img = "";
            }
            getimg.Clear();
        }
        #endregion

        private void Select_Clicked(object sender, EventArgs e)
        {
            SelectMode = "1";
        }

        /// <summary>
        /// Leaves selection mode and drops all selections and share links without sharing, the same
        /// reset that Share_Clicked does after starting a share.
        /// </summary>
        private void Clear_Clicked(object sender, EventArgs e)
        {
            SelectMode = "";
            GalleryItem.ShareLinks.Clear();
            foreach (var item in getimg)
            {
                item.Img = "";
            }
            getimg.Clear();
        }

        #region Image_share
        /// <summary>
        /// A synchronous download that blocks its thread until the whole body arrives, which is why
        /// OnShare runs it through Task.Run. Download errors surface to the caller.
        /// </summary>
        public byte[] GetBytes(string url)
        {
            using (var webClient = new WebClient())
            {
                return webClient.DownloadData(url);
            }

        }
        /// <summary>
        /// async void, so its exceptions cannot reach Share_Clicked. They are handled only by the
        /// catch below.
        /// </summary>
        private async void OnShare()
        {
            var files = new List<ShareFile>();
            try
            {
                foreach (var s in getimg.ToList())
                {
                    if (s != null)
                    {
                        // The cache name comes from item id and tag number, so ITEMID 5 and TAGNO
                        // "A12" give "I5TA12.jpg".
                        string fileName = "I" + s.ITEMID.ToString() + "T" + s.TAGNO + ".jpg";
                        var uri = new Uri(s.PCTFILE);
                        // For a file URI the existing file name is kept instead.
                        if (uri.IsFile)
                        {
                            fileName = Path.GetFileName(uri.LocalPath);
                        }

                        string localName = Path.Combine(FileSystem.CacheDirectory, fileName);
                        if (File.Exists(localName))
                        {
                            File.Delete(localName);
                        }
                        // The download runs off the UI thread. If any item fails to download or
                        // its PCTFILE is not a valid URI, the whole share is abandoned and one
                        // alert is shown.
                        File.WriteAllBytes(localName, await Task.Run(() => GetBytes(s.PCTFILE)));
                        files.Add(new ShareFile(localName));
                    }
                }
                // All files are shared in one request, only after every download has succeeded.
                await Share.RequestAsync(new ShareMultipleFilesRequest
                {
                    Title = "Sharing image",
                    Files = files
                });
            }
            catch (Exception e)
            {
                await DisplayAlert(App.RootName, "Selected TagNo Not have an Image!", "Ok");

                return;
            }
        }
        /// <summary>
        /// Reset
        /// </summary>
        private void Reset()
        {
            lblloading.IsVisible = true;
            lblloading.IsRunning = true;
            Netwtfromlbl.Text = null;
            Netwttolbl.Text = null;
            tagentrylbl.Text = null;
            Salesfromlbl.IsVisible = false;
            Salestolbl.IsVisible = false;
            Fromdateclear.IsVisible = true;
            Todateclear.IsVisible = true;
            CostCenterPicker.SelectedItem = null;
            MetalNamePicker.SelectedIndex = -1;
            ItemNamePicker.SelectedIndex  = -1;
            ITEMText.Text = "ALL";
            SUBITEMText.Text = "ALL";
            DESIGNERText.Text = "ALL";
            Liveradio.IsChecked = true;
            soldradio.IsChecked = false;
            SUBITEMListViews.SelectedItem = null;
            DESIGNERListViews.SelectedItem = null;
            lblloading.IsVisible = false;
            lblloading.IsRunning = false;
        }

        private void clrstk_Tapped(object sender, EventArgs e)
        {
            Reset();
        }
        #endregion  
        #region ItemandSubitem
        /// <summary>
        /// The same "preventLandScape" message is sent on appearing and on disappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send<MainPage>(this, "preventLandScape");
        }
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send<MainPage>(this, "preventLandScape");
        }
        /// <summary>
        /// Opens sub-item search and closes designer search. With item "ALL" every sub-item is
        /// listed by name, otherwise only those whose ITEMID matches ITEMMASTsel.
        /// </summary>
        private void SUBITEM_Tapped(object sender, EventArgs e)
        {
            SUBITEMResultvisible.IsVisible = false;
            SUBITEMserachvisi.IsVisible = true;
            DESIGNERResultvisible.IsVisible = true;
            DESIGNERserachvisi.IsVisible = false;
            if (ITEMText.Text== "ALL")
            {
                SUBITEMListViews.ItemsSource = App.dATA.SUBITEMMASTs.OrderBy(s => s.SUBITEMNAME);

            }
            else
            {
                SUBITEMListViews.ItemsSource = App.dATA.SUBITEMMASTs.Where(s => s.ITEMID == ITEMMASTsel.ITEMID).ToList().OrderBy(s => s.SUBITEMNAME);
            }

        }

        /// <summary>
        /// Cancelling restores "ALL", so the next search sends no sub-item filter.
        /// </summary>
        private void SUBITEMCancelBtn_Clicked(object sender, EventArgs e)
        {
            SUBITEMResultvisible.IsVisible = true;
            SUBITEMserachvisi.IsVisible = false;
            SUBITEMText.Text = "ALL";
            SUBITEMsearch.Text = "";
        }

        /// <summary>
        /// Matches by prefix without regard to case by upper-casing both sides, so typing "ri"
        /// lists "RING". Distinct uses the element type's default equality.
        /// </summary>
        private void SUBITEMsearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ITEMText.Text == "ALL")
            {
                SUBITEMListViews.ItemsSource = App.dATA.SUBITEMMASTs.Where(S => S.SUBITEMNAME.ToUpper().StartsWith(e.NewTextValue.ToUpper())).OrderBy(s => s.SUBITEMNAME).Distinct().ToList();
            }
            else
            {
                SUBITEMListViews.ItemsSource = App.dATA.SUBITEMMASTs.Where(s => s.ITEMID == ITEMMASTsel.ITEMID && s.SUBITEMNAME.ToUpper().StartsWith(e.NewTextValue.ToUpper())).OrderBy(s => s.SUBITEMNAME).Distinct().ToList();
            }
        }

        private void SUBITEMListViews_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                SUBITEMsearch.Text = "";
                // The chosen row sets the label, then SUBITEMMASTsel is looked up again by that
                // name and ITEMMASTsel's ITEMID. If nothing is selected or ITEMMASTsel is null,
                // the exception is swallowed.
                SUBITEMMASTsel = SUBITEMListViews.SelectedItem as SUBITEMMAST;
                SUBITEMText.Text = SUBITEMMASTsel.SUBITEMNAME;
                SUBITEMMASTsel = App.dATA.SUBITEMMASTs.Where(S => S.SUBITEMNAME == SUBITEMText.Text).Where(s => s.ITEMID == ITEMMASTsel.ITEMID).FirstOrDefault();
                if (SUBITEMListViews.SelectedItem == null)
                {
                    SUBITEMText.Text = "ALL";

                }

            }
            catch (Exception ex)
            {

            }
            try
            {
                // SUBITEMMASTsel is set again from the list's selected item, replacing the
                // name-based lookup above. The designer list is then narrowed to that sub-item's
                // ITEMID.
                SUBITEMMASTsel = SUBITEMListViews.SelectedItem as SUBITEMMAST;
                DESIGNERListViews.ItemsSource = App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID).Distinct().ToList();

            }
            catch (Exception ex)
            {

            }
            // The search area closes even when the selection steps above failed.
            SUBITEMResultvisible.IsVisible = true;
            SUBITEMserachvisi.IsVisible = false;
        }

        /// <summary>
        /// Opens designer search and closes sub-item search. With sub-item "ALL" the NEWSDESIGNERs
        /// list is used, otherwise DESIGNERs for SUBITEMMASTsel's ITEMID. A null SUBITEMMASTsel
        /// throws and is swallowed, leaving the list unchanged.
        /// </summary>
        private void DESIGNER_Tapped(object sender, EventArgs e)
        {
            try
            {
                DESIGNERResultvisible.IsVisible = false;
                DESIGNERserachvisi.IsVisible = true;
                SUBITEMResultvisible.IsVisible = true;
                SUBITEMserachvisi.IsVisible = false;
                if (SUBITEMText.Text == "ALL")
                {
                    DESIGNERListViews.ItemsSource = App.dATA.NEWSDESIGNERs.OrderBy(s => s.DESIGNERNAME).Distinct();
                }
                else
                {
                    DESIGNERListViews.ItemsSource = App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID).ToList().OrderBy(s => s.DESIGNERNAME);
                }

            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Cancelling restores "ALL", so the next search sends an empty designer.
        /// </summary>
        private void DESIGNERCancelBtn_Clicked(object sender, EventArgs e)
        {
            DESIGNERResultvisible.IsVisible = true;
            DESIGNERserachvisi.IsVisible = false;
            DESIGNERText.Text = "ALL";
            DESIGNERsearch.Text = "";
        }

        /// <summary>
        /// Uses the same source choice as DESIGNER_Tapped with a prefix match that ignores case.
        /// Errors, such as a null name or SUBITEMMASTsel, leave the list unchanged.
        /// </summary>
        private void DESIGNERsearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (SUBITEMText.Text == "ALL")
                {
                    DESIGNERListViews.ItemsSource = App.dATA.NEWSDESIGNERs.Where(X => X.DESIGNERNAME.ToUpper().StartsWith(e.NewTextValue.ToUpper())).OrderBy(s => s.DESIGNERNAME).Distinct().ToList();
                }
                else
                {
                    DESIGNERListViews.ItemsSource = App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID && s.DESIGNERNAME.ToUpper().StartsWith(e.NewTextValue.ToUpper())).OrderBy(s => s.DESIGNERNAME).Distinct().ToList();
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
