// Stand-in for Xam.Plugin.Connectivity (not served): the phone's network, on until `network off`.
using StandIn;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected => Phone.IsConnected;
    }
}
