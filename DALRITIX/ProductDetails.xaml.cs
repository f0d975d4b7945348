/*
 * Shows one item's tag details on a Xamarin.Forms page, built from either a GalleryItem or a
 * NewsCategory. Both constructors fill the same labels and store the tag number, item id and
 * picture URL, then start a background load of stone rows from the web API into a static list.
 * Each time the page appears, a HEAD request on the picture URL decides whether the image or the
 * upload prompt is shown. The upload and share handlers read the Check field to choose which
 * source item's values to use.
 */
using DALRITIX.Model;
using Xamarin.Essentials;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DALRITIX;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetails : ContentPage
    {
        /// <summary>
        /// Static, so every ProductDetails page shares it. LoadStones replaces it only when the
        /// request succeeds, so after a failed load the list view binds whatever an earlier page
        /// loaded.
        /// </summary>
        public static List<STONEDET> STONELIST = new List<STONEDET>();
        public int? GetItemId;
        public int? GetNewsItemId;
        Methods G_obj = new Methods();
        /// <summary>
        /// Leaves Check empty, so the upload and share handlers use galleryItem, GetTagNo and
        /// GetItemId.
        /// </summary>
        public ProductDetails(GalleryItem item)
        {
            InitializeComponent();
            // Appearing and the image tap handler disable Content while they work, so the page
            // starts out enabled.
            this.Content.IsEnabled = true;
            galleryItem = item;
            imgfull.Source = item.PCTFILE;
            TagNolbl1.Text = item.TAGNO.ToString();
            TagNolbl.Text = item.TAGNO.ToString();
            ItemNamelbl1.Text = item.ITEM;
            ItemNamelbl.Text = item.ITEM;
            // A null SUBITEM is shown as a single space rather than an empty label.
            SubItemNamelbl1.Text = item.SUBITEM == null ? " " : item.SUBITEM;
            SubItemNamelbl.Text = item.SUBITEM == null ? " " : item.SUBITEM;
            Ratelbl.Text = item.RATE.ToString();
            Pcslbl.Text = item.PCS.ToString();
            StoneWtlbl.Text = item.STNWT.ToString();
            GrossWeightlbl.Text = item.GRSWT.ToString();
            Netweightlbl.Text = item.NETWT.ToString();
            Touchlbl.Text = item.TOUCH.ToString();
            Wastagelbl.Text = item.WASTAGE.ToString();
            McGrmlbl.Text = item.MCHARGE.ToString();
            // A null STONEAMT is shown as "0".
            stoneamtlbl.Text = item.STONEAMT == null ? "0" : item.STONEAMT.ToString();
            GrossAmountlbl.Text = item.GRSAMOUNT.ToString();
            GSTlbl.Text = item.TAX.ToString();
            NetAmountlbl.Text = item.SALEVALUE.ToString();
            Locationlbl.Text = item.COSTID;

                        Statuslbl.Text = item.STATUS;

            Designerlbl.Text = item.DESIGNERNAME;
            Designerlbl1.Text = item.DESIGNERNAME;
            // CheckPctFile is the URL that ContentPage_Appearing probes with a HEAD request.
            CheckPctFile = item.PCTFILE.ToString();
            GetTagNo = item.TAGNO.ToString();
            GetItemId = item.ITEMID;
            // LoadStones is async void and is not awaited, so the constructor returns before the
            // stones arrive and the list view fills in later.
            LoadStones(item.ITEMID, item.TAGNO);
            

            // Both literals equal zero, so this is a single zero test. A null STONEAMT compares
            // false, so in that case the stone section stays visible even though its label reads
            // "0".
            if (item.STONEAMT == 0.00M || item.STONEAMT == 0.0M)
            {
                Stonestk.IsVisible = false;
            }
        }
        /// <summary>
        /// Same label filling as the GalleryItem constructor, but it stores values in the GetNews
        /// fields and sets Check.
        /// </summary>
        public ProductDetails(NewsCategory item)
        {
            InitializeComponent();
            this.Content.IsEnabled = true;
            newsItem = item;
            imgfull.Source = item.PCTFILE;
            TagNolbl1.Text = item.TAGNO.ToString();
            TagNolbl.Text = item.TAGNO.ToString();
            ItemNamelbl1.Text = item.ITEM;
            ItemNamelbl.Text = item.ITEM;
            SubItemNamelbl1.Text = item.SUBITEM == null ? " " : item.SUBITEM;
            SubItemNamelbl.Text = item.SUBITEM == null ? " " : item.SUBITEM;
            Ratelbl.Text = item.RATE.ToString();
            Pcslbl.Text = item.PCS.ToString();
            StoneWtlbl.Text = item.STNWT.ToString();
            GrossWeightlbl.Text = item.GRSWT.ToString();
            Netweightlbl.Text = item.NETWT.ToString();
            Touchlbl.Text = item.TOUCH.ToString();
            Wastagelbl.Text = item.WASTAGE.ToString();
            McGrmlbl.Text = item.MCHARGE.ToString();
            stoneamtlbl.Text = item.STONEAMT == null ? "0" : item.STONEAMT.ToString();
            GrossAmountlbl.Text = item.GRSAMOUNT.ToString();
            GSTlbl.Text = item.TAX.ToString();
            NetAmountlbl.Text = item.SALEVALUE.ToString();
            Locationlbl.Text = item.COSTID;

            Statuslbl.Text = item.STATUS;

            Designerlbl.Text = item.DESIGNERNAME;
            Designerlbl1.Text = item.DESIGNERNAME;
            CheckPctFile = item.PCTFILE.ToString();
            GetNewsTagNo = item.TAGNO.ToString();
            GetNewsItemId = item.ITEMID;
            // Check "1" marks a page built from a NewsCategory. Upload and share branch on it to
            // pick between the newsItem and galleryItem fields. Only the field matching the
            // constructor used is ever set.
            Check = "1";
            LoadStones(item.ITEMID, item.TAGNO);


            if (item.STONEAMT == 0.00M || item.STONEAMT == 0.0M)
            {
                Stonestk.IsVisible = false;
            }
        }

        public string CheckPctFile = "";
        private NewsCategory newsItem;
        private GalleryItem galleryItem;
        public string GetTagNo = "";
        public string GetNewsTagNo = "";
        public string i = "";
        public string Check = "";
        /// <summary>
        /// The tappable area is visible only when the appearing check found no image. After a Yes
        /// it opens UploadImage with the tag number and item id of whichever item built the page.
        /// Any exception is ignored.
        /// </summary>
        private async void Clickimgstk_Tapped(object sender, EventArgs e)
        { 
            try
            {
                var answer = await DisplayAlert(App.RootName, "This TagNo Not have an Image! Do You want to Upload? ", "Yes", "No");
               

                if (answer)
                {
                    if (Check == "1") 
                    {
                        await Navigation.PushAsync(new UploadImage(GetNewsTagNo, GetNewsItemId));
                    }
                    else 
                    {
                        await Navigation.PushAsync(new UploadImage(GetTagNo, GetItemId));
                    }
                }
            }
            catch (Exception)
            {
                
            }
           
            
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Disabling the content while the zoom page is pushed blocks repeated taps. It is
            // enabled again once PushAsync completes.
            this.Content.IsEnabled = false;
            await Navigation.PushAsync(new ZoomImage(imgfull.Source)); 
            this.Content.IsEnabled = true;
        }
        /// <summary>
        /// This handler and hidestk_Tapped swap the two stacks, so only one of them shows at a
        /// time.
        /// </summary>
        private void hidestk1_Tapped(object sender, EventArgs e)
        {
            hidestk1.IsVisible = false;
            hidestk.IsVisible = true;
        }
        private void hidestk_Tapped(object sender, EventArgs e)
        {
            hidestk1.IsVisible = true;
            hidestk.IsVisible = false;
        }
        /// <summary>
        /// Each tap flips the visibility of the stone list.
        /// </summary>
        private void Stonestk_Tapped(object sender, EventArgs e)
        {
            if (StoneCollectionStk.IsVisible == false)
            {
                StoneCollectionStk.IsVisible = true;
            }
            else if (StoneCollectionStk.IsVisible == true)
            {
                StoneCollectionStk.IsVisible = false;
            }
        }
        /// <summary>
        /// Runs on every appearance, including the return from UploadImage, so a newly uploaded
        /// picture is found without rebuilding the page.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");
            }
            else
            {
                try
                {
                    string url = this.CheckPctFile;
                    HttpWebResponse response = null;
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    // HEAD fetches only the headers, enough to learn whether the picture exists
                    // without downloading it.
                    request.Method = "HEAD";

                    try
                    {
                        // A success response means the picture exists, so the image stack is shown
                        // and the upload prompt is hidden.
                        response = (HttpWebResponse)await request.GetResponseAsync();
                        this.Content.IsEnabled =  false;
                        Clickimgstk.IsVisible = false;
                        imgfullstk.IsVisible = true;
                        this.Content.IsEnabled = true;
                     
                    }
                    catch (WebException ex)
                    {
                        // A WebException comes from an error status such as 404 or a network
                        // failure. Its response is closed and the upload prompt is shown instead
                        // of the image.
                        ex.Response?.Close();
                        Clickimgstk.IsVisible = true;
                        imgfullstk.IsVisible = false;
                    }
                    finally
                    {
                        //Don't forget to close your response.
                        if (response != null)
                        {
                            response.Close();
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Enabling the content at the end keeps the page usable whatever path the check
                // took.
                this.Content.IsEnabled = true;
            }
        }
        /// <summary>
        /// The query is built by string concatenation, so a null ITEMID becomes an empty value. For
        /// example, ITEMID 12 and TAGNO "A5" give URL +
        /// "USERMASTER/GETSTONE?Itemid=12&amp;Tagno=A5".
        /// </summary>
        private async  void LoadStones(int? ITEMID, string TAGNO)
        {
            try
            {
                G_obj.response = await G_obj.client.GetAsync(G_obj.URL + "USERMASTER/GETSTONE?Itemid=" + ITEMID + "&Tagno=" + TAGNO);
                if (G_obj.response.IsSuccessStatusCode)
                {
                    // The body is read as a string and parsed as a JSON array of STONEDET, which
                    // then replaces the static STONELIST.
                    STONELIST = JsonConvert.DeserializeObject<List<STONEDET>>(G_obj.response.Content.ReadAsStringAsync().Result);
                    StoneListView.ItemsSource = STONELIST;
                }
            }
            catch (Exception)
            {
            }
            // Binding again here means a failed or unsuccessful request still shows the current
            // contents of STONELIST.
            StoneListView.ItemsSource = STONELIST;
        }

        private async void Share_Clicked(object sender, EventArgs e)
        {
            // A visible upload prompt means the HEAD check found no picture, so there is nothing
            // to share. This alert is not awaited.
            if (Clickimgstk.IsVisible == true) 
            {
                DisplayAlert(App.RootName, "This TagNo Not have an Image!", "Ok");
            }
            else
            {
                OnShare();
            }
        }
       /// <summary>
       /// The download is synchronous and returns the whole body in memory; OnShare runs it off the
       /// UI thread.
       /// </summary>
       public  byte[] GetBytes(string url)
        {
            // The WebClient is disposed when the using block ends, after the whole body has been
            // downloaded.
            using (var webClient = new WebClient())
            {
                return webClient.DownloadData(url);
            }
        }
        /// <summary>
        /// Writes the picture into the app cache and opens the platform share sheet with that one
        /// file. Any failure, such as an invalid URI, a failed download or a write error, ends in
        /// one generic alert.
        /// </summary>
        private async  void OnShare()
        {

            var files = new List<ShareFile>();
            try
            {
                if (Check == "1")
                {
                    // The file name is built from the item id and tag. For example, ITEMID 7 and
                    // TAGNO "B2" give "M1234I7TB2.jpg". If PCTFILE is a file URI, that file's own
                    // name is used instead.
                    string tagimage = "M1234I" + newsItem.ITEMID.ToString() + "T" + newsItem.TAGNO + ".jpg";
                    // new Uri throws on a relative or malformed string, which the catch below
                    // turns into the alert.
                    var uriImage = new Uri(newsItem.PCTFILE);
                    if (uriImage.IsFile)
                    {
                        tagimage = Path.GetFileName(uriImage.LocalPath);
                    }

                    var localImage = Path.Combine(FileSystem.CacheDirectory, tagimage);

                    // A cached file with the same name is deleted, so the share always sends a
                    // freshly downloaded copy.
                    if (File.Exists(localImage))
                    {
                        File.Delete(localImage);
                    }

                    // The download runs on a thread-pool thread so the synchronous GetBytes does
                    // not block the UI.
                    File.WriteAllBytes(localImage, await Task.Run(() => GetBytes(newsItem.PCTFILE)));
                    files.Add(new ShareFile(localImage));

                }
                else
                {
                    // Same steps as the NewsCategory branch, using galleryItem's values.
                    string tagimage = "M1234I" + galleryItem.ITEMID.ToString() + "T" + galleryItem.TAGNO + ".jpg";
                    var uriImage = new Uri(galleryItem.PCTFILE);
                    if (uriImage.IsFile)
                    {
                        tagimage = Path.GetFileName(uriImage.LocalPath);
                    }

                    var localImage = Path.Combine(FileSystem.CacheDirectory, tagimage);

                    if (File.Exists(localImage))
                    {
                        File.Delete(localImage);
                    }

                    File.WriteAllBytes(localImage, await Task.Run(() => GetBytes(galleryItem.PCTFILE)));
                    files.Add(new ShareFile(localImage));
                }




                await Share.RequestAsync(new ShareMultipleFilesRequest
                {
                    Title = "Sharing image",
                    Files = files
                });

            }
            catch (Exception)
            {
                await DisplayAlert(App.RootName, "Something Went Wrong" + Environment.NewLine + "Please Try Again Later", "OK");
            }
        }

        /// <summary>
        /// One stone row from the GETSTONE response. Json.NET fills its properties by name, and
        /// StoneListView displays the rows.
        /// </summary>
        public class STONEDET
        {
            public string STNNAME { get; set; }
            public decimal STNPCS { get; set; }
            public decimal STNWT { get; set; }
            public decimal STNRATE { get; set; }
            public decimal STNAMT { get; set; }
        }
    }
}
