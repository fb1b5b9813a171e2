using System;

namespace Einvoice.Util
{
    /// <summary>Contains the event data for one file found.</summary>
    public sealed class FileSearchEventArgs : EventArgs
    {
        /// <summary>Gets path of file found.</summary>
        public string FileFound { get; private set; }

        /// <summary>Initializes a new instance of the FileSearchEventArgs class.</summary>
        /// <param name="fileFound">Path of file found.</param>
        internal FileSearchEventArgs(string fileFound)
        {
            // Set only by the search component; the constructor is internal.
            this.FileFound = fileFound;
        }
    }
}
