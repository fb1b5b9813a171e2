using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace Einvoice.Util
{
    /// <summary>Support component for search files in folder and his subfolders.</summary>
    public sealed class FileSearch : IDisposable
    {
        #region private members

        /// <summary>
        /// Written by the UI thread and read by the worker thread without synchronization.
        /// </summary>
        private bool cancel;

        private BackgroundWorker worker;

        private List<string> filesFound;

        private List<string> skippedPaths;

        #endregion private members

        /// <summary>Occurs after search is finished</summary>
        public event EventHandler<FileSearchAllEventArgs> FinishedSearch;

        /// <summary>Occurs if one file is found</summary>
        public event EventHandler<FileSearchEventArgs> Found;

        /// <summary>Start the search for specified files.</summary>
        /// <param name="folderPath">Path of the folder to search.</param>
        /// <param name="pattern">Filename pattern to search.</param>
        public void StartSearch(string folderPath, string pattern)
        {
            this.cancel = false;
            // New lists on each start; a previous worker that is still running would keep writing
            // to the old lists.
            this.filesFound = new List<string>();
            this.skippedPaths = new List<string>();

            this.worker = new BackgroundWorker();
            this.worker.DoWork += this.findFiles;
            this.worker.RunWorkerCompleted += this.worker_RunWorkerCompleted;
            this.worker.WorkerSupportsCancellation = true;

            this.worker.RunWorkerAsync(Tuple.Create(folderPath, pattern));
        }

        /// <summary>Cancel searching.</summary>
        public void CancelSearch()
        {
            if (this.worker != null)
            {
                this.worker.CancelAsync();
                this.worker.Dispose();
            }

            // Set after CancelAsync; the search checks this flag and ignores the worker's
            // CancellationPending.
            this.cancel = true;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled search raises no FinishedSearch event.
            if (!this.cancel)
            {
                var finishedSearchCopy = this.FinishedSearch;
                if (finishedSearchCopy != null)
                {
                    finishedSearchCopy(this, new FileSearchAllEventArgs(new ReadOnlyCollection<String>(this.filesFound), new ReadOnlyCollection<String>(this.skippedPaths)));
                }
            }
        }

        private void findFiles(object sender, DoWorkEventArgs e)
        {
            var files = (Tuple<string, string>)e.Argument;

            this.findFilesInFolder(files.Item1, files.Item2);
        }

        private void findFilesInFolder(string folder, string pattern)
        {
            if (this.cancel)
            {
                return;
            }

            try
            {
                // GetFiles matches only the current folder; subfolders are handled by recursion
                // below.
                foreach (string filePath in Directory.GetFiles(folder, pattern))
                {
                    this.filesFound.Add(filePath);

                    if (this.cancel)
                    {
                        return;
                    }

                    // Found is raised on the worker thread, so handlers must marshal to the UI
                    // themselves.
                    this.onFound(filePath);
                }

                foreach (string subDir in Directory.GetDirectories(folder))
                {
                    this.findFilesInFolder(subDir, pattern);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // A denied folder stops the search inside it, including files already listed there
                // and its other subfolders.
                this.skippedPaths.Add(folder);
            }
        }

        private void onFound(string fileFound)
        {
            var foundCopy = this.Found;
            if (foundCopy != null)
            {
                foundCopy(this, new FileSearchEventArgs(fileFound));
            }
        }

        #region IDisposable Members

        /// <summary>Dispose inner ressources</summary>
        public void Dispose()
        {
            if (this.worker != null)
            {
                this.worker.Dispose();
            }
        }

        #endregion IDisposable Members
    }
}
