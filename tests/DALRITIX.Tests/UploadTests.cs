/*
 * Drives the Upload screen by sending text commands to the running app through Send and checking
 * each reply as screen text. The tests reach the screen either from a search result or by signing
 * in and tapping Upload. They then exercise QR scanning, choosing a photo, the checks on the
 * inputs, and the upload itself. The last test writes to the Uploads folder and to the server, so
 * it resets the tag's picture afterwards.
 */
using System.IO;
using Xunit;
using static DALRITIX.Tests.TheApp;

namespace DALRITIX.Tests
{
    public class UploadTests
    {
        /// <summary>
        /// Returns the screen text after tapping Upload, so a caller can check the form as it first
        /// appears.
        /// </summary>
        static string OpenUpload()
        {
            SignIn();
            return Send("tap Upload");
        }

        /// <summary>
        /// Walks the three-step picker dialog and leaves photo2.png selected in the preview.
        /// </summary>
        static void ChoosePhoto()
        {
            Send("tap Choose Image");
            Send("answer Choose Photo");
            Send("answer photo2.png");
        }

        [Fact]
        public void Opened_for_a_tag_the_ids_are_filled_and_locked_without_Scan_QR()
        {
            SearchLive();
            var upload = Send("item 2");
            Assert.Contains("== UploadImage (Portrait) ==\nItemIdlbl: 19\nTagNolbl: 1002\n[Choose Image]", upload);
            // The reply marks the field read-only instead of accepting the typed value 20.
            Assert.Contains("(read-only)", Send("type ItemIdlbl 20"));
        }

        [Fact]
        public void Scanning_a_QR_key_fills_the_ids_and_plays_the_sound()
        {
            OpenUpload();
            Assert.Contains("[Scan QR]\n(camera)\n", Send("tap Scan QR"));
            var scanned = Send("scan QR3201");
            Assert.Contains("(sound played: 1644 bytes)", scanned);
            Assert.Contains("ItemIdlbl: 32\nTagNolbl: 3201\n", scanned);
            // A successful scan closes the camera view, so it no longer shows in the reply.
            Assert.DoesNotContain("(camera)", scanned);

            Send("tap Scan QR");
            // An unknown QR key raises the mismatch alert, which is dismissed with Ok before the
            // scanner is reopened.
            Assert.Contains("ItemId or TagNo Not Match", Send("scan NOPE"));
            Send("answer Ok");
            Send("tap Scan QR");
            Assert.DoesNotContain("(camera)", Send("tap TagNolbl"));
        }

        [Fact]
        public void Choose_Image_shows_the_photo_in_the_preview()
        {
            Assert.DoesNotContain("<photo", OpenUpload());
            Assert.Contains("[Take Photo] [Choose Photo] [Cancel]", Send("tap Choose Image"));
            Assert.Contains("[photo1.png] [photo2.png] [Cancel]", Send("answer Choose Photo"));
            Assert.Contains("[Choose Image]\n<photo2.png>\n[Upload]", Send("answer photo2.png"));
        }

        [Fact]
        public void Upload_checks_the_ids_and_the_photo_before_it_sends()
        {
            OpenUpload();
            Assert.Contains("Please Scan/Enter ItemId & TagNo", Send("tap Upload"));
            Send("answer Ok");
            Send("type ItemIdlbl 32");
            Send("type TagNolbl 3201");
            Assert.Contains("Please Choose Image", Send("tap Upload"));
            Send("answer Ok");
            ChoosePhoto();
            // Each failed check raises an alert that is answered with Ok. Here TagNo 9999 fails
            // against ItemId 32, and below, a non-numeric ItemId fails even with the right TagNo.
            Send("type TagNolbl 9999");
            Assert.Contains("ItemId or TagNo Not Match", Send("tap Upload"));
            Send("answer Ok");
            Send("type ItemIdlbl abc");
            Send("type TagNolbl 3201");
            Assert.Contains("ItemId or TagNo Not Match", Send("tap Upload"));
        }

        [Fact]
        public void Upload_renames_sends_and_sets_the_tags_picture()
        {
            try
            {
                OpenUpload();
                Send("type ItemIdlbl 32");
                Send("type TagNolbl 3201");
                ChoosePhoto();
                // A directory with the target file name makes the write fail and forces the error
                // path. It is deleted right after the tap so that the retry can succeed.
                var taken = Directory.CreateDirectory(Path.Combine(Uploads, "ML12I32T3201.png"));
                var refused = Send("tap Upload");
                taken.Delete();
                Assert.Contains("Something Went Wrong", refused);
                Assert.DoesNotContain("UploadSuccessPopup", refused);
                Send("answer OK");
                ChoosePhoto();
                var uploaded = Send("tap Upload");
                Assert.Contains("(sound played: 1644 bytes)", uploaded);
                Assert.Contains("-- popup UploadSuccessPopup --", uploaded);
                Assert.True(File.Exists(Path.Combine(Uploads, "ML12I32T3201.png")));
                Assert.DoesNotContain("-- popup", Send("tap Ok"));
                Send("back");
                // The search runs with soldradio checked, and the row for tag 3201 must now show
                // the uploaded file.
                Send("check soldradio");
                Assert.Contains("<ML12I32T3201.png> | ANKLET | PLAIN | 3201", Send("tap SEARCH"));
            }
            finally
            {
                // Runs even when an assertion fails, clearing the tag's Filename on the server so
                // the next run starts with no picture. Wait blocks until the request finishes.
                Http.PostAsync(Server + "/cattest/USERMASTER/UPDATEIMAGE?ITEMID=32&TAGNO=3201&Filename=", null).Wait();
            }
        }
    }
}
