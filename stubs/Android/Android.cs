// Stand-in for Mono.Android and AndroidX (no Android runs here): the Android types the app's Login,
// MainActivity, MyPickerRenderer and the password effect call, as plain classes that keep what is
// set on them. The package and version come from the Droid head's AndroidManifest.xml, drawables
// from its Resources/drawable, both copied beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags { MetaData = 128 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public class PackageInfo
    {
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static XElement Manifest => XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        /// <summary>
        /// The flags are ignored and only VersionCode is read, from AndroidManifest.xml beside the
        /// program; on Android, PackageInfo comes from the installed package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = Manifest;
            if ((string)manifest.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionCode = (int)manifest.Attribute(AndroidNs + "versionCode") };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    using Android.Graphics;
    using Android.Graphics.Drawables;

    /// <summary>The app's drawables: the files of Resources/drawable, each with an id.</summary>
    public class Resources
    {
        const int FirstDrawableId = 0x7f080000;

        static string[] Drawables()
        {
            var folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        }

        /// <summary>Whether the app has the drawable a file name names: by name without extension, case aside.</summary>
        internal static bool Holds(string file) => Drawables().Any(f => string.Equals(
            System.IO.Path.GetFileNameWithoutExtension(f), System.IO.Path.GetFileNameWithoutExtension(file), StringComparison.OrdinalIgnoreCase));

        /// <summary>0 when there is no such resource, as on Android.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Only drawables resolve here; other resource types give 0 in this stub, while Android
            // also finds strings, layouts and the rest.
            if (defType != "drawable" || defPackage != Content.Context.Package) return 0;
            int index = Array.FindIndex(Drawables(), f => System.IO.Path.GetFileNameWithoutExtension(f) == name);
            return index < 0 ? 0 : FirstDrawableId + index;
        }

        public Drawable GetDrawable(int id)
        {
            var files = Drawables();
            int index = id - FirstDrawableId;
            if (index < 0 || index >= files.Length)
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            // The drawable's size is the PNG's own pixel size, with no density scaling; Android
            // treats the plain drawable folder as mdpi and scales it, three times on a density-3
            // screen.
            return new BitmapDrawable(this, Bitmap.FromPng(files[index]));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Content
{
    using Android.Content.PM;
    using Android.Content.Res;

    public class Context
    {
        internal static string Package => (string)PackageManager.Manifest.Attribute("package");

        public string PackageName => Package;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources { get; } = new Resources();
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application
    {
        /// <summary>The running app's context: the activity the phone started.</summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void Create(Bundle savedInstanceState)
        {
            // Application.Context becomes the activity here; on Android it is the application's
            // own context, not an activity.
            Application.Context = this;
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B;
        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; }
        public static Color Gray => new Color(0x88, 0x88, 0x88);
        public override string ToString() => this.Equals(Gray) ? "Gray" : $"#{R:X2}{G:X2}{B:X2}";
    }

    public class Paint
    {
        public enum Style { Fill, Stroke, FillAndStroke }

        Style _style = Style.Fill;
        public Color Color { get; set; }
        public void SetStyle(Style style) => _style = style;
        public Style GetStyle() => _style;
    }

    public class Bitmap
    {
        public string Name { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>Reads the size from the PNG header.</summary>
        internal static Bitmap FromPng(string path)
        {
            var bytes = System.IO.File.ReadAllBytes(path);
            int Read(int at) => (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
            return new Bitmap { Name = System.IO.Path.GetFileNameWithoutExtension(path), Width = Read(16), Height = Read(20) };
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap { Name = src.Name, Width = dstWidth, Height = dstHeight };
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Content.Res;
    using Android.Views;

    public abstract class Drawable
    {
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
    }

    public class ShapeDrawable : Drawable
    {
        public Paint Paint { get; } = new Paint();
        public int[] Padding { get; private set; } = new int[4];
        public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
        public override string ToString() => $"outline {Paint.Color} {Paint.GetStyle()}";
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources resources, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public GravityFlags Gravity { get; set; }
        public override int IntrinsicWidth => Bitmap.Width;
        public override int IntrinsicHeight => Bitmap.Height;
        public override string ToString() => $"icon {Bitmap.Name} {Bitmap.Width}x{Bitmap.Height} {Gravity}";
    }

    public class LayerDrawable : Drawable
    {
        readonly Drawable[] _layers;
        public LayerDrawable(Drawable[] layers) { _layers = layers; }
        public int NumberOfLayers => _layers.Length;
        public Drawable GetDrawable(int index) => _layers[index];
        /// <summary>
        /// The inset is ignored in this stub; Android shrinks that layer's bounds by it.
        /// </summary>
        public void SetLayerInset(int index, int l, int t, int r, int b) { }
        public override string ToString() => string.Join(", ", _layers.Select(l => l.ToString()));
    }
}

namespace Android.Views
{
    using Android.Content;
    using Android.Graphics.Drawables;

    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5 }

    public enum MotionEventActions { Down = 0, Up = 1 }

    public class MotionEvent
    {
        readonly float _x;
        public MotionEvent(MotionEventActions action, float x) { Action = action; _x = x; }
        public MotionEventActions Action { get; }
        public float GetX() => _x;
    }

    /// <summary>A native view: what is set on it is kept for the phone to show.</summary>
    public class View
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public Content.Res.Resources Resources => Context.Resources;
        public Drawable Background { get; set; }
        /// <summary>
        /// Width can be set here; on Android it is read-only and comes from layout.
        /// </summary>
        public int Width { get; set; }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public event EventHandler<TouchEventArgs> Touch;

        public bool HasTouchListener => Touch != null;

        /// <summary>The phone's finger: a touch at x.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            // Only the Touch handlers run, and nothing else happens when they leave Handled false;
            // Android would go on to the view's own touch handling.
            var args = new TouchEventArgs(false, e);
            Touch?.Invoke(this, args);
            return args.Handled;
        }
    }
}

namespace Android.Views
{
    public class ViewGroup : View
    {
        public ViewGroup(Content.Context context) : base(context) { }
    }
}

namespace Android.Widget
{
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.Views;

    public class EditText : View
    {
        Drawable[] _compound = new Drawable[4];
        public EditText(Context context) : base(context) { }
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
            => _compound = new[] { start, top, end, bottom };
        public Drawable[] GetCompoundDrawablesRelative() => (Drawable[])_compound.Clone();
    }
}

namespace AndroidX.Core.Content
{
    using Android.Content;
    using Android.Graphics.Drawables;

    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}
