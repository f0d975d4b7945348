using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using DALRITIX.Droid;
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
        static readonly Lazy<string> _server = new Lazy<string>(() =>
        {
            var server = CatalogServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().GetAwaiter().GetResult();
            return server.Urls.First();
        });

        public static string Server => _server.Value;

        public static readonly HttpClient Http = new HttpClient();

        public static string Start()
        {
            var root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "photos"))) root = Path.GetDirectoryName(root);
            Environment.SetEnvironmentVariable("DALRITIX_SERVER", Server);
            Environment.SetEnvironmentVariable("DALRITIX_PHOTOS", Path.Combine(root, "stubs", "photos"));
            Environment.SetEnvironmentVariable("DALRITIX_DATA", Directory.CreateTempSubdirectory("dalritix-test").FullName);
            return Phone.Start(typeof(MainActivity));
        }

        public static string Send(string command) => Phone.Send(command);

        /// <summary>Signs in as ADMIN and closes the first sign-in's picture: the search page.</summary>
        public static string SignIn()
        {
            Start();
            Send("pick txtUserName ADMIN");
            Send("type txtPwd admin123");
            Send("tap Sign In");
            return Send("back");
        }

        /// <summary>The server's answer to a GET on its API, as the app reads it.</summary>
        public static string Api(string path) => Http.GetStringAsync(Server + "/cattest/" + path).Result;
    }
}
