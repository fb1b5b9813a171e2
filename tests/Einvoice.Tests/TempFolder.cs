/*
 * Gives each test its own uniquely named empty folder under the system temp folder and deletes it,
 * with its contents, on Dispose. File only builds a path inside the folder; it creates nothing.
 */
using System;
using System.IO;

namespace Einvoice.Tests
{
    /// <summary>A new empty folder under the temp folder, removed on Dispose.</summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// A new GUID written as 32 hex digits keeps instances apart, even when tests run in
        /// parallel.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "einvoice-tests-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            // An IOException, such as one caused by a file still held open, is ignored so that
            // cleanup cannot fail a test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
