using Xamarin.Forms;

namespace DALRITIX.Components
{
    /// <summary>
    /// Picker subclass with no behaviour of its own; its distinct type is what lets other code
    /// target it.
    /// </summary>
    class BorderlessPicker : Picker
    {
        public BorderlessPicker()
        {
        }
    }
}
