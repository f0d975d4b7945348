/*
 * Checks the results page that SearchLive reaches. Each row shows status, loading gif, picture or
 * NoImage.png, item, sub-item and tag. Tag 1002 has no picture, so it falls back to NoImage and to
 * the upload page. The last part gives 1002 a picture name through UPDATEIMAGE and clears it again
 * in finally.
 */
using System.IO;
using StandIn;
using Xunit;
using static DALRITIX.Tests.TheApp;

namespace DALRITIX.Tests
{
    public class ResultsTests
    {
        [Fact]
        public void Results_show_each_tag_with_NoImage_where_the_picture_is_missing()
        {
            var found = SearchLive();
            Assert.Contains("  1. LIVE | <smallloading.gif> | <ML7I19T1001.png> | RING | PLAIN | 1001\n", found);
            Assert.Contains("  2. LIVE | <smallloading.gif> | <NoImage.png> | RING | STONE RING | 1002\n", found);
        }

        [Fact]
        public void A_tag_opens_its_details_with_a_picture_else_the_upload_page()
        {
            SearchLive();
            Assert.Contains("== ProductDetails", Send("item 1"));
            Send("back");
            // Without a picture, the tag opens the upload page filled with its item id and tag
            // number.
            var upload = Send("item 2");
            Assert.Contains("== UploadImage", upload);
            Assert.Contains("ItemIdlbl: 19\nTagNolbl: 1002\n", upload);
        }

        [Fact]
        public void Select_marks_tags_with_a_picture_Share_sends_them_and_Clear_unmarks()
        {
            SearchLive();
            Send("tap Select");
            // After Select, a tap marks a tag and a second tap unmarks it; 1002 cannot be marked
            // without a picture.
            Assert.Contains("  1. LIVE | <Mark.png> |", Send("item 1"));
            Assert.DoesNotContain("<Mark.png>", Send("item 1"));
            Assert.Contains("This TagNo Not have an Image!", Send("item 2"));
            Send("answer Ok");
            Send("item 1");
            var shared = Send("tap Share");
            // Sharing writes the marked picture as a jpg into the phone's cache folder and clears
            // the marks.
            var file = Path.Combine(Phone.CacheDir, "M1234I19T1001.jpg");
            Assert.Contains($"(share: Sharing image: {file})", shared);
            Assert.True(File.Exists(file));
            Assert.DoesNotContain("<Mark.png>", shared);
            // With nothing marked, Share says so.
            Assert.Contains("No Image Selected", Send("tap Share"));
            Send("answer Ok");
            Send("tap Select");
            Send("item 3");
            Assert.DoesNotContain("<Mark.png>", Send("tap Clear"));

            // The finally posts an empty Filename, so 1002 is left without a picture name again.
            var setPicture = Server + "/cattest/USERMASTER/UPDATEIMAGE?ITEMID=19&TAGNO=1002&Filename=";
            try
            {
                Http.PostAsync(setPicture + "ML7I19T1002s.png", null).Wait();
                SearchLive();
                Send("tap Select");
                Send("item 2");
                // The share link carries the picture name as both path and name.
                Assert.Contains("imgpath=ML7I19T1002s.png&imgname=ML7I19T1002s.png", ShowResult.ShareLink);
            }
            finally { Http.PostAsync(setPicture, null).Wait(); }
        }
    }
}
