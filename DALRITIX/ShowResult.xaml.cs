/*
 * Shows a list of NewsCategory items and either opens a page per tapped item or, in selection
 * mode, builds a set of marked items and gallery links for sharing. In normal mode a tap sends a
 * HEAD request to the item's PCTFILE URL. A response opens ProductDetails, and an error opens
 * UploadImage with the item's TAGNO and ITEMID. In selection mode, which Select_Clicked turns on,
 * each tap toggles the item's link in the shared GalleryItem.ShareLinks list, the static ShareLink
 * text and the item's entry in getimg. Share_Clicked hands the marked pictures to OnShare, and
 * both it and Clear_Clicked then reset the mode, links and marks.
 */
using DALRITIX.Model;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowResult : ContentPage
    {
        /// <summary>
        /// Page state: SelectMode set to "1" means selection mode is on, and getimg holds the items
        /// marked in it.
        /// </summary>
        Model.Methods G_Obj = new Model.Methods();
        Model.SPRETURN sPRETURN = new Model.SPRETURN();
        Model.SPREQUEST sPREQUEST = new Model.SPREQUEST();
        public string SelectMode = "";
        private GalleryItem _vm;
        public ObservableCollection<NewsCategory> getimg = new ObservableCollection<NewsCategory>();
       
        public ShowResult()
        {
            InitializeComponent();
            // Without a list argument the page binds straight to the app-wide App.CATEGORIES.
            newsCategories.ItemsSource = App.CATEGORIES;
        
        }


        public ShowResult(List<NewsCategory> categories)
        {
            InitializeComponent();
            SETGALLERY(categories);
            // This static flag is shared by every ShowResult, so clearing it here affects all
            // instances.
            isreload = false;
        }

        public static bool isreload = true;
        /// <summary>
        /// Holds GalleryItem.ShareLinks joined by newlines. Each link already ends in a newline, so
        /// links "A\n" and "B\n" join into "A\n\nB\n".
        /// </summary>
        public static string ShareLink = "";
        public async void SETGALLERY(List<NewsCategory> categories)
        {
                // Clearing the source first makes the view rebind even when the same list object
                // is passed again.
                newsCategories.ItemsSource = null;
                newsCategories.ItemsSource = categories;

        }

        private async void newsCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // This is null when nothing is selected, for example after the handler resets
            // SelectedItem to null.
            var item = newsCategories.SelectedItem as NewsCategory;

            try
            {
                if (SelectMode == "1")
                {
                    #region
                        string imgpath = "";
                        // Splits PCTFILE at its first 's' only. For "../Pics/A1.jpg" the second
                        // part is "/A1.jpg", and the replacements below turn it into "A1.jpg".
                        // With no 's', imgpath stays empty.
                        String[] selectedimgname = item.PCTFILE.Split(new[] { 's' }, 2);
                        if (selectedimgname.Length > 1)
                        {
                            imgpath = selectedimgname[1].Replace("..", ".").Replace("/", "");

                        }

                        string NewLink = "http://203.0.113.10:4081/catalog/Gallery.aspx?imgpath=" + imgpath + "&imgname=" + imgpath + Environment.NewLine;
                        string link = "http://203.0.113.10:4081/catalog/Gallery.aspx?imgpath=&imgname=" + Environment.NewLine;

                        // The two strings match only when imgpath is empty, that is, when PCTFILE
                        // has no 's' or nothing but slashes follows it.
                        if (NewLink == link)
                        {
                            DisplayAlert(App.RootName, "This TagNo Not have an Image!", "Ok");
                            newsCategories.SelectedItem = null;
                            return;
                        }

                        // GalleryItem.ShareLinks and getimg are toggled together, so a second tap
                        // removes the link and the mark.
                        if (GalleryItem.ShareLinks.Contains(NewLink))
                        {
                            GalleryItem.ShareLinks.Remove(NewLink);
                            // The joined text is rebuilt after every add or remove, so it always
                            // mirrors the current list.
                            ShareLink = string.Join(Environment.NewLine, GalleryItem.ShareLinks.ToArray());
                        }
                        else
                        {
                            GalleryItem.ShareLinks.Add(NewLink);
                            ShareLink = string.Join(Environment.NewLine, GalleryItem.ShareLinks.ToArray());
                        }
                #endregion

                #region
                        // The mark is shown through item.Img, so the tile shows "Mark.png" while
                        // selected and nothing once cleared.
                        if (getimg.Contains(item))
                        {
                            getimg.Remove(item);
                        item.Img = "";
                            newsCategories.SelectedItem = null;
                            return;
                        }
                        getimg.Add(item);
                        item.Img = "Mark.png";
                        newsCategories.SelectedItem = null;
                    return;
                }
                #endregion
                    
            }
            catch (Exception ex)
            {
               
            }

            try
            {
                if (newsCategories.SelectedItem != null)
                {
                    
                    #region
                    try
                        {

                            string url = item.PCTFILE;
                            HttpWebResponse response = null;
                            var request = (HttpWebRequest)WebRequest.Create(url);
                            // HEAD checks that the picture URL answers without downloading the
                            // body. A 4xx or 5xx status makes GetResponseAsync throw a
                            // WebException.
                            request.Method = "HEAD";

                            try
                            {
                                response = (HttpWebResponse)await request.GetResponseAsync();

                                // Disables the page while navigating so that further taps are
                                // ignored.
                                this.Content.IsEnabled = false;
                                // Awaited, so the content is enabled again only once the details
                                // page is shown.
                                await Navigation.PushAsync(new ProductDetails(item));
                        newsCategories.SelectedItem = null;
                                this.Content.IsEnabled = true;
                            }
                            catch (WebException error)
                            {
                                // The null check matters because failures such as an unreachable
                                // host carry no response. Closing the response releases the
                                // connection.
                                error.Response?.Close();
                                await Navigation.PushAsync(new UploadImage(item.TAGNO,item.ITEMID));

                        newsCategories.SelectedItem = null;
                            }
                            finally
                            {
                                // On the success path the response is closed here once navigation
                                // finishes.
                                if (response != null)
                                {
                                    response.Close();
                                }
                            }
                        }
                    catch (Exception ex)
                    {
                        // Errors other than WebException also lead to UploadImage, for example a
                        // malformed URL rejected by WebRequest.Create.
                        await Navigation.PushAsync(new UploadImage(item.TAGNO, item.ITEMID));

                        newsCategories.SelectedItem = null;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
               
            }
        }

        /// <summary>
        /// Closes the top popup, if one is open, each time the page appears.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // When offline, the handler returns before input is re-enabled and before the list is
            // reloaded.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");

                return;
            }
            try
            {
                // Re-enables input that the tap handler disabled before navigating to another
                // page.
                this.Content.IsEnabled = true;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);

                // Rebinding here replaces any list passed to the constructor with App.CATEGORIES
                // each time the page appears.
                newsCategories.ItemsSource = App.CATEGORIES;
                isreload = false;
            }
            catch (Exception ex)
            {

            }
           
        }

        public async Task ShareUri(string uri)
        {
            // Opens the platform share sheet with a single link and a fixed title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = "Share Web Link"
            });
        }

        private async void Share_Clicked(object sender, EventArgs e)
        {
            if (getimg.Count == 0)
            {
                await DisplayAlert(App.RootName, "No Image Selected", "Ok");
                // With nothing marked, the links are also dropped, but SelectMode stays on.
                GalleryItem.ShareLinks.Clear();
                return;
            }
            // OnShare is not awaited. It copies getimg with ToList before its first await, so the
            // clear below does not empty the list it is sharing.
            OnShare();
            GalleryItem.ShareLinks.Clear();
            SelectMode = "";
            foreach (var item in getimg)
            {
                item.Img = "";
            }
            getimg.Clear();
        }

        private void Select_Clicked(object sender, EventArgs e)
        {
            // Only the mode changes here, so marks and links left from earlier stay in place.
            SelectMode = "1";
        }

        private void Clear_Clicked(object sender, EventArgs e)
        {
            // Resets the mode, the shared links and every tile's mark together so that they stay
            // consistent.
            SelectMode = "";
            GalleryItem.ShareLinks.Clear();
            foreach (var item in getimg)
            {
                item.Img = "";
            }
            getimg.Clear();
        }

        public byte[] GetBytes(string url)
        {
            using (var webClient = new System.Net.WebClient())
            {
                // Blocks until the whole body arrives. A failed download throws, which ends
                // OnShare through its catch.
                return webClient.DownloadData(url);
            }
        }

        /// <summary>
        /// Each picture is downloaded in full, off the UI thread, into the cache directory, then all
        /// are shared in one request. A failure on any item cancels the whole share.
        /// </summary>
        async void OnShare()
        {
            List<ShareFile> files = new List<ShareFile>();
            try
            {
                foreach (var item in getimg.ToList())
                {
                    if (item != null)
                    {
                        // For example, ITEMID 5 and TAGNO 7 give "M1234I5T7.jpg". A file URI keeps
                        // its own file name instead.
                        var filename = "M1234I" + item.ITEMID + "T" + item.TAGNO + ".jpg";
                        // A relative or malformed PCTFILE throws here, which cancels the whole
                        // share.
                        var uri = new Uri(item.PCTFILE);
                        if (uri.IsFile)
                        {
                            filename = Path.GetFileName(uri.LocalPath);
                        }
                        var local = Path.Combine(FileSystem.CacheDirectory, filename);
                        // Save the image from the web
                        if (File.Exists(local))
                        {
                            File.Delete(local);
                        }

                        File.WriteAllBytes(local, await Task.Run(() => GetBytes(item.PCTFILE)));
                        files.Add(new ShareFile(local));

                    }
                }
                // All downloaded files go out in one request, so the user picks a target once.
                await Share.RequestAsync(new ShareMultipleFilesRequest
                {
                    Files = files,
                    Title = "Sharing image"
                });
            }
            catch (Exception ex)
            {
                // The same alert is shown for any failure, including download and file errors, not
                // only for a missing image.
                DisplayAlert(App.RootName, "Selected TagNo Not have an Image!", "Ok");

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The same message is sent on appearing and disappearing, so a subscriber gets this
            // page as sender both times.
            MessagingCenter.Send(this, "preventLandScape");
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
    }
}
