/*
 * Runs vendor_server.py with python3 and sets it as the process-wide default proxy, so requests
 * for the vendor host reach the local server. Dispose restores the saved proxy and kills the
 * server. The second test points the proxy at a closed port to check the offline results.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace GalbeRa.Tests
{
    public class OnlineTests : IDisposable
    {
        IWebProxy systemProxy = WebRequest.DefaultWebProxy;

        Process server;

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = systemProxy;
            if (server != null)
            {
                server.Kill();
            }
        }

        // stubs/vendor_server.py, set as the proxy as the system's proxy setting would
        [Fact]
        public void FetchesTheIPAndVersionFromTheVendor()
        {
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "vendor_server.py") + "\" 1.0 0");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // The server's first output line is "listening on " plus host and port; reading it
            // also waits until the server is up.
            WebRequest.DefaultWebProxy = new WebProxy("http://" + server.StandardOutput.ReadLine().Substring("listening on ".Length));

            Assert.True(Online.CheckForInternetConnection());
            // The local server answers with the loopback address it sees the client come from.
            Assert.Equal("127.0.0.1", Online.Get("http://vendor.example/cart/get_ip/get_ip.php"));
            Assert.Equal("1.0", Online.Get("http://www.vendor.example/minotix_ver/pmdg737reboot_updatescheck.txt"));
        }

        [Fact]
        public void NothingListeningIsOffline()
        {
            // Port 0 takes a free port from the system; stopping the listener leaves it closed, so
            // connections are refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

            Assert.False(Online.CheckForInternetConnection());
            // The refused connection raises WebException, which Get turns into an empty string.
            Assert.Equal("", Online.Get("http://127.0.0.1:" + port + "/"));
        }
    }
}
