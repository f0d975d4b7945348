/*
 * Android renderer for MyPicker that, when the element names an image, swaps the native picker's
 * background for a layered drawable: a gray stroked shape under a small right-aligned icon.
 * OnElementChanged triggers AddPickerStyles, which builds the layers and asks GetDrawable for the
 * scaled icon.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using AndroidX.Core.Content;
using DALRITIX.Components;
using Xamarin.Forms.Platform.Android;
using Picker = Xamarin.Forms.Picker;

[assembly: Xamarin.Forms.ExportRenderer(typeof(MyPicker), typeof(DALRITIX.Droid.Renderers.MyPickerRenderer))]

namespace DALRITIX.Droid.Renderers
{
    internal class MyPickerRenderer : PickerRenderer
    {
        public MyPickerRenderer(Context context) : base(context)
        {

        }


        public MyPicker element { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {

            base.OnElementChanged(e);

            // A null Element casts to null here, so the null check below still guards the detached
            // case.
            element = (MyPicker)Element;

            // Without a native control or an image name, the default background stays.
            if (Control != null && Element != null && !string.IsNullOrEmpty(element.Image))
            {
                Control.Background = AddPickerStyles(element.Image);
            }
        }
       

        public LayerDrawable AddPickerStyles(string imagePath)
        {
            ShapeDrawable shape = new ShapeDrawable();
            shape.Paint.Color = Android.Graphics.Color.Gray;
            shape.SetPadding(10, 10, 10, 10);
            shape.Paint.SetStyle(Paint.Style.Stroke);
            // Layer order sets drawing order: the outline is painted first and the icon over it.
            Drawable[] layers = { shape, GetDrawable(imagePath) };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);
            return layerDrawable;
        }

        private BitmapDrawable GetDrawable(string imagePath)
        {
            // Resolves the image by resource name in the app's drawable resources.
            int imageResourceId = this.Resources.GetIdentifier(imagePath, "drawable", this.Context.PackageName);
            Drawable image = ContextCompat.GetDrawable(this.Context, imageResourceId);
            // The cast only succeeds for bitmap-backed drawables.
            Bitmap bitmap = ((BitmapDrawable)image).Bitmap;

            // Set custom height and width.
            return new BitmapDrawable(this.Resources, Bitmap.CreateScaledBitmap(bitmap, 30, 30, true)) { Gravity = GravityFlags.Right };
        }        

    }
}
