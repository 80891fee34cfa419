// Stand-in for the Unity engine (it cannot be had here): player settings, device facts, the clock,
// the log and WWW, each doing the real work on this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Only three desktop players exist here, while Unity's RuntimePlatform has many more values,
    /// such as Android and IPhonePlayer. Platform checks can therefore only ever see these three.
    /// </summary>
    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// The version of the program that hosts the game.
        /// </summary>
        public static string version
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version.ToString(); }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the working folder, so values last across launches.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string Path = "PlayerPrefs.json";

        private static Dictionary<string, int> Load()
        {
            return File.Exists(Path)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(Path))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Load().TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Each call rereads and rewrites PlayerPrefs.json straight away. Unity instead keeps
        /// values in memory and writes them to disk on PlayerPrefs.Save or when the app quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(Path, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        public static float realtimeSinceStartup
        {
            get { return (float)Clock.Elapsed.TotalSeconds; }
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    /// <summary>
    /// POSTs its bytes at once; error is set when the request fails or the answer is not 2xx.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Task _request;

        public WWW(string url, byte[] postData)
        {
            ByteArrayContent content = new ByteArrayContent(postData);
            content.Headers.ContentType = new("application/x-www-form-urlencoded");
            _request = Send(url, content);
        }

        private async Task Send(string url, HttpContent content)
        {
            try
            {
                using HttpResponseMessage response = await Client.PostAsync(url, content, _cancel.Token);
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public string error { get; private set; }

        public void Dispose()
        {
            _cancel.Cancel();
        }
    }
}
