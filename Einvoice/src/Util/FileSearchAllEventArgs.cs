using System;
using System.Collections.ObjectModel;

namespace Einvoice.Util
{
    /// <summary>Contains the event data for all found, succesful finish of search.</summary>
    public sealed class FileSearchAllEventArgs : EventArgs
    {
        /// <summary>Gets path of files found.</summary>
        public ReadOnlyCollection<string> FilesFound { get; private set; }

        /// <summary>Gets skipped paths because of UnauthorizedAccessException or IOException.</summary>
        public ReadOnlyCollection<string> SkippedPaths { get; private set; }

        /// <summary>Initializes a new instance of the FileSearchAllEventArgs class.</summary>
        /// <param name="filesFound">Path of files found.</param>
        /// <param name="skippedPaths">Skipped paths because of UnauthorizedAccessException or IOException.</param>
        public FileSearchAllEventArgs(ReadOnlyCollection<string> filesFound, ReadOnlyCollection<string> skippedPaths)
        {
            // Both collections are read-only views over the search's lists, so a later search does
            // not change them.
            FilesFound = filesFound;
            SkippedPaths = skippedPaths;
        }
    }
}
