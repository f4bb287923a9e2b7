// Stand-in for the Unity engine: media, screen, time and application services, kept plain. Art and
// sound are blank placeholders: a Sprite or an AudioClip is a name (and a clip has a length).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    // Keeps what it would play: the clip, whether it plays, and every clip started, in order.
    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// In Unity, isPlaying turns false when the clip ends. Here clips never end, so only Pause
        /// or Stop clear it.
        /// </summary>
        public bool isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }
        /// <summary>
        /// Unity starts the clip at the given dspTime. This stub ignores the time and plays at
        /// once.
        /// </summary>
        public void PlayScheduled(double time) { Play(); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }

    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return FormattableString.Invariant($"(x:{x:0.000}, y:{y:0.000}, width:{width:0.000}, height:{height:0.000})"); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public override string ToString() { return FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})"); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static event Func<bool> wantsToQuit;
        public static bool hasQuit { get; private set; }
        /// <summary>
        /// Unity gives a per-application data folder. Here it is the current working directory.
        /// </summary>
        public static string persistentDataPath = Directory.GetCurrentDirectory();
        public static string dataPath = Directory.GetCurrentDirectory();

        // Quits only when no wantsToQuit handler says no.
        public static void Quit()
        {
            foreach (Func<bool> handler in wantsToQuit?.GetInvocationList() ?? new Delegate[0])
                if (!handler())
                    return;
            hasQuit = true;
        }

        internal static void Reset()
        {
            wantsToQuit = null;
            hasQuit = false;
        }
    }

    // A GET through HttpClient for http(s), which honours the usual proxy settings; file:// and
    // jar:file://ARCHIVE!/ENTRY read the file or the zip entry.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[], string)> request;

        public WWW(string url)
        {
            request = url.StartsWith("http") ? Get(url) : Task.FromResult(Read(url));
        }

        public bool isDone => request.IsCompleted;
        public byte[] bytes => request.Result.Item1;
        public string error => request.Result.Item2;
        internal bool Wait(TimeSpan timeout) { return request.Wait(timeout); }

        static async Task<(byte[], string)> Get(string url)
        {
            try
            {
                var response = await client.GetAsync(url);
                var body = await response.Content.ReadAsByteArrayAsync();
                return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }

        static (byte[], string) Read(string url)
        {
            try
            {
                if (!url.StartsWith("jar:"))
                    return (File.ReadAllBytes(url.Substring("file://".Length)), null);
                var parts = url.Substring("jar:file://".Length).Split("!/", 2);
                using (var archive = ZipFile.OpenRead(parts[0]))
                using (var entry = archive.GetEntry(parts[1]).Open())
                using (var copy = new MemoryStream())
                {
                    entry.CopyTo(copy);
                    return (copy.ToArray(), null);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }
    }
}
