// Stand-in for the phone itself (no Android runs here): one main thread that runs the app, a screen
// printed as text after each command once the app is idle, and a finger and camera driven by
// commands (README.md, "Driving the phone", lists them and the screen). Launcher feeds it standard
// input; tests call Start and Send in their own process.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GoogleVisionBarCodeScanner;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using View = Xamarin.Forms.View;
using Activity = Android.App.Activity;

namespace StandIn
{
    public static class Phone
    {
        /// <summary>
        /// Every run uses this one 360 by 640 screen at density 3; a real phone reports its own
        /// size and density.
        /// </summary>
        public const double Density = 3;
        public static double Width => Landscape ? 640 : 360;
        public static double Height => Landscape ? 360 : 640;
        static bool Landscape => _activity?.RequestedOrientation == ScreenOrientation.Landscape;

        /// <summary>The phone's network; `network off` turns it off.</summary>
        public static bool IsConnected { get; set; } = true;

        /// <summary>The app's data folder: DALRITIX_DATA, else one in the temporary folder.</summary>
        public static string DataDir => Folder(Environment.GetEnvironmentVariable("DALRITIX_DATA") ?? Path.Combine(Path.GetTempPath(), "dalritix-phone"));
        public static string CacheDir => Folder(Path.Combine(DataDir, "cache"));
        /// <summary>The phone's photo folder: DALRITIX_PHOTOS, else stubs/photos.</summary>
        public static string PhotosDir => Environment.GetEnvironmentVariable("DALRITIX_PHOTOS") ?? Path.Combine("stubs", "photos");

        static string Folder(string path) { Directory.CreateDirectory(path); return path; }

        /// <summary>Where what the phone prints goes as it happens (Launcher: standard output).</summary>
        public static TextWriter Echo { get; set; }

        static readonly StringBuilder _out = new StringBuilder();

        public static void Print(string text)
        {
            lock (_out)
            {
                _out.AppendLine(text);
                Echo?.WriteLine(text);
            }
        }

        #region main thread
        static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        static Thread _main;
        static int _queued;
        static MainThreadContext _context;
        static readonly Stopwatch _sinceLastAction = Stopwatch.StartNew();

        public static bool OnMainThread => Thread.CurrentThread == _main;

        public static void Post(Action action)
        {
            Interlocked.Increment(ref _queued);
            _queue.Add(action);
        }

        /// <summary>Runs func on the main thread and waits for it.</summary>
        public static T RunOnMain<T>(Func<T> func)
        {
            if (OnMainThread) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw error;
            return result;
        }

        /// <summary>The main thread's context; a new one each start, counting the handlers still running.</summary>
        class MainThreadContext : SynchronizationContext
        {
            public int Operations;
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => RunOnMain(() => { d(state); return 0; });
            public override void OperationStarted() => Interlocked.Increment(ref Operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
            public override SynchronizationContext CreateCopy() => this;
        }

        static void EnsureMainThread()
        {
            if (_main != null) return;
            _main = new Thread(() =>
            {
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    // An exception is printed and the loop goes on to the next action; on Android,
                    // an unhandled exception on the main thread ends the app.
                    try { action(); AfterAction(); }
                    catch (Exception e) { Print($"! {e.GetType().Name}: {e.Message}"); }
                    Interlocked.Decrement(ref _queued);
                    _sinceLastAction.Restart();
                }
            }) { IsBackground = true, Name = "main" };
            _main.Start();
        }

        /// <summary>Idle: nothing queued for 0.3 s, and no handler still running unless it waits on a dialog.</summary>
        static void WaitIdle()
        {
            var waited = Stopwatch.StartNew();
            while (waited.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(20);
                var quiet = _sinceLastAction.Elapsed;
                if (Volatile.Read(ref _queued) > 0 || PhoneTicker.Running || quiet < TimeSpan.FromMilliseconds(300)) continue;
                if (Volatile.Read(ref _context.Operations) <= 0 || _dialogs.Count > 0 || quiet > TimeSpan.FromSeconds(5)) return;
            }
        }
        #endregion

        #region the app
        static Activity _activity;
        static Application _app;
        static Page _shown;
        static readonly List<object> _dialogs = new List<object>();
        static ConditionalWeakTable<Element, IStandInRenderer> _renderers = new ConditionalWeakTable<Element, IStandInRenderer>();
        static ConditionalWeakTable<Element, Android.Views.View> _natives = new ConditionalWeakTable<Element, Android.Views.View>();
        static VisualElement _focused;
        static readonly object _subscriber = new object();

