/*
 * Builds a request URL by appending the caller's parameter to a fixed base path, sends it through
 * WebRequest with default credentials, and returns the whole response body as a string. Any
 * exception, including the WebException that GetResponse throws for an error status, yields the
 * quoted text "0" instead.
 */
using System;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.IO;

namespace DALRITIX.Model
{
    /// <summary>
    /// Fetches text from the web service at the base URL below: DALRITIX_SERVER when set, else the
    /// address written here.
    /// </summary>
    class Methods
    {
        public static string Server = Environment.GetEnvironmentVariable("DALRITIX_SERVER") ?? "http://203.0.113.10:4081";
        /// <summary>
        /// URL is fixed from Server when each instance is constructed, so changing Server
        /// afterwards affects only Methods instances created later.
        /// </summary>
        public string URL = Server + "/cattest/";
        public HttpClient client = new HttpClient();

        public HttpResponseMessage response;

        public HttpContent content;

        public string UrlParameters { get; set; }

        public string GetApi(string Parameter)
        {
            try
            {
                // Parameter is appended exactly as given, with no separator added, so "items?id=5"
                // produces .../cattest/items?id=5.
                string finalUrl = URL + Parameter;

                WebProxy myWebProxy = new WebProxy(finalUrl, true);
                myWebProxy.Credentials = CredentialCache.DefaultCredentials;

                WebRequest request = WebRequest.Create(finalUrl);
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Proxy = myWebProxy;
                using WebResponse response = request.GetResponse();
                using StreamReader reader = new StreamReader(response.GetResponseStream());
                return reader.ReadToEnd();

            }
            catch (Exception)
            {
                // This returns the three characters quote, 0, quote, so a caller cannot tell a
                // failure from a server that replied with that same text.
                return "\"0\"";
            }
        }
    }
}
