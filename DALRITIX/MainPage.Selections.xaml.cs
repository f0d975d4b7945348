/*
 * Holds app-wide static slots on MainPage, one per model type, each initialised to a new instance
 * so a read before any assignment gets an object rather than null.
 */
using DALRITIX.Model;
using Xamarin.Forms;

namespace DALRITIX
{
    public partial class MainPage : ContentPage
    {
        public static SOFTCONTROL SOFTCONTROLs = new SOFTCONTROL();
        public static ITEMMAST ITEMMASTsel = new ITEMMAST();
        public static DISCMASTER DISCMASTERsel = new DISCMASTER();
        public static SUBITEMMAST SUBITEMMASTsel = new SUBITEMMAST();
        public static METALMAST METALMASTsel = new METALMAST();
        public static DESIGNER DESIGNERsel = new DESIGNER();
        public static NEWSDESIGNER NEWDESIGNERsel = new NEWSDESIGNER();
        public static EMPMASTER EMPMASTERsel = new EMPMASTER();
        public static CATEGORY CATEGORYsel = new CATEGORY();
        public static ITEMTYPE ITEMTYPEsel = new ITEMTYPE();
        /// <summary>
        /// Starts true; being static, it is shared by every MainPage instance and outlives page
        /// re-creation.
        /// </summary>
        public static bool isreload = true;
        public static COSTCENTRE COSTCENTREsel = new COSTCENTRE();
    }

}
