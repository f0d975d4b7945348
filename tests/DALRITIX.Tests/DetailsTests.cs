using System;
using System.IO;
using Xunit;
using static DALRITIX.Tests.TheApp;

namespace DALRITIX.Tests
{
    public class DetailsTests
    {
        /// <summary>Opens 1001's details, then takes its picture off the server for the action.</summary>
        static void WithoutPicture(Action action)
        {
            // Details are opened while the picture still exists; the tests below pass through zoom
            // and back before checking for its absence.
            var picture = Path.Combine(Uploads, "ML7I19T1001.png");
            SearchLive();
            Send("item 1");
            File.Move(picture, picture + ".away");
            try { action(); }
            finally { File.Move(picture + ".away", picture); }
        }

        [Fact]
        public void Details_show_the_tags_fields_and_the_header_folds_them()
        {
            SearchLive();
            var folded = Send("item 1");
            // Folded, only the header rows show, each label with its value on the next line; Rate
            // is among the hidden rows.
            Assert.Contains("TagNo\n1001\nItem Name\nRING\nSubItem Name\nPLAIN\nDesigner Name\nARUN\n", folded);
            Assert.DoesNotContain("Rate", folded);
            var unfolded = Send("tap Product Details");
            // Net Amount 30900 is Gross Amount 30000 plus GST 900, and Stone Amount 1500 matches
            // the stone rows in the next test.
            Assert.Contains("Rate\n6200\nStone Wt\n0.500\nPcs\n1\nGross Weight\n4.750\nNet Weight\n4.250\nTouch\n91.6\nWastage\n0.340\nMc/Grm\n450\nStone Amount\n1500\n"
                + "Gross Amount\n30000\nGST\n900\nNet Amount\n30900\nLocation\nHO\nStatus\nLIVE", unfolded);
            // A second tap folds the section again.
            Assert.DoesNotContain("Rate", Send("tap Product Details"));
        }

        [Fact]
        public void Stones_load_and_Stone_Amount_shows_and_hides_them_and_none_hides_the_row()
        {
            SearchLive();
            Send("item 1");
            Send("tap Product Details");
            // Each stone row reads name | pieces | weight | rate | amount: 2 x 500 = 1000 and 10 x
            // 50 = 500 give the 1500 shown, and 0.300 + 0.200 give the 0.500 Stone Wt.
            Assert.Contains("Stone Amount\n1500\n  1. RUBY | 2 | 0.300 | 500 | 1000\n  2. CZ | 10 | 0.200 | 50 | 500\n", Send("tap Stone Amount"));
            // A second tap on Stone Amount hides the rows.
            Assert.DoesNotContain("RUBY", Send("tap Stone Amount"));

            Send("back");
            Send("item 5");
            // Result 5 has no stones, so the Stone Amount row is left out.
            Assert.DoesNotContain("Stone Amount", Send("tap Product Details"));

            Send("back");
            // With the server unreachable, opening details still shows no "! " line.
            ServerDown(() => Assert.DoesNotContain("! ", Send("item 1")));
        }

        [Fact]
        public void The_picture_opens_zoom_where_a_pinch_zooms_it()
        {
            SearchLive();
            Assert.Contains("<ML7I19T1001.png>\nProduct Details", Send("item 1"));
            Send("tap ML7I19T1001.png");
            // The pinch acts on Imagestk with scale 2, and the screen text then marks the image
            // x2.
            Assert.Contains("<ML7I19T1001.png> x2", Send("pinch Imagestk 2"));
        }

        [Fact]
        public void Without_a_picture_details_offer_the_upload_page_for_the_tag()
        {
            WithoutPicture(() =>
            {
                Send("tap ML7I19T1001.png");
                var prompt = Send("back");
                Assert.Contains("Click to Upload Image", prompt);
                Assert.DoesNotContain("<ML7I19T1001.png>", prompt);
                Assert.Contains("Do You want to Upload?", Send("tap Click to Upload Image"));
                // Answering Yes opens the upload page in portrait with the tag's item id and tag
                // number filled in.
                Assert.Contains("== UploadImage (Portrait) ==\nItemIdlbl: 19\nTagNolbl: 1001\n", Send("answer Yes"));
            });
        }

        [Fact]
        public void Share_sends_the_picture_or_says_the_tag_has_none()
        {
            SearchLive();
            Send("item 1");
            // Share reports the file it sends, whose name differs from the picture's name on the
            // server.
            Assert.Contains("M1234I19T1001.jpg)", Send("tap ShareIcon.png"));
            WithoutPicture(() =>
            {
                Send("tap ML7I19T1001.png");
                Send("back");
                Assert.Contains("This TagNo Not have an Image!", Send("tap ShareIcon.png"));
            });
        }
    }
}
