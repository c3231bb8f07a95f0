/*
 * Decides whether to report an update at start-up. IsUpdateAvailable reads the saved settings and
 * asks NewerVersionAvailable only when checking is enabled. NewerVersionAvailable compares a date
 * read from the release server with the build time of the installed .dll. Any failure counts as no
 * update.
 */
namespace EvviRex.ModelConverterX
{
    using System;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;

    public class CheckForUpdate
    {
        public static bool IsUpdateAvailable()
        {
            ModelConverterXSettings recordSettings = new ModelConverterXSettings();
            if (recordSettings.CheckForUpdateAtStartUp == true)
            {
                if (NewerVersionAvailable() == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private static bool NewerVersionAvailable()
        {
            try
            {
                WebRequest webRequest = WebRequest.Create("http://www.release-server.example/latest-release/lastRev");
                webRequest.Timeout = 15000; // 15 Seconds
                StreamReader readLastVersion = new StreamReader(webRequest.GetResponse().GetResponseStream());
                // The server's first line must parse as a date; if it doesn't, the exception goes
                // to the catch and the result is false.
                DateTime latestVersion = Convert.ToDateTime(readLastVersion.ReadLine());
                // The installed build time is the last-write time of the executable's .dll twin,
                // for example app.exe gives app.dll.
                DateTime installedVersion = File.GetLastWriteTime(Path.ChangeExtension(Application.ExecutablePath, ".dll"));
                if (latestVersion > installedVersion)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Error in communication with the version server
                return false;
            }
        }
    }
}
