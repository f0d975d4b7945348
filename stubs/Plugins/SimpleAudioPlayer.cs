// Stand-in for Plugin.SimpleAudioPlayer (not served): the phone prints that the sound played and its size.
using System.IO;
using StandIn;

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static SimpleAudioPlayer Current { get; } = new SimpleAudioPlayer();
    }

    public class SimpleAudioPlayer
    {
        long _length;

        public bool Load(Stream audioStream)
        {
            var copy = new MemoryStream();
            audioStream.CopyTo(copy);
            _length = copy.Length;
            return true;
        }

        public void Play() => Phone.Print($"(sound played: {_length} bytes)");
    }
}
