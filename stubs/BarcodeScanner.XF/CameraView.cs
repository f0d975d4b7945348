// Stand-in for BarcodeScanner.XF (not served): the camera view and the scanner's static methods.
// The camera is the phone's: the phone stand-in calls Detect when it is pointed at a QR code.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GoogleVisionBarCodeScanner
{
    public enum BarcodeTypes { QRCode }

    public class BarcodeResult
    {
        public string DisplayValue { get; set; }
        public BarcodeTypes BarcodeType { get; set; }
    }

    public class OnDetectedEventArg : EventArgs
    {
        public List<BarcodeResult> BarcodeResults { get; set; }
    }

    public class CameraView : View
    {
        public bool AutoStartScanning { get; set; }
        public bool VibrationOnDetected { get; set; }

        public event EventHandler<OnDetectedEventArg> OnDetected;

        /// <summary>Reports a QR code holding text, while the view is enabled and scanning.</summary>
        public bool Detect(string text)
        {
            if (!IsEnabled || !Methods.Scanning)
                return false;
            Methods.Scanning = false;
            OnDetected?.Invoke(this, new OnDetectedEventArg { BarcodeResults = new List<BarcodeResult> { new BarcodeResult { DisplayValue = text, BarcodeType = BarcodeTypes.QRCode } } });
            return true;
        }
    }

    public static class Methods
    {
        internal static bool Scanning = true;

        /// <summary>The phone grants the camera.</summary>
        public static Task<bool> AskForRequiredPermission() => Task.FromResult(true);

        /// <summary>Starts scanning again after a detection.</summary>
        public static void Reset() => Scanning = true;
    }
}
