/*
 * Extends the Xamarin.Forms DatePicker with an image string stored through a bindable property,
 * plus placeholder and color-code strings kept as ordinary properties that raise no change
 * notification.
 */
using System.IO;
using Xamarin.Forms;

namespace DALRITIX.Components
{
    public class DatePickerCtrl : DatePicker
    {
        public static readonly BindableProperty EnterTextProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(DatePickerCtrl), default, BindingMode.TwoWay);
        public string Placeholder { get; set; }

        public string ColorCode { get; set; }

        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(MyPicker), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so bindings and styles see the value;
        /// it starts as an empty string.
        /// </summary>
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }


    }
}
