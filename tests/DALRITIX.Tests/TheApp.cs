using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using DALRITIX.Droid;
using DALRITIX.Model;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALRITIX.Tests
{
    /// <summary>
    /// The app as MainActivity starts it on the phone stand-in, against one catalogue server
    /// stand-in for the test run on a free loopback port. Each test starts the activity afresh
    /// with an empty data folder; a test that changes the server's data puts it back.
    /// </summary>
    public static class TheApp
    {
        public static readonly string Uploads = Directory.CreateTempSubdirectory("dalritix-uploads").FullName;

        static readonly Lazy<string> _server = new Lazy<string>(() =>
        {
            var server = CatalogServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--uploads", Uploads });
            server.StartAsync().GetAwaiter().GetResult();
            return server.Urls.First();
        });

        public static string Server => _server.Value;

        public static readonly HttpClient Http = new HttpClient();

        /// <summary>Starts the activity; the app's statics start as in a new process.</summary>
        public static string Start(bool freshData = true)
        {
            var root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "photos"))) root = Path.GetDirectoryName(root);
            Environment.SetEnvironmentVariable("DALRITIX_SERVER", Server);
            Environment.SetEnvironmentVariable("DALRITIX_PHOTOS", Path.Combine(root, "stubs", "photos"));
            if (freshData || Environment.GetEnvironmentVariable("DALRITIX_DATA") == null)
                Environment.SetEnvironmentVariable("DALRITIX_DATA", Directory.CreateTempSubdirectory("dalritix-test").FullName);
            MainPage.COSTCENTREsel = new COSTCENTRE();
            MainPage.METALMASTsel = new METALMAST();
            MainPage.ITEMMASTsel = new ITEMMAST();
            MainPage.SUBITEMMASTsel = new SUBITEMMAST();
            MainPage.DESIGNERsel = new DESIGNER();
            MainPage.NEWDESIGNERsel = new NEWSDESIGNER();
            GalleryItem.ShareLinks.Clear();
            return Phone.Start(typeof(MainActivity));
        }

        public static string Send(string command) => Phone.Send(command);

        /// <summary>Picks the user, types the password and taps Sign In.</summary>
        public static string TapSignIn(string user = "ADMIN", string password = "admin123")
        {
            Send("pick txtUserName " + user);
            Send("type txtPwd " + password);
            return Send("tap Sign In");
        }

        /// <summary>Signs in as ADMIN and closes the first sign-in's picture: the search page.</summary>
        public static string SignIn()
        {
            Start();
            TapSignIn();
            return Send("back");
        }

        /// <summary>Signs in and searches the live stock: 1001 (picture), 1002 (none), 3101 (picture).</summary>
        public static string SearchLive()
        {
            SignIn();
            return Send("tap SEARCH");
        }

        /// <summary>Runs action with the pages it builds pointed at a loopback port where no server listens.</summary>
        public static void ServerDown(Action action)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Methods.Server = "http://" + listener.LocalEndpoint;
            listener.Stop();
            try { action(); }
            finally { Methods.Server = Server; }
        }

        /// <summary>The server's answer to a GET on its API.</summary>
        public static string Api(string path) => Http.GetStringAsync(Server + "/cattest/" + path).Result;
    }
}
