using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The library keeps its state in statics (PublicConfig, PublicVar, DownListInfo): run one test at a time.
[assembly: Xunit.v3.Parallelization(Mode = Xunit.Sdk.ParallelMode.None)]

namespace Common.Tests
{
    /// <summary>An HTTP listener on 127.0.0.1 that answers each request with the given handler.</summary>
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public LocalServer(Action<HttpListenerContext> handle)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch { return; }
                    try { handle(context); }
                    finally { context.Response.Close(); }
                }
            }) { IsBackground = true }.Start();
        }

        public static void Send(HttpListenerContext context, byte[] body, string type = "text/plain; charset=utf-8")
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        public static void Send(HttpListenerContext context, string body) => Send(context, Encoding.UTF8.GetBytes(body));

        public static string Body(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public void Dispose() => listener.Close();
    }

    internal static class Support
    {
        /// <summary>A new empty folder under the system's temporary folder.</summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "common-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(seconds)), "timed out");
        }

        /// <summary>Runs a tool to its end and gives what it printed; fails the test when it fails.</summary>
        public static string Run(string tool, string arguments)
        {
            var info = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, tool + " " + arguments + ": " + error.Result);
                return output;
            }
        }

        /// <summary>Makes a media file with ffmpeg, e.g. from its lavfi sources.</summary>
        public static string MakeMedia(string path, string arguments)
        {
            Run("ffmpeg", "-v error -y " + arguments + " \"" + path + "\"");
            return path;
        }

        public static string[] Codecs(string path) =>
            Run("ffprobe", "-v error -show_entries stream=codec_name -of csv=p=0 \"" + path + "\"")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        public static double Duration(string path) =>
            double.Parse(Run("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + path + "\""),
                System.Globalization.CultureInfo.InvariantCulture);
    }
}
