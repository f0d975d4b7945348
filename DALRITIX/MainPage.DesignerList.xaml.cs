/*
 * Handles a pick in the designer list. The sub-item label decides whether the list holds
 * NEWSDESIGNER records from App.dATA or DESIGNER records filtered to the selected sub-item's
 * ITEMID. The picked name goes into the designer label, or "ALL" when nothing is selected. The
 * search box is cleared, the list is refilled from the same source, and the result panel replaces
 * the search panel.
 */
using DALRITIX.Model;
using System;
using System.Linq;
using Xamarin.Forms;

namespace DALRITIX
{
    public partial class MainPage : ContentPage
    {
        private void DESIGNERListViews_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // An "ALL" sub-item means the list holds NEWSDESIGNER items, so the selection is
                // cast to that type; any other type casts to null and gives a null name.
                if (SUBITEMText.Text == "ALL")
                {
                    DESIGNERsearch.Text = "";
                    NEWDESIGNERsel = DESIGNERListViews.SelectedItem as Model.NEWSDESIGNER;
                    DESIGNERText.Text = NEWDESIGNERsel?.DESIGNERNAME;

                    NEWDESIGNERsel = App.dATA.NEWSDESIGNERs.FirstOrDefault();
                    if (DESIGNERListViews.SelectedItem == null)
                    {
                        DESIGNERText.Text = "ALL";
                    }
                    try
                    {
                        NEWDESIGNERsel = DESIGNERListViews.SelectedItem as Model.NEWSDESIGNER;
                        // Rebinds the list to the whole distinct collection.
                        DESIGNERListViews.ItemsSource = (from s in App.dATA.NEWSDESIGNERs.Distinct().ToList() select s).ToList();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        DESIGNERsearch.Text = "";
                        DESIGNERsel = DESIGNERListViews.SelectedItem as Model.DESIGNER;
                        DESIGNERText.Text = DESIGNERsel?.DESIGNERNAME;

                        // The filter reads SUBITEMMASTsel.ITEMID, so a null sub-item selection
                        // throws here, and the catch then skips the "ALL" fallback below.
                        DESIGNERsel = App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID).FirstOrDefault();
                        if (DESIGNERListViews.SelectedItem == null)
                        {
                            DESIGNERText.Text = "ALL";
                        }
                    }
                    catch (Exception)
                    {
                    }                    
                    try
                    {
                        DESIGNERsel = DESIGNERListViews.SelectedItem as Model.DESIGNER;
                        DESIGNERListViews.ItemsSource = (from s in App.dATA.DESIGNERs.Where(s => s.ITEMID == SUBITEMMASTsel.ITEMID).Distinct().ToList() select s).ToList();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            // Runs even when a step above threw, because each catch swallows the exception.
            DESIGNERResultvisible.IsVisible = true;
            DESIGNERserachvisi.IsVisible = false;
        }
    }
}
