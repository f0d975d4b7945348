using Xamarin.Forms;

namespace DALRITIX.Components
{
    /// <summary>
    /// Button subclass used for the chosen sub-item and designer labels on the search page.
    /// </summary>
    public class AnimatedButton : Button
    {
    }
}
