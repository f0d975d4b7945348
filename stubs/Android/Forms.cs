// Stand-in for Xamarin.Forms.Platform.Android (not served): Forms.Init, the activity that loads the
// app, the renderer and effect bases the Droid head derives from. Xamarin.Forms itself is real;
// these hand it the phone stand-in's services.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// No system styles are supplied, so Device.Styles keys find nothing here; Android's
        /// provider fills them from the platform's text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.Width * Phone.Density, Phone.Height * Phone.Density);
        public override Size ScaledScreenSize => new Size(Phone.Width, Phone.Height);
        public override double ScalingFactor => Phone.Density;
    }

    /// <summary>Animations tick on the phone's main thread.</summary>
    public class PhoneTicker : Ticker
    {
        Timer _timer;
        /// <summary>While an animation runs the phone is not idle.</summary>
        public static bool Running { get; private set; }
        protected override void EnableTimer() { Running = true; _timer = new Timer(_ => Phone.Post(() => SendSignals()), null, 0, 16); }
        protected override void DisableTimer() { Running = false; _timer?.Dispose(); _timer = null; }
    }

    /// <summary>The app's own storage: a folder in its data folder.</summary>
    class PhoneStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Phone.DataDir, "store", path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class PhonePlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Phone.OnMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light here; Android reports the system's dark or light mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// The link is only printed here; Android opens it in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Print("open: " + uri);
        public void QuitApplication() { }
        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }

        /// <summary>A rough native size: text by its length, fields and lists at fixed sizes.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Sizes are guessed here rather than measured by a native view. For example, a
            // 10-character label at font 20 is 10 × 20 × 0.6 = 120 wide, on one line when 360 is
            // free, and 20 × 1.4 = 28 high.
            double width = double.IsInfinity(widthConstraint) ? Phone.Width : widthConstraint;
            string text = (view as Label)?.Text ?? (view as Label)?.FormattedText?.ToString() ?? (view as Button)?.Text;
            double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
            if (text != null)
            {
                double textWidth = text.Length * fontSize * 0.6 + (view is Button ? 32 : 0);
                int lines = Math.Max(1, (int)Math.Ceiling(textWidth / Math.Max(1, width)));
                return new SizeRequest(new Size(Math.Min(textWidth, width), lines * fontSize * 1.4 + (view is Button ? 24 : 0)));
            }
            if (view is ItemsView || view is ListView)
                return new SizeRequest(new Size(width, 200));
            if (view is Entry || view is SearchBar || view is Picker || view is DatePicker)
                return new SizeRequest(new Size(Math.Min(width, 200), 45));
            return new SizeRequest(new Size(40, 40));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.App;
    using global::Android.Views;
    using global::Android.Widget;

    public class FormsAppCompatActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        /// <summary>
        /// The app is handed to Phone, which only enables its MainPage; no native view becomes the
        /// activity's content.
        /// </summary>
        public void LoadApplication(Xamarin.Forms.Application application) => Phone.Load(application);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>What the phone knows of a renderer: the element it draws and its native control.</summary>
    public interface IStandInRenderer
    {
        void SetElement(VisualElement element);
        View NativeControl { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IStandInRenderer where TView : Xamarin.Forms.View where TNativeView : View
    {
        protected ViewRenderer(Context context) { Context = context; }
        protected Context Context { get; }
        protected global::Android.Content.Res.Resources Resources => Context.Resources;
        public TView Element { get; private set; }
        public TNativeView Control { get; protected set; }
        View IStandInRenderer.NativeControl => Control;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            // Only a bare EditText is made; the Picker's title, items and selection are not copied
            // to it as Android's renderer does.
            if (Control == null)
                Control = new EditText(Context);
        }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, View>
    {
    }
}
