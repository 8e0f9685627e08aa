/*
 * Fetches text over HTTP with WebClient and reports whether the vendor site answers. Only
 * WebException is caught: Get then returns an empty string and the connection check returns false.
 * IP and CurrentVersion are shared fields for fetched values and are not set here.
 */
using System.IO;
using System.Net;

namespace GalbeRa
{
    public static class Online
    {
        public static string IP = "";

        public static string CurrentVersion = "";

        // The trimmed body of the answer, or an empty string when the request fails
        public static string Get(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Trimming drops a trailing newline, so an answer like 1.0 compares directly.
                    return client.DownloadString(url).Trim();
                }
            }
            catch (WebException)
            {
                return "";
            }
        }

        public static bool CheckForInternetConnection()
        {
            try
            {
                // The stream is opened and closed unread; only a successful open matters.
                using (WebClient client = new WebClient())
                using (Stream stream = client.OpenRead("http://www.vendor.example/"))
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
