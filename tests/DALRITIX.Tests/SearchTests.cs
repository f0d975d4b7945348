/*
 * Works the search page that SignIn reaches. The pickers are filled from master data and narrow
 * one another from branch down to designer, and the sub-item and designer search panels can be
 * opened from them. The tests also cover the LIVE/SOLD choice with its date fields, the weight and
 * tag filters, RESET and the draggable panel. Searching opens ShowResult, and going back resets
 * the filters. One search runs under a German culture to show that matching does not depend on the
 * phone's date format.
 */
using System.Globalization;
using System.IO;
using StandIn;
using Xunit;
using static DALRITIX.Tests.TheApp;

namespace DALRITIX.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Pickers_list_the_master_data_sorted_without_repeats()
        {
            var page = SignIn();
            // Each picker lists names sorted alphabetically with duplicates dropped.
            Assert.Contains("CostCenterPicker: Branch (CITY BRANCH | HEAD OFFICE)", page);
            Assert.Contains("MetalNamePicker: Metal (GOLD | SILVER)", page);
            Assert.Contains("SubItemNamePicker: Select Category (BELL ANKLET | PLAIN | ROPE CHAIN | STONE RING)", page);
            Assert.Contains("DesignerNamePicker: Designer (ARUN | MEENA | RAVI | SELVI)", page);
        }

        [Fact]
        public void Pickers_cascade_from_branch_to_designer()
        {
            SignIn();
            Assert.Contains("MetalNamePicker: Metal (GOLD | SILVER)", Send("pick CostCenterPicker CITY BRANCH"));
            // GOLD at CITY BRANCH narrows the items to CHAIN and RING.
            Assert.Contains("ItemNamePicker: Item (CHAIN | RING)", Send("pick MetalNamePicker GOLD"));
            Assert.Contains("SubItemNamePicker: Select Category (PLAIN | STONE RING)", Send("pick ItemNamePicker RING"));
            Assert.Contains("DesignerNamePicker: Designer (ARUN | MEENA)", Send("pick SubItemNamePicker STONE RING"));
            Send("pick DesignerNamePicker MEENA");
            var found = Send("tap SEARCH");
            // With all four choices made, only tag 1002 comes back.
            Assert.Contains("RING | STONE RING | 1002", found);
            Assert.DoesNotContain("1001", found);
        }

        [Fact]
        public void The_item_A_S_COLLECTION_RT_lists_the_sub_items_of_item_19()
        {
            SignIn();
            Assert.Contains("ItemNamePicker: Item (A.S COLLECTION RT | ANKLET)", Send("pick MetalNamePicker SILVER"));
            // The list is PLAIN and STONE RING, the sub-items of item 19, the same as RING gives
            // in the cascade test.
            Assert.Contains("SubItemNamePicker: Select Category (PLAIN | STONE RING)", Send("pick ItemNamePicker A.S COLLECTION RT"));
        }

        [Fact]
        public void Sub_item_panel_searches_by_prefix_chooses_and_goes_back_to_ALL()
        {
            SignIn();
            Send("tap RESET");
            // The panel keeps both PLAIN rows; only the picker drops repeats.
            Assert.Contains("  1. BELL ANKLET\n  2. PLAIN\n  3. PLAIN\n  4. ROPE CHAIN\n  5. STONE RING", Send("tap SUBITEMText"));
            var narrowed = Send("type SUBITEMsearch r");
            // Typing r leaves only ROPE CHAIN, so the match is on the start of the name, ignoring
            // case; STONE RING has an R, but not at the start.
            Assert.Contains("  1. ROPE CHAIN\n", narrowed);
            Assert.DoesNotContain("  2. ", narrowed);
            var chosen = Send("item SUBITEMListViews 1");
            // Choosing closes the panel and shows the name on the button.
            Assert.Contains("[ROPE CHAIN]\nROPE CHAIN", chosen);
            Assert.DoesNotContain("SUBITEMsearch:", chosen);
            Send("tap SUBITEMText");
            // Cancel sets the choice back to ALL.
            Assert.Contains("[ALL]\nALL", Send("tap SUBITEMCancelBtn"));
        }

        [Fact]
        public void Designer_panel_lists_news_designers_for_ALL_else_the_sub_items_designers()
        {
            SignIn();
            Send("tap RESET");
            // With sub-item ALL, the panel lists the news designers.
            Assert.Contains("  1. ARUN\n  2. MEENA\n  3. RAVI\n  4. SELVI", Send("tap DesignerNamePicker"));
            Assert.Contains("  1. SELVI", Send("type DESIGNERsearch s"));
            Assert.Contains("[SELVI]\nSELVI", Send("item DESIGNERListViews 1"));
            Send("tap DesignerNamePicker");
            Assert.Contains("[ALL]\nALL", Send("tap DESIGNERCancelBtn"));

            Send("tap SUBITEMText");
            Send("type SUBITEMsearch ROPE");
            Send("item SUBITEMListViews 1");
            var designers = Send("tap DesignerNamePicker");
            // After ROPE CHAIN is chosen, only that sub-item's one designer is offered.
            Assert.Contains("  1. RAVI", designers);
            Assert.DoesNotContain("  2. ", designers);
        }

        [Fact]
        public void Sold_shows_the_dates_x_puts_one_to_use_Clear_Dates_and_Live_take_them_out()
        {
            SignIn();
            var sold = Send("check soldradio");
            // SOLD shows the SOLD ON row with two x buttons and no date fields; tapping an x adds
            // its date field.
            Assert.Contains("(x) SOLD\nSOLD\nx\nx\nSOLD ON", sold);
            Assert.DoesNotContain("Salesfromlbl", sold);
            Assert.Contains("Salesfromlbl: ", Send("tap Fromdateclear"));
            // Clear Dates removes the date fields again.
            Assert.DoesNotContain("Salesfromlbl", Send("tap Clear Dates"));
            Send("tap Todateclear");
            var live = Send("check Liveradio");
            Assert.Contains("(x) LIVE", live);
            // Going back to LIVE hides the SOLD ON row and the dates.
            Assert.DoesNotContain("SOLD ON", live);
            Assert.DoesNotContain("Salestolbl", live);
        }

        [Fact]
        public void Search_sends_the_filters_opens_the_results_and_resets_them()
        {
            SignIn();
            Send("check soldradio");
            Send("tap Fromdateclear");
            Send("tap Todateclear");
            Send("pick Salesfromlbl 2026-01-01");
            Send("pick Salestolbl 2026-06-30");
            // The culture is read and set on the main thread where the app runs, and restored in
            // finally so later tests keep the usual one.
            var culture = Phone.RunOnMain(() => CultureInfo.CurrentCulture);
            Phone.RunOnMain(() => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
            string found;
            try { found = Send("tap SEARCH"); }
            finally { Phone.RunOnMain(() => CultureInfo.CurrentCulture = culture); }
            Assert.Contains("== ShowResult", found);
            Assert.Contains("SOLD | <smallloading.gif> | <ML9I20T2001.png> | CHAIN | ROPE CHAIN | 2001", found);
            // 3201 is found in the next test, where the dates are not sent, so here the range
            // keeps it out.
            Assert.DoesNotContain("3201", found);
            var reset = Send("back");
            // Back from the results resets the filters to LIVE with no dates.
            Assert.Contains("(x) LIVE", reset);
            Assert.DoesNotContain("Salesfromlbl", reset);
        }

        [Fact]
        public void Search_takes_dates_only_when_both_are_in_use_and_weights_and_tag_always()
        {
            SignIn();
            Send("check soldradio");
            Send("tap Fromdateclear");
            // Only the from-date is in use, so no date filter applies and both sold tags come
            // back.
            Send("pick Salesfromlbl 2026-12-01");
            var bothSold = Send("tap SEARCH");
            Assert.Contains("2001", bothSold);
            Assert.Contains("3201", bothSold);
            Send("back");
            // The weight filter still applies: 5 to 7 keeps 1002 and drops 1001 and 3101.
            Send("type Netwtfromlbl 5");
            Send("type Netwttolbl 7");
            var weighed = Send("tap SEARCH");
            Assert.Contains("RING | STONE RING | 1002", weighed);
            Assert.DoesNotContain("1001", weighed);
            Assert.DoesNotContain("3101", weighed);
        }

        [Fact]
        public void Search_with_no_match_or_no_server_says_so()
        {
            SignIn();
            Send("type tagentrylbl 9999");
            var none = Send("tap SEARCH");
            // No match keeps the search page with an inline message, not a popup.
            Assert.Contains("== MainPage", none);
            Assert.Contains("No Records Found", none);
            Assert.DoesNotContain("-- popup", none);

            // Start runs outside ServerDown, so login and its master data come from the running
            // server; only sign-in onward sees the closed port.
            Start();
            ServerDown(() =>
            {
                TapSignIn();
                Send("back");
                var down = Send("tap SEARCH");
                // A failed search also shows its message inline, with no popup.
                Assert.Contains("Something Went Wrong", down);
                Assert.DoesNotContain("-- popup", down);
            });
        }

        [Fact]
        public void Reset_clears_the_filters_and_the_grip_closes_and_opens_the_panel()
        {
            SignIn();
            Send("type tagentrylbl 1001");
            Send("check soldradio");
            var reset = Send("tap RESET");
            Assert.Contains("tagentrylbl: \n", reset);
            Assert.Contains("(x) LIVE", reset);
            // Swiping the grip up hides the panel with the SEARCH button, and swiping it down
            // shows the panel again.
            Assert.DoesNotContain("[SEARCH]", Send("swipe MyDraggableView up"));
            Assert.Contains("[SEARCH]", Send("swipe MyDraggableView down"));
        }

        [Fact]
        public void Upload_opens_an_empty_upload_page_with_Scan_QR()
        {
            SignIn();
            var upload = Send("tap Upload");
            Assert.Contains("== UploadImage", upload);
            // Opened from the search page, the upload page offers Scan QR and has no tag filled
            // in.
            Assert.Contains("[Scan QR]\nOR\nItemIdlbl: \nTagNolbl: \n", upload);
        }

        [Fact]
        public void The_pages_own_gallery_is_empty_and_its_Share_says_No_Image_Selected()
        {
            SignIn();
            Send("tap Select");
            // The search page's own Select and Share work on a gallery that starts empty.
            Assert.Contains("No Image Selected", Send("tap Share"));
            Send("answer Ok");
            Assert.DoesNotContain("  1. ", Send("tap Clear"));
        }
    }
}
