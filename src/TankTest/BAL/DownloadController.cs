/*
 * Passes download records between callers and DownloadProxy unchanged. Reading returns the
 * recorded downloads, and saving hands one download to the proxy.
 */
using System.Collections.Generic;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class DownloadController
    {
        /// <summary>
        /// Every recorded download, newest first.
        /// </summary>
        public static List<Download> GetData()
        {
            return DownloadProxy.GetData();
        }

        public static void Save(IDownload download)
        {
            DownloadProxy.Save(download);
        }
    }
}
