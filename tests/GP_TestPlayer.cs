/*
 * Sets up one shared program run for the tests and gives them helpers to drive and inspect it. The
 * static constructor prepares a temporary working folder, starts the version server on a local
 * port, publishes its address through an environment variable, registers the scenes and loads the
 * Lobby, in that order. Tests then change the served version with ServeVersion, send commands or
 * packets, and read back what is shown, sprite names, the character position or the active scene.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allavex.BlockCoding.BrainBlockMode.Tests
{
    /// <summary>
    /// Runs the program as the start does, once for all tests (the scripts share static state): a
    /// working folder with Assets/StreamingAssets/Version.csv (1) and an Updater.exe, the version
    /// API stand-in on a free local port serving programs.json there, then the Lobby.
    /// </summary>
    internal static class GP_TestPlayer
    {
        /// <summary>
        /// A new temporary folder is created on each run; the constructor also makes it the current
        /// directory.
        /// </summary>
        internal static readonly string Folder = Directory.CreateTempSubdirectory("brainblock").FullName;
        internal static readonly string ProgramsFile = Path.Combine(Folder, "programs.json");
        internal static readonly string VersionHost;

        static GP_TestPlayer()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "Assets", "StreamingAssets"));
            File.WriteAllText(Path.Combine(Folder, "Assets", "StreamingAssets", "Version.csv"), "1\n");
            // The script creates a file named "updated" in its current directory when run, so
            // tests can tell whether it ran.
            File.WriteAllText(Path.Combine(Folder, "Updater.exe"), "#!/bin/sh\ntouch updated\n");
            File.SetUnixFileMode(Path.Combine(Folder, "Updater.exe"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            // Written before the server starts, so programs.json already exists when the server is
            // given its path.
            ServeVersion("1");
            Directory.SetCurrentDirectory(Folder);

            // Port 0 makes the system pick a free port; the listener is stopped so the server can
            // bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(() => VersionServer.Program.Main(new[] { $"http://127.0.0.1:{port}/", ProgramsFile })) { IsBackground = true }.Start();
            // Waits up to 10 seconds for the server to accept connections; the result is not
            // checked.
            Until(() => Connects(port), 10);
            VersionHost = $"http://127.0.0.1:{port}";
            // Set before any scene loads, so code that reads this variable during loading sees the
            // server's address.
            Environment.SetEnvironmentVariable("VERSION_API_HOST", VersionHost);

            GP_Scenes.Register();
            Load("Lobby");
        }

        internal static void ServeVersion(string version)
        {
            // The version is inserted without escaping, so ServeVersion("2") gives
            // {"programPlatform":"Windows","versions":[{"version":"2"}]}.
            File.WriteAllText(ProgramsFile, "{\"programPlatform\":\"Windows\",\"versions\":[{\"version\":\"" + version + "\"}]}");
        }

        static bool Connects(int port)
        {
            try
            {
                using TcpClient client = new TcpClient("127.0.0.1", port);
                // Any completed connection means the server is listening; a refused one raises
                // SocketException.
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        internal static void Load(string scene) => Command("load " + scene);

        internal static void Command(string line) => GP_Player.Command(line);

        internal static void Packet(string packet, float seconds) =>
            Engine.Run(seconds, () => GP_BrainBlockManager.Instance.Func_PacketReceive(packet));

        internal static bool Shown(string name) => GP_Player.Find(name) != null;

        /// <summary>
        /// Throws if the object is not found, so check Shown first.
        /// </summary>
        internal static string Sprite(string name) => GP_Player.Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name;

        internal static string Position() => ((RectTransform)GP_Player.Find("Character").transform).anchoredPosition.ToString();

        internal static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        /// <summary>Runs frames until the condition holds or the time is up; the condition then.</summary>
        internal static bool Until(Func<bool> condition, float seconds)
        {
            // Wall-clock time, not game time, bounds the wait.
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
            {
                Engine.Run(0.05f);
            }
            // Rechecked so a condition met on the last frame is reported as true.
            return condition();
        }
    }
}
