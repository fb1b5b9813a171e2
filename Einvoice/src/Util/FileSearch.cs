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
        /// Set when the current search is cancelled; each worker checks its own cancellation.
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
            // New lists on each start; a previous worker that is still running stops at its own
            // cancellation and writes only to the lists it was started with.
            this.filesFound = new List<string>();
            this.skippedPaths = new List<string>();

            this.worker = new BackgroundWorker();
            this.worker.DoWork += this.findFiles;
            this.worker.RunWorkerCompleted += this.worker_RunWorkerCompleted;
            this.worker.WorkerSupportsCancellation = true;

            this.worker.RunWorkerAsync(Tuple.Create(folderPath, pattern, this.filesFound, this.skippedPaths));
        }

        /// <summary>Cancel searching.</summary>
        public void CancelSearch()
        {
            if (this.worker != null)
            {
                this.worker.CancelAsync();
                this.worker.Dispose();
            }

            // The worker stops at its CancellationPending; this flag keeps FinishedSearch from being
            // raised.
            this.cancel = true;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled search, or a worker of an earlier search, raises no FinishedSearch event.
            if (!this.cancel && sender == this.worker)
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
            var arguments = (Tuple<string, string, List<string>, List<string>>)e.Argument;

            this.findFilesInFolder((BackgroundWorker)sender, arguments.Item3, arguments.Item4, arguments.Item1, arguments.Item2);
        }

        private void findFilesInFolder(BackgroundWorker search, List<string> filesFound, List<string> skippedPaths, string folder, string pattern)
        {
            if (search.CancellationPending)
            {
                return;
            }

            try
            {
                // GetFiles matches only the current folder; subfolders are handled by recursion
                // below.
                foreach (string filePath in Directory.GetFiles(folder, pattern))
                {
                    filesFound.Add(filePath);

                    if (search.CancellationPending)
                    {
                        return;
                    }

                    // Found is raised on the worker thread, so handlers must marshal to the UI
                    // themselves.
                    this.onFound(filePath);
                }

                foreach (string subDir in Directory.GetDirectories(folder))
                {
                    this.findFilesInFolder(search, filesFound, skippedPaths, subDir, pattern);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // A denied folder stops the search inside it, including files already listed there
                // and its other subfolders.
                skippedPaths.Add(folder);
            }
            catch (IOException)
            {
                // So does a folder that cannot be read (removed meanwhile, path too long).
                skippedPaths.Add(folder);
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
