// Stand-in for Xamarin.Forms.PancakeView (not served): a ContentView with rounded corners.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
    }
}
