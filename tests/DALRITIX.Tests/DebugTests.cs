using System;
using System.Linq;
using StandIn;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace DALRITIX.Tests
{
    public class DebugTests
    {
        readonly ITestOutputHelper _o;
        public DebugTests(ITestOutputHelper o) { _o = o; }
        [Fact]
        public void Dump()
        {
            TheApp.SignIn();
            TheApp.Send("swipe MyDraggableView up");
            foreach (var n in new[] { "MyDraggableView" })
            {
                var e = Phone.Get<VisualElement>(n);
                _o.WriteLine($"{n}: vis={e.IsVisible} bounds={e.Bounds} hr={e.HeightRequest} ticker={Xamarin.Forms.Internals.Ticker.Default.SystemEnabled}");
                System.Threading.Thread.Sleep(1500); _o.WriteLine($"later hr={e.HeightRequest} h={e.Height}"); _o.WriteLine(TheApp.Send("back"));
                for (var p = e.Parent as VisualElement; p != null; p = p.Parent as VisualElement) _o.WriteLine($"   {p.GetType().Name} {p.IsVisible} {p.Bounds}");
            }
        }
    }
}
