using System.Collections.Generic;
using System.IO;

namespace Einvoice.Util
{
    /// <summary>Supports scheduling files to delete if laterly will be those files unused.</summary>
    public static class DeleteScheduler
    {
        /// <summary>
        /// Static, in-memory, and not thread-safe; the list is lost when the process ends.
        /// </summary>
        private static readonly List<string> filesScheduledToDelete = new List<string>();

        /// <summary>Try delete file immediately or Schedule to delete later, for example at a time of start of application.</summary>
        /// <param name="filePath">Path of file to delete.</param>
        public static void TryDeleteFileOrSchedule(string filePath)
        {
            bool deleted = Util.TryDeleteFile(filePath);
            if (!deleted)
            {
                ScheduleFileToDelete(filePath);
            }
        }

        /// <summary>Schedule file to delete, for example at a time of start of application.</summary>
        /// <param name="filePath">Path of file to delete.</param>
        public static void ScheduleFileToDelete(string filePath)
        {
            // Existing entries are retried before the new one is added. Deleted paths are never
            // removed, so the list only grows and every retry walks all entries.
            DeleteScheduledFiles();

            filesScheduledToDelete.Add(filePath);
        }

        /// <summary>Delete scheduled files.</summary>
        public static void DeleteScheduledFiles()
        {
            foreach (var path in filesScheduledToDelete)
            {
                Util.TryDeleteFile(path);
            }
        }
    }
}
