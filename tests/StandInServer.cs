/*
 * Runs the server as a child dotnet process for a test collection, captures its output into a
 * shared log, and reads its address from the startup line before any test runs. Tests reach it
 * through Url and GAME_STANDIN_URL, poll the log with WaitLogged, and can post switches with
 * Admin. Dispose clears the variable and ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the server stand-in (stubs/Server, built beside the tests) on a free loopback port for the tests of a
    /// collection and points the game at it through GAME_STANDIN_URL.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process _process;
        private readonly StringWriter _log = new StringWriter();

        public string Url { get; private set; }

        public string Log
        {
            get { lock (_log) { return _log.ToString(); } }
        }

        public StandInServer()
        {
            // From a BaseDirectory such as tests/bin/Debug/net10.0/, the parent is Debug, so the
            // server comes from the same configuration, and four levels up is the root.
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            string dll = Path.Combine(root, "stubs/Server/bin", configuration, "net10.0/GameServerStandIn.dll");
            // Port 0 lets the OS pick a free port, and the real one is parsed from the server's
            // listening message.
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:0 --data \"{Path.Combine(root, "src/Data")}\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            });
            var listening = new ManualResetEventSlim();
            DataReceivedEventHandler read = (s, e) =>
            {
                if (e.Data == null) return;
                // Output and error handlers run on other threads, hence the lock around every use
                // of _log.
                lock (_log) { _log.WriteLine(e.Data); }
                Match m = Regex.Match(e.Data, @"Now listening on: (http://127\.0\.0\.1:\d+)");
                if (m.Success)
                {
                    Url = m.Groups[1].Value;
                    listening.Set();
                }
            };
            _process.OutputDataReceived += read;
            _process.ErrorDataReceived += read;
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Assert.True(listening.Wait(TimeSpan.FromSeconds(30)), "the server stand-in did not start:\n" + Log);
            Environment.SetEnvironmentVariable("GAME_STANDIN_URL", Url);
        }

        // The server stand-in's switches for tests (README): POST /admin/{what}.
        public void Admin(string what, string json)
        {
            using (var client = new HttpClient())
            {
                client.PostAsync(Url + "/admin/" + what, new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            }
        }

        // Waits for a line of the server's log to match.
        public Match WaitLogged(string pattern, float seconds = 5)
        {
            Match match = Regex.Match(Log, pattern);
            // With the default of 5 seconds, this is up to 50 rereads of the whole log, 100 ms
            // apart.
            for (int waited = 0; waited < seconds * 10 && !match.Success; waited++)
            {
                Thread.Sleep(100);
                match = Regex.Match(Log, pattern);
            }
            Assert.True(match.Success, "the server did not log: " + pattern + "\n" + Log);
            return match;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_STANDIN_URL", null);
            if (!_process.HasExited)
            {
                _process.Kill(true);
            }
            _process.Dispose();
        }
    }

    /// <summary>
    /// One StandInServer is created before the collection's first test and disposed after its last.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<StandInServer>
    {
    }
}
