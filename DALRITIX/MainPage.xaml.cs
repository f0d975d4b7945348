/*
 * A Xamarin.Forms page that shows gallery items in a list and lets the user narrow a search
 * through cascading pickers filled from App.dATA: cost centre, metal, item, sub item and designer.
 * Picking a value in one picker empties the next picker and refills it with names linked to the
 * chosen record, and a picker whose index drops to -1 sets its NullCheck flag to "Y". Tapping a
 * list item does one of two things. In select mode it marks or unmarks the image for sharing
 * through GalleryItem.ShareLinks; otherwise a HEAD request on the image URL decides between
 * ProductDetails and UploadImage. The radio buttons switch the status label between LIVE and SOLD,
 * and Clear resets every selection and reloads the pickers through GetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DALRITIX.Components;
using DALRITIX.Model;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using Android.App;
using Android.Content;

namespace DALRITIX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        GalleryItem _vm;
        Methods G_obj = new Methods();

        Methods G_Obj = new Methods();
        SPRETURN sPRETURN = new SPRETURN();
        SPREQUEST sPREQUEST = new SPREQUEST();
        SPREQUEST PREQUEST = new SPREQUEST();
        /// <summary>
        /// Compared only against "1" in newsCategories_SelectionChanged: that value turns taps into
        /// share marking, and any other value, including the initial empty string, opens the item
        /// instead.
        /// </summary>
        public string SelectMode = "";
        public string ImageLink = "";
        /// <summary>
        /// Holds the items currently marked for sharing; whether an item is in it decides if the
        /// next tap marks it (Img "Mark.png") or unmarks it (Img "").
        /// </summary>
        public ObservableCollection<GalleryItem> getimg = new ObservableCollection<GalleryItem>();

        /// <summary>
        /// Each NullCheck flag is "Y" after its picker's index fell to -1 and "N" after a real
        /// selection; it stays empty until the picker's handler first runs.
        /// </summary>
        public string CostNullCheck = "";
        public string MetalNullCheck = "";
        public string ItemNullCheck = "";
        public string SubItemNullCheck = "";
        public string DesignerNullCheck = "";

        /// <summary>
        /// Fills the pickers, then binds the list to the shared GalleryItem._MainList.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            GetData();
            newsCategories.ItemsSource = GalleryItem._MainList;

        }
        /// <summary>
        /// Used when the caller already has the items to show; they are bound through SETGALLERY
        /// after the pickers are filled.
        /// </summary>
        public MainPage(ObservableCollection<GalleryItem> categories)
        {
            InitializeComponent();
            GetData();
            SETGALLERY(categories);
            isreload = false;
        }
        /// <summary>
        /// ItemsSource is cleared before assigning, so the view rebinds even when categories is the
        /// collection already shown.
        /// </summary>
        public async void SETGALLERY(ObservableCollection<GalleryItem> categories)
        {
            newsCategories.ItemsSource = null;
            newsCategories.ItemsSource = categories;
        }
        /// <summary>
        /// Appends sorted names to all five pickers without filtering; it never clears them, so
        /// Clear empties the pickers first. Only sub item and designer names pass through Distinct,
        /// so a repeated cost, metal or item name would appear twice.
        /// </summary>
        private async void GetData()
        {
            List<string> COSTLIST = App.dATA.COSTCENTREs.Select(s => s.COSTNAME).ToList();
            COSTLIST.Sort();
            foreach (var item in COSTLIST)
            {
                CostCenterPicker.Items.Add(item);
            }

            List<string> METALLIST = App.dATA.METALMASTs.Select(s => s.METALNAME).ToList();
            METALLIST.Sort();
            foreach (var item in METALLIST)
            {
                MetalNamePicker.Items.Add(item);
            }

            List<string> ITEMLIST = App.dATA.ITEMMASTs.Select(s => s.ITEMNAME).ToList();
            ITEMLIST.Sort();
            foreach (var item in ITEMLIST)
            {
                ItemNamePicker.Items.Add(item);
            }

            List<string> SUBITEMLIST = App.dATA.SUBITEMMASTs.Select(s => s.SUBITEMNAME).Distinct().ToList();           
            SUBITEMLIST.Sort();
            foreach (var item in SUBITEMLIST)
            {
                SubItemNamePicker.Items.Add(item);
            }

            List<string> DESIGNERLIST = App.dATA.DESIGNERs.Select(s => s.DESIGNERNAME).Distinct().ToList();          
            DESIGNERLIST.Sort();
            foreach (var item in DESIGNERLIST)
            {
                DesignerNamePicker.Items.Add(item);
            }

        }
        /// <summary>
        /// Setting SelectedItem to null below raises this handler again with item null. In select
        /// mode item.PCTFILE then throws and the empty catch absorbs it; in the other mode the null
        /// check on SelectedItem skips the work.
        /// </summary>
        private async void newsCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GalleryItem item = newsCategories.SelectedItem as GalleryItem;
           

            try
            {
                // When SelectMode is "1" a tap marks or unmarks the image for sharing and returns before
                // the details check below.
                if (SelectMode == "1")
                {
                    string IMGRESULT = "";
                    // Splits at the first lowercase 's' into at most two parts and keeps the rest.
                    // For example, "uploads/x/12..jpg" gives "/x/12..jpg", then "/x/12.jpg", then
                    // "x12.jpg". With no 's', IMGRESULT stays empty.
                    string[] resultString = item.PCTFILE.Split(new[] { 's' }, 2);
                    if (resultString.Length > 1)
                    {
                        IMGRESULT = resultString[1].Replace("..", ".").Replace("/", "");
                    }
                    // The trailing newline is part of the link, so a link is compared, added and
                    // removed with it in GalleryItem.ShareLinks.
                    var ImageLinkurl = @"http://203.0.113.10:4081/catalog/Gallery.aspx?imgpath=" + IMGRESULT + "&imgname=" + IMGRESULT + Environment.NewLine;
                    var nullvalue = @"http://203.0.113.10:4081/catalog/Gallery.aspx?imgpath=&imgname=" + Environment.NewLine;

                    // Equal only when IMGRESULT is empty, that is when PCTFILE has no 's' or
                    // nothing but slashes and dots after it; such items cannot be shared.
                    if (ImageLinkurl == nullvalue)
                    {
                        DisplayAlert(App.RootName, "This TagNo Not have an Image!", "Ok");
                        newsCategories.SelectedItem = null;
                        return;
                    }

                    // A link already in the list is removed and a new one is added, so each tap
                    // toggles it.
                    if (GalleryItem.ShareLinks.Contains(ImageLinkurl))
                    {
                        GalleryItem.ShareLinks.Remove(ImageLinkurl);
                        // ShareUrl is rebuilt from the whole list after every change, so it always
                        // matches GalleryItem.ShareLinks.
                        GalleryItem.ShareUrl = String.Join(Environment.NewLine, GalleryItem.ShareLinks.ToArray());
                    }
                    else
                    {
                        GalleryItem.ShareLinks.Add(ImageLinkurl);
                        GalleryItem.ShareUrl = String.Join(Environment.NewLine, GalleryItem.ShareLinks.ToArray());
                    }
                    // SelectedItem is reset in both branches so the same item can be tapped again
                    // and raise SelectionChanged once more.
                    if (getimg.Contains(item))
                    {
                        getimg.Remove(item);
                        item.Img = "";
                        newsCategories.SelectedItem = null;
                    }
                    else
                    {
                        getimg.Add(item);
                        item.Img = "Mark.png";
                        newsCategories.SelectedItem = null;
                    }
                    // Leaves before the details lookup, so in select mode a tap never navigates.
                    return;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                if (newsCategories.SelectedItem != null)
                {
                    try
                    {
                        var Url = item.PCTFILE;
                        HttpWebResponse response = null;
                        // A HEAD request checks whether the image URL answers without downloading
                        // the image. A success opens ProductDetails; an error status or a failed
                        // connection raises WebException and opens UploadImage for the item's
                        // TAGNO and ITEMID.
                        var request = (HttpWebRequest)WebRequest.Create(Url);
                        request.Method = "HEAD";
                        try
                        {
                            response = (HttpWebResponse)await request.GetResponseAsync();
                            // Disabling the content blocks further taps while the details page is
                            // pushed; ContentPage_Appearing enables it again. This PushAsync is
                            // not awaited.
                            this.Content.IsEnabled = false;
                            Navigation.PushAsync(new ProductDetails(item));
                            newsCategories.SelectedItem = null;
                        }
                        catch (WebException ex)
                        {
                            // The error response, when there is one, is closed so its connection
                            // is released.
                            ex.Response?.Close();
                            await Navigation.PushAsync(new UploadImage(item.TAGNO,item.ITEMID));
                            newsCategories.SelectedItem = null;
                        }
                        finally
                        {
                            if (response != null)
                            {
                                response.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When there is no connection it only shows the alert and returns, so content disabled
        /// before navigation stays disabled. Otherwise it re-enables the page and shows the date
        /// clear icons in place of the date labels.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(App.RootName, "Check Internet connection", "OK");
                return;
            }
            this.Content.IsEnabled = true;
            Salesfromlbl.IsVisible = false;
            Salestolbl.IsVisible = false;
            Fromdateclear.IsVisible = true;
            Todateclear.IsVisible = true;
            isreload = false;
        }

        /// <summary>
        /// The index becomes -1 when the picker is cleared or its item set to null, as Clear does.
        /// The metal picker is then refilled with every metal, not only those of the chosen cost
        /// centre. Clearing it fires MetalNamePicker_SelectedIndexChanged with -1, which sets
        /// MetalNullCheck to "Y".
        /// </summary>
        private void CostCenterPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (CostCenterPicker.SelectedIndex == -1)
                {
                    CostNullCheck = "Y";
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (CostCenterPicker.SelectedItem == null)
                {
                    COSTCENTREsel = null;
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                COSTCENTREsel = new COSTCENTRE();
                MetalNamePicker.SelectedItem = null;
                MetalNamePicker.Items.Clear();
                CostNullCheck = "N";


                // FirstOrDefault leaves COSTCENTREsel null when no cost centre has this name.
                COSTCENTREsel = App.dATA.COSTCENTREs.Where(s => s.COSTNAME == CostCenterPicker.SelectedItem.ToString()).FirstOrDefault();




                List<string> METALLIST = App.dATA.METALMASTs.Select(s => s.METALNAME).ToList();
                METALLIST.Sort();
                foreach (var item in METALLIST)
                {
                    MetalNamePicker.Items.Add(item);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Item names are filtered by the chosen metal's METALID. If no metal matches the name,
        /// METALMASTsel is null, the filter throws, the catch swallows it and the item picker stays
        /// empty.
        /// </summary>
        private void MetalNamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (MetalNamePicker.SelectedIndex == -1)
                {
                    MetalNullCheck = "Y";
                    return;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                METALMASTsel = new METALMAST();
                ItemNamePicker.SelectedItem = null;
                ItemNamePicker.Items.Clear();
                MetalNullCheck = "N";






                METALMASTsel = App.dATA.METALMASTs.Where(s => s.METALNAME == MetalNamePicker.SelectedItem.ToString()).FirstOrDefault();


                var ITEMMASTlist = App.dATA.ITEMMASTs
                   .Where(s => s.METALID == METALMASTsel.METALID)
                   .Select(s => s.ITEMNAME).ToList();



                ITEMMASTlist.Sort();
                foreach (var item in ITEMMASTlist)
                {
                    ItemNamePicker.Items.Add(item);
                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Clearing this picker, here or from the metal handler, shows "ALL" in ITEMText. A real
        /// selection sets it to "N" and refills the sub item picker with names under the chosen
        /// item.
        /// </summary>
        private void ItemNamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                if (ItemNamePicker.SelectedIndex == -1)
                {
                    ItemNullCheck = "Y";
                    ITEMText.Text = "ALL";
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                ITEMMASTsel = new ITEMMAST();
                SubItemNamePicker.SelectedItem = null;
                SubItemNamePicker.Items.Clear();
                ItemNullCheck = "N";
                ITEMText.Text = "N";

                ITEMMASTsel = App.dATA.ITEMMASTs.Where(S => S.ITEMNAME == ItemNamePicker.SelectedItem.ToString()).FirstOrDefault();
                try
                {
                    // For this item name the sub items are looked up with ITEMID 19 instead of the
                    // record's own ID. If no record matched, the assignment throws into the inner
                    // catch, the sub item query then throws into the outer one, and the picker
                    // stays empty.
                    if (ItemNamePicker.SelectedItem?.ToString() == "A.S COLLECTION RT")
                    {
                        ITEMMASTsel.ITEMID = 19;
                    }
                }
                catch (Exception)
                {
                }


                var SUBITEMMASTlist = App.dATA.SUBITEMMASTs.Where(s => s.ITEMID == ITEMMASTsel.ITEMID).Select(s => s.SUBITEMNAME).ToList();
                SUBITEMMASTlist.Sort();
                foreach (var item in SUBITEMMASTlist)
                {
                    SubItemNamePicker.Items.Add(item);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The sub item is matched by name and by the current ITEMMASTsel.ITEMID, since the same
        /// sub item name can exist under several items. Designers are then filtered by that item
        /// ID, so the designer list depends on the item and not on the sub item itself. Despite its
        /// name, SUBITEMMASTlist holds designer names.
        /// </summary>
        private void SubItemNamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
          
            try
            {
                if (SubItemNamePicker.SelectedIndex == -1)
                {
                    SubItemNullCheck = "Y";
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                SUBITEMMASTsel = new SUBITEMMAST();
                DesignerNamePicker.SelectedItem = null;
                DesignerNamePicker.Items.Clear();
                SubItemNullCheck = "N";



                SUBITEMMASTsel = App.dATA.SUBITEMMASTs.Where(S => S.SUBITEMNAME == SubItemNamePicker.SelectedItem.ToString()).Where(s => s.ITEMID == ITEMMASTsel.ITEMID).FirstOrDefault();

                var SUBITEMMASTlist = App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID).Select(s => s.DESIGNERNAME).ToList();

                SUBITEMMASTlist.Sort();

                foreach (var item in SUBITEMMASTlist)
                {
                    DesignerNamePicker.Items.Add(item);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The last picker in the chain: it only records the designer and its flag and refills
        /// nothing.
        /// </summary>
        private void DesignerNamePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            try
            {
                if (DesignerNamePicker.SelectedIndex == -1)
                {
                    DesignerNullCheck = "Y";
                    return;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                DesignerNullCheck = "N";

                DESIGNERsel = App.dATA.DESIGNERs.Where(S => S.DESIGNERNAME == DesignerNamePicker.SelectedItem.ToString()).FirstOrDefault();


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each state also sets the other radio, so Statuslbl ends as "SOLD" or "LIVE" matching
        /// whichever radio is checked. Checking Sold shows salesline but does not itself show
        /// Salesframe.
        /// </summary>
        private void soldradio_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                soldradio.IsChecked = true;
                Liveradio.IsChecked = false;
                salesline.IsVisible = true;
                Statuslbl.Text = "SOLD";
            }
            if (!e.Value)
            {
                Salesframe.IsVisible = false;
                soldradio.IsChecked = false;
                Liveradio.IsChecked = true;
                salesline.IsVisible = false;

                Statuslbl.Text = "LIVE";
            }
        }

        private void RadioButtonClick()
        {

        }

        /// <summary>
        /// When Live is unchecked, the sales frame is shown and Sold is checked.
        /// </summary>
        private void Liveradio_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                Salesframe.IsVisible = false;
                soldradio.IsChecked = false;
                Liveradio.IsChecked = true;

                Statuslbl.Text = "LIVE";
            }
            else
            {
                Salesframe.IsVisible = true;
                soldradio.IsChecked = true;
                Liveradio.IsChecked = false;

                Statuslbl.Text = "SOLD";
            }
        }

        /// <summary>
        /// Tapping a clear icon hides it and shows its sales date label; Cleardatebtn_Clicked and
        /// ContentPage_Appearing return both to the hidden-label state.
        /// </summary>
        private void Fromdateclear_Tapped(object sender, EventArgs e)
        {
            Fromdateclear.IsVisible = false;
            Salesfromlbl.IsVisible = true;

        }

        private void Todateclear_Tapped(object sender, EventArgs e)
        {
            Todateclear.IsVisible = false;
            Salestolbl.IsVisible = true;
        }

        private void Cleardatebtn_Clicked(object sender, EventArgs e)
        {
            Salesfromlbl.IsVisible = false;
            Salestolbl.IsVisible = false;
            Fromdateclear.IsVisible = true;
            Todateclear.IsVisible = true;
        }

        /// <summary>
        /// The selections are replaced with new empty instances, not null. Emptying each picker
        /// fires its handler with index -1, so every NullCheck flag becomes "Y". The pickers are
        /// cleared before GetData so their names are not added twice. The radios go back to Live.
        /// </summary>
        private void Clear()
        {
            COSTCENTREsel = new COSTCENTRE();
            SOFTCONTROLs = new SOFTCONTROL();
            ITEMMASTsel = new ITEMMAST();
            DISCMASTERsel = new DISCMASTER();
            SUBITEMMASTsel = new SUBITEMMAST();
            METALMASTsel = new METALMAST();
            DESIGNERsel = new DESIGNER();
            NEWDESIGNERsel = new NEWSDESIGNER();
            EMPMASTERsel = new EMPMASTER();
            CATEGORYsel = new CATEGORY();
            ITEMTYPEsel = new ITEMTYPE();

            Netwtfromlbl.Text = null;
            Netwttolbl.Text = null;
            tagentrylbl.Text = null;

            Salesfromlbl.IsVisible = false;
            Salestolbl.IsVisible = false;
            Fromdateclear.IsVisible = true;
            Todateclear.IsVisible = true;

            CostCenterPicker.SelectedItem = null;
            CostCenterPicker.Items.Clear();
            MetalNamePicker.SelectedItem = null;
            MetalNamePicker.Items.Clear();
            ItemNamePicker.SelectedItem = null;
            ItemNamePicker.Items.Clear();
            SubItemNamePicker.SelectedItem = null;
            SubItemNamePicker.Items.Clear();

            Liveradio.IsChecked = true;
            soldradio.IsChecked = false;

            
            DesignerNamePicker.SelectedItem = null;
            DesignerNamePicker.Items.Clear();
            GetData();
        }

      
    }
}
