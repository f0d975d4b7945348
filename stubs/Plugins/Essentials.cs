// Stand-in for Xamarin.Essentials (served, but off a phone it throws): preferences in a file in the
// app's data folder, shares the phone prints, the cache folder and the phone's screen.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only bool values can be read and written here, while Xamarin.Essentials also has overloads
    /// for strings, numbers and dates.
    /// </summary>
    public static class Preferences
    {
        static string FilePath => Path.Combine(Phone.DataDir, "preferences.json");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static bool Get(string key, bool defaultValue) => Load().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void Set(string key, bool value)
        {
            var all = Load();
            all[key] = value.ToString();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
        public string Title { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public class ShareMultipleFilesRequest
    {
        public string Title { get; set; }
        public List<ShareFile> Files { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Phone.Print($"(share: {request.Title}: {request.Uri})");
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareMultipleFilesRequest request)
        {
            Phone.Print($"(share: {request.Title}: {string.Join(", ", request.Files.Select(f => f.FullPath))})");
            return Task.CompletedTask;
        }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Phone.CacheDir;
    }

    /// <summary>
    /// This display info carries only Height, unlike Xamarin.Essentials, whose DisplayInfo also
    /// gives width, density, orientation and rotation.
    /// </summary>
    public struct DisplayInfo
    {
        public double Height { get; set; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The phone's screen in pixels.</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo { Height = Phone.Height * Phone.Density };
    }
}
