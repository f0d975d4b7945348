using Xamarin.Forms;

namespace DALRITIX.Components
{
    /// <summary>
    /// Picker subclass; its distinct type is what lets MyPickerRenderer target it. Image names the
    /// drawable the renderer draws at its right.
    /// </summary>
    public class MyPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(MyPicker), string.Empty, BindingMode.TwoWay);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public MyPicker()
        {
        }
    }
}