        public static Activity Activity => _activity;

        /// <summary>The page shown under any popup.</summary>
        public static Page ShownPage => _shown;

        /// <summary>Starts the activity afresh, as the launcher icon does, and returns the first screen.</summary>
        public static string Start(Type activityType)
        {
            EnsureMainThread();
            int mark = Mark();
            RunOnMain(() =>
            {
                SynchronizationContext.SetSynchronizationContext(_context = new MainThreadContext());
                MessagingCenter.Unsubscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName);
                MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, args) => _dialogs.Add(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName, (page, args) => _dialogs.Add(args));
                while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync(false);
                _dialogs.Clear();
                _app = null;
                _shown = null;
                _focused = null;
                _renderers = new ConditionalWeakTable<Element, IStandInRenderer>();
                _natives = new ConditionalWeakTable<Element, Android.Views.View>();
                IsConnected = true;
                _activity = (Activity)Activator.CreateInstance(activityType);
                // OnCreate is the only lifecycle call made; on Android, OnStart and OnResume
                // follow it.
                _activity.Create(new Bundle());
                return 0;
            });
            return Settle(mark);
        }

        internal static void Load(Application application)
        {
            _app = application;
            _app.MainPage.IsPlatformEnabled = true;
        }

        /// <summary>Does what a person does (README.md's table of commands) and returns what the phone printed.</summary>
        public static string Send(string command)
        {
            int mark = Mark();
            Print("> " + command);
            RunOnMain(() => { try { Do(command.Trim()); } catch (Exception e) { Print($"! {e.GetType().Name}: {e.Message}"); } return 0; });
            return Settle(mark);
        }

        static int Mark() { lock (_out) return _out.Length; }

        static string Settle(int mark)
        {
            WaitIdle();
            try { Print(RunOnMain(Render)); }
            catch (Exception e) { Print($"! {e.GetType().Name}: {e.Message}"); }
            lock (_out) return _out.ToString(mark, _out.Length - mark);
        }

        /// <summary>After each action on the main thread: a newly shown page appears, the old one disappears.</summary>
        static void AfterAction()
        {
            if (_app?.MainPage == null) return;
            Page page = _app.MainPage;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                popup.IsPlatformEnabled = true;
            if (page == _shown) return;
            var old = _shown;
            _shown = page;
            old?.SendDisappearing();
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }
        #endregion

        #region commands
        static void Do(string command)
        {
            string verb = command.Split(' ')[0];
            string rest = command.Length > verb.Length ? command.Substring(verb.Length + 1).Trim() : "";
            string first = rest.Split(' ')[0];
            string after = rest.Length > first.Length ? rest.Substring(first.Length + 1) : "";
            switch (verb)
            {
                case "tap": Tap(Find(rest) ?? throw new ArgumentException("nothing shown is called " + rest)); break;
                case "type":
                    var field = (InputView)Named(first);
                    if (field is Entry entry && entry.IsReadOnly) { Print("(read-only)"); break; }
                    Focus(field);
                    // The whole text is set in one step, so TextChanged fires once; typing on a
                    // phone changes the text a character at a time, once per key.
                    if (field is Entry e) e.Text = after; else ((SearchBar)field).Text = after;
                    break;
                case "pick":
                    var target = Named(first);
                    if (target is DatePicker date) date.Date = DateTime.ParseExact(after, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    else
                    {
                        var picker = (Picker)target;
                        int index = picker.Items.IndexOf(after);
                        if (index < 0) throw new ArgumentException($"{first} has no item {after}");
                        picker.SelectedIndex = index;
                    }
                    break;
                case "check": ((RadioButton)Named(rest)).IsChecked = true; break;
                case "item": Item(after == "" ? null : first, int.Parse(after == "" ? first : after)); break;
                // The swipe goes straight to the first recognizer whose direction fits; no finger
                // path or Threshold is checked, as it would be on a phone.
                case "swipe": Swipe(Find(first) ?? Named(first), Enum.Parse<SwipeDirection>(after, true)); break;
                case "pinch": Pinch(Find(first) ?? Named(first), double.Parse(after, CultureInfo.InvariantCulture)); break;
                case "scan":
                    var camera = Screens().SelectMany(Shown).OfType<CameraView>().FirstOrDefault(c => c.IsEnabled);
                    if (camera == null || !camera.Detect(rest)) Print("(the camera sees nothing)");
                    break;
                case "answer": Answer(rest); break;
                case "back":
                    if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
                    else _app.MainPage.SendBackButtonPressed();
                    break;
                case "network": IsConnected = rest != "off"; break;
                case "quit": break;
                default: throw new ArgumentException("unknown command " + verb);
            }
        }

        static void Tap(Element element)
        {
            switch (element)
            {
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return;
                case Button button: if (button.IsEnabled) ((IButtonController)button).SendClicked(); return;
                case RadioButton radio: radio.IsChecked = true; return;
                case Entry entry when NativeOf(entry) is Android.Views.View native && native.HasTouchListener:
                    // Only an Up at the field's last pixel is sent; a finger on a phone sends a
                    // Down first and may move in between.
                    native.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, native.Width - 1));
                    return;
            }
            for (Element e = element; e != null; e = e.Parent)
            {
                // From the element up through its parents, the first tap recognizer found gets the
                // tap; on a phone the touch reaches the views under the finger.
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
            }
            if (element is VisualElement visual && (element is InputView || element is SearchBar))
                Focus(visual);
        }

        /// <summary>IsFocused is read-only but to the platform, which sets it through its key.</summary>
        static BindablePropertyKey IsFocusedKey => VisualElement.IsFocusedPropertyKey;

        static void Focus(VisualElement element)
        {
            if (_focused == element) return;
            if (_focused != null) ((IElementController)_focused).SetValueFromRenderer(IsFocusedKey, false);
            _focused = element;
            ((IElementController)element).SetValueFromRenderer(IsFocusedKey, true);
        }

        static void Item(string name, int number)
        {
            var view = name != null ? Named(name) : Screens().SelectMany(Shown).FirstOrDefault(e => e is ItemsView || e is ListView);
            var items = Items(view).Cast<object>().ToList();
            if (number < 1 || number > items.Count) throw new ArgumentException($"there is no item {number}");
            if (view is SelectableItemsView selectable) selectable.SelectedItem = items[number - 1];
            else ((ListView)view).SelectedItem = items[number - 1];
        }

        static void Swipe(Element element, SwipeDirection direction)
        {
            foreach (var view in Around(element))
                foreach (var swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                    if (swipe.Direction.HasFlag(direction)) { swipe.SendSwiped(view, direction); return; }
            Print("(nothing moves)");
        }

        static void Pinch(Element element, double scale)
        {
            foreach (var view in Around(element))
                foreach (IPinchGestureController pinch in view.GestureRecognizers.OfType<PinchGestureRecognizer>())
                {
                    // The whole pinch is one start, one update with the full scale, and an end,
                    // all at the view's middle, while a phone sends many small updates. For
                    // example, on a PinchToZoomContainer at scale 1, "pinch name 2" gives scale 2
                    // and shifts the content left and up by half its width and height.
                    var middle = new Point(0.5, 0.5);
                    pinch.SendPinchStarted(view, middle);
                    pinch.SendPinch(view, scale, middle);
                    pinch.SendPinchEnded(view);
                    return;
                }
            Print("(nothing moves)");
        }

        /// <summary>The view, the views inside it, then its parents.</summary>
        static IEnumerable<View> Around(Element element)
        {
            foreach (var e in All(element)) if (e is View v) yield return v;
            for (var e = element.Parent; e != null; e = e.Parent) if (e is View v) yield return v;
        }

        static void Answer(string text)
        {
            if (_dialogs.Count == 0) throw new ArgumentException("no alert is shown");
            var dialog = _dialogs[0];
            if (dialog is AlertArguments alert)
            {
                if (text != alert.Accept && text != alert.Cancel) throw new ArgumentException("the alert has no button " + text);
                _dialogs.RemoveAt(0);
                // The result goes to the awaiting DisplayAlert. Here only "answer" closes an
                // alert; on Android, back also cancels it with false.
                alert.SetResult(text == alert.Accept);
            }
            else
            {
                var sheet = (ActionSheetArguments)dialog;
                if (text != sheet.Cancel && text != sheet.Destruction && !sheet.Buttons.Contains(text)) throw new ArgumentException("the action sheet has no button " + text);
                _dialogs.RemoveAt(0);
                sheet.SetResult(text);
            }
        }
        #endregion

        #region what is shown
        /// <summary>The top popup first, then the page under it.</summary>
        static IEnumerable<Page> Screens()
        {
            foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse()) yield return popup;
            if (_shown != null) yield return _shown;
        }

        static IEnumerable<Element> Children(Element e) => ((IElementController)e).LogicalChildren;

        static IEnumerable<Element> All(Element e) => new[] { e }.Concat(Children(e).SelectMany(All));

        /// <summary>
        /// It and its parents visible, height not 0 (brought to 0 by its height request: the rough
        /// native sizes here may squeeze a view that a phone would show, and a collapsed view keeps
        /// its padding); radio buttons and lists are not opened up.
        /// </summary>
        static IEnumerable<Element> Shown(Element e)
        {
            if (e is VisualElement v && (!v.IsVisible || v.HeightRequest == 0)) return Enumerable.Empty<Element>();
            if (e is RadioButton || e is ItemsView || e is ListView) return new[] { e };
            return new[] { e }.Concat(Children(e).SelectMany(Shown));
        }

        static Element Named(string name) =>
            Screens().SelectMany(All).FirstOrDefault(e => e.StyleId == name) ?? throw new ArgumentException("nothing is called " + name);

        /// <summary>A shown element by x:Name or text, or a toolbar item.</summary>
        public static Element Find(string target)
        {
            foreach (var screen in Screens())
            {
                var found = Shown(screen).FirstOrDefault(e => e.StyleId == target || Text(e) == target);
                if (found != null) return found;
            }
            return _shown?.ToolbarItems.FirstOrDefault(t => t.Text == target || ImageName(t.IconImageSource) == target);
        }

        /// <summary>An element by x:Name, shown or not.</summary>
        public static T Get<T>(string name) where T : Element => RunOnMain(() => (T)Named(name));

        public static object RendererOf(Element element) => _renderers.TryGetValue(element, out var renderer) ? renderer : null;

        public static Android.Views.View NativeOf(Element element) => _natives.TryGetValue(element, out var native) ? native : null;

        static string Text(Element e)
        {
            switch (e)
            {
                case Label label: return label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                case Button button: return button.Text;
                case Image image: return ImageName(image.Source);
                case RadioButton radio: return radio.Content?.ToString();
                default: return null;
            }
        }

        static string ImageName(ImageSource source)
        {
            string name = source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.AbsolutePath : null;
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.Trim();
            // A bare file name is one of the app's drawables: Android shows nothing when the app has none by that name.
            if (source is FileImageSource && Path.GetFileName(name) == name && !Android.Content.Res.Resources.Holds(name)) return null;
            name = Path.GetFileName(name);
            return string.IsNullOrEmpty(name) ? null : name;
        }

        static IEnumerable Items(Element view) =>
            (view as ItemsView)?.ItemsSource ?? (view as ListView)?.ItemsSource ?? Enumerable.Empty<object>();

        static string Name(Element e) => e.StyleId ?? (e as Entry)?.Placeholder ?? e.GetType().Name;

        static string Line(Element e)
        {
            switch (e)
            {
                case Label label:
                    var text = Text(label);
                    return string.IsNullOrWhiteSpace(text) ? null : text;
                case Button button: return $"[{button.Text}]";
                case Entry entry:
                    var value = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    var end = (NativeOf(entry) as EditText)?.GetCompoundDrawablesRelative()[2];
                    return $"{Name(entry)}: {value}" + (end != null ? $" {{{end}}}" : "");
                case SearchBar search: return $"{Name(search)}: {search.Text}";
                case Picker picker:
                    var chosen = picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : picker.Title;
                    var background = (RendererOf(picker) as IStandInRenderer)?.NativeControl?.Background;
                    return $"{Name(picker)}: {chosen} ({string.Join(" | ", picker.Items)})" + (background != null ? $" {{{background}}}" : "");
                case DatePicker date: return $"{Name(date)}: {date.Date:yyyy-MM-dd}";
                case RadioButton radio: return $"({(radio.IsChecked ? "x" : " ")}) {radio.Content}";
                case Image image:
                    var name = ImageName(image.Source);
                    return name == null ? null : $"<{name}>" + (image.Scale != 1 ? $" x{image.Scale.ToString("0.##", CultureInfo.InvariantCulture)}" : "");
                case ActivityIndicator busy: return busy.IsRunning ? "(busy)" : null;
                case CameraView camera: return camera.IsEnabled ? "(camera)" : null;
                case ItemsView _:
                case ListView _:
                    return string.Join(Environment.NewLine, ItemLines(e));
                default: return null;
            }
        }

        /// <summary>One line an item: the texts its ItemTemplate shows for it.</summary>
        static IEnumerable<string> ItemLines(Element view)
        {
            var template = (view as ItemsView)?.ItemTemplate ?? (view as ListView)?.ItemTemplate;
            int number = 0;
            foreach (var item in Items(view))
            {
                number++;
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : template;
                var content = chosen?.CreateContent();
                var root = content is ViewCell cell ? cell.View : content as Element;
                if (root == null) { yield return $"  {number}. {item}"; continue; }
                if (content is Cell c) c.BindingContext = item; else root.BindingContext = item;
                yield return $"  {number}. " + string.Join(" | ", Shown(root).Select(Line).Where(l => l != null));
            }
        }

        static void Attach(Element element)
        {
            if (!(element is VisualElement visual)) return;
            if (_natives.TryGetValue(element, out var native))
            {
                native.Width = (int)Math.Max(0, visual.Width);
                return;
            }
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type != null && typeof(IStandInRenderer).IsAssignableFrom(type))
            {
                // Native views exist only for elements with a registered renderer of this kind or
                // with effects; Android's platform gives every element a renderer and a native
                // view.
                var renderer = (IStandInRenderer)Activator.CreateInstance(type, _activity);
                renderer.SetElement(visual);
                _renderers.Add(element, renderer);
                native = renderer.NativeControl;
            }
            if (visual.Effects.Count > 0)
            {
                native = native ?? (element is Entry ? new EditText(_activity) : new Android.Views.View(_activity));
                // The native width is the Forms width in device-independent units; on Android it
                // is in pixels, Density times as many, for example 600 for a 200-wide Entry.
                native.Width = (int)Math.Max(0, visual.Width);
                visual.EffectControlProvider = new EffectProvider(native);
            }
            if (native != null) _natives.AddOrUpdate(element, native);
        }

        /// <summary>Hands a platform effect the native control, as a renderer does.</summary>
        class EffectProvider : IEffectControlProvider
        {
            readonly Android.Views.View _control;
            public EffectProvider(Android.Views.View control) { _control = control; }

            public void RegisterEffect(Effect effect)
            {
                if (!(effect is PlatformEffect<ViewGroup, Android.Views.View>)) return;
                var type = typeof(PlatformEffect<ViewGroup, Android.Views.View>);
                type.GetProperty("Container").SetValue(effect, new ViewGroup(_control.Context));
                type.GetProperty("Control").SetValue(effect, _control);
            }
        }

        static void LayOut(Page page)
        {
            foreach (var e in All(page)) if (e is VisualElement v) v.IsPlatformEnabled = true;
            // Each screen, popups included, gets the whole screen here; on a phone, the status bar
            // and a NavigationPage's bar take part of it.
            page.Layout(new Rectangle(0, 0, Width, Height));
            page.ForceLayout();
            foreach (var e in All(page)) if (e is Layout layout) layout.ForceLayout();
        }

        static string Render()
        {
            var screen = new StringBuilder();
            if (_shown == null) return "(the app shows nothing)";
            foreach (var page in Screens().Reverse())
            {
                LayOut(page);
                var shown = Shown(page).ToList();
                foreach (var e in shown) Attach(e);
                if (page == _shown)
                {
                    screen.AppendLine($"== {page.GetType().Name} ({_activity.RequestedOrientation}) ==");
                    foreach (var item in page.ToolbarItems) screen.AppendLine($"[{item.Text ?? ImageName(item.IconImageSource)}]");
                }
                else screen.AppendLine($"-- popup {page.GetType().Name} --");
                foreach (var line in shown.Select(Line).Where(l => !string.IsNullOrEmpty(l))) screen.AppendLine(line);
            }
            // Alerts and action sheets are kept in _dialogs and shown here as text, the oldest
            // first, until answered; Android shows them as native dialogs.
            if (_dialogs.FirstOrDefault() is AlertArguments alert)
                screen.AppendLine($"-- alert --{Environment.NewLine}{alert.Title}{Environment.NewLine}{alert.Message}{Environment.NewLine}" + (alert.Accept != null ? $"[{alert.Accept}] " : "") + $"[{alert.Cancel}]");
            else if (_dialogs.FirstOrDefault() is ActionSheetArguments sheet)
                screen.AppendLine($"-- action sheet --{Environment.NewLine}{sheet.Title}{Environment.NewLine}" + string.Join(" ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => $"[{b}]")));
            return screen.ToString().TrimEnd();
        }
        #endregion
    }
}
