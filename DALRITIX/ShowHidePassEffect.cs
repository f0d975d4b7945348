/*
 * Routing effect resolved by the name "Xamarin.ShowHidePassEffect", with a settable EntryText.
 */
using Xamarin.Forms;

namespace DALRITIX
{
    class ShowHidePassEffect : RoutingEffect
    {
        public string EntryText { get; set; }
        public ShowHidePassEffect() : base("Xamarin.ShowHidePassEffect")
        {

        }
    }
}
