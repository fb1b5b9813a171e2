/*
 * Tests Einvoice.Util helpers and CertService. It covers XML serialization to files, enum
 * descriptions, exception text, range clamping, reading streams and deleting files at once or on a
 * schedule. It also covers the asynchronous FileSearch with its Found and FinishedSearch events,
 * cancellation and restarts, and finding certificates by name. FileSearch tests wait on their
 * events with 10-second timeouts and sleep briefly before checking, so that events arriving late
 * would still show up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Einvoice.Cert;
using Xunit;
using U = Einvoice.Util.Util;

namespace Einvoice.Tests.Core
{
    public class UtilTests
    {
        /// <summary>
        /// Red has a Description and Blue has none, so GetEnumDescription must fall back to the
        /// member name.
        /// </summary>
        public enum Colour
        {
            [Description("Dark red")]
            Red,
            Blue
        }

        public class Sample
        {
            public string Name { get; set; }
            public Einvoice.Util.Rect<int> Box { get; set; }
        }

        [Fact]
        public void XmlFileRoundTrip()
        {
            using (var folder = new TempFolder())
            {
                // The "sub" folder does not exist yet, so SerializeToXmlFile has to create it; the
                // Slovak text checks the encoding round trip.
                var path = Path.Combine(folder.Path, "sub", "sample.xml");
                U.SerializeToXmlFile(new Sample { Name = "žltý kôň", Box = new Einvoice.Util.Rect<int>(1, 2, 3, 4) }, path);

                var loaded = U.DeserializeFromXmlFile<Sample>(path);

                Assert.Equal("žltý kôň", loaded.Name);
                // Bottom comes from the fourth constructor argument.
                Assert.Equal(4, loaded.Box.Bottom);
                // The file begins directly with the root element, with no XML declaration before
                // it.
                Assert.StartsWith("<Sample", File.ReadAllText(path));
            }
        }

        [Fact]
        public void SmallHelpers()
        {
            Assert.Equal("Dark red", U.GetEnumDescription(Colour.Red));
            Assert.Equal("Blue", U.GetEnumDescription(Colour.Blue));

            var text = U.BuildExceptionText(new InvalidOperationException("outer", new IOException("inner")));
            // Each exception in the inner chain takes its own line as "[TypeName] message", each
            // line preceded by a newline.
            Assert.Equal(Environment.NewLine + "[InvalidOperationException] outer" + Environment.NewLine + "[IOException] inner", text);
            Assert.Equal("Exception information are not available.", U.BuildExceptionText(null));

            // Values are clamped to the range, but NaN becomes 0 even though 0 lies below the
            // minimum of 0.5.
            Assert.Equal(0d, U.GetValueInRange(double.NaN, 0.5, 1));
            Assert.Equal(0.5, U.GetValueInRange(0.1, 0.5, 1));
            Assert.Equal(1, U.GetValueInRange(7, 0, 1));

            var bytes = new byte[20000];
            // Seeded, so the same 20000 bytes are read back on every run.
            new Random(1).NextBytes(bytes);
            Assert.Equal(bytes, U.ReadStreamToEnd(new MemoryStream(bytes)));
        }

        [Fact]
        public void FilesAreDeletedNowOrWhenScheduled()
        {
            using (var folder = new TempFolder())
            {
                var free = folder.File("free.tmp");
                var locked = folder.File("locked.tmp");
                File.WriteAllText(free, "x");
                File.WriteAllText(locked, "x");
                Assert.True(U.TryDeleteFile(free));
                Assert.False(File.Exists(free));
                // TryDeleteFile also reports success when the file is already gone.
                Assert.True(U.TryDeleteFile(free));

                Directory.CreateDirectory(folder.File("dir"));
                // A directory is not deleted by TryDeleteFile.
                Assert.False(U.TryDeleteFile(folder.File("dir")));
                Einvoice.Util.DeleteScheduler.TryDeleteFileOrSchedule(folder.File("dir"));
                Directory.Delete(folder.File("dir"));
                // The scheduled directory is replaced by a file at the same path, and
                // DeleteScheduledFiles removes that file, so the schedule is kept by path.
                File.WriteAllText(folder.File("dir"), "now a file");
                Einvoice.Util.DeleteScheduler.DeleteScheduledFiles();
                Assert.False(File.Exists(folder.File("dir")));
            }
        }

        [Fact]
        public void FileSearchFindsFilesInSubfoldersAndCancelEndsSilently()
        {
            using (var folder = new TempFolder())
            {
                Directory.CreateDirectory(folder.File("a/b"));
                File.WriteAllText(folder.File("one.pdf"), "");
                File.WriteAllText(folder.File("a/b/two.pdf"), "");
                File.WriteAllText(folder.File("a/note.txt"), "");

                var found = new List<string>();
                IList<string> finished = null;
                var done = new ManualResetEventSlim();
                using (var search = new Einvoice.Util.FileSearch())
                {
                    // Found can fire on a worker thread, so the list is locked.
                    search.Found += (s, e) => { lock (found) found.Add(e.FileFound); };
                    search.FinishedSearch += (s, e) => { finished = e.FilesFound; done.Set(); };
                    search.StartSearch(folder.Path, "*.pdf");
                    Assert.True(done.Wait(10000));
                }
                // Both the finished list and the Found events report the two PDFs and leave out
                // note.txt; ToNames sorts them, so search order does not matter.
                Assert.Equal(new[] { "one.pdf", "two.pdf" }, ToNames(finished));
                Assert.Equal(new[] { "one.pdf", "two.pdf" }, ToNames(found));

                var cancelled = new ManualResetEventSlim();
                var raised = false;
                using (var search = new Einvoice.Util.FileSearch())
                {
                    // Cancelling from inside Found must suppress FinishedSearch; the 300 ms sleep
                    // gives a late event time to arrive.
                    search.Found += (s, e) => { search.CancelSearch(); cancelled.Set(); };
                    search.FinishedSearch += (s, e) => raised = true;
                    search.StartSearch(folder.Path, "*.pdf");
                    Assert.True(cancelled.Wait(10000));
                    Thread.Sleep(300);
                }
                Assert.False(raised);
            }
        }

        [Fact]
        public void FileSearchRestartedOrMeetingARemovedFolderReportsOnlyWhatItSearched()
        {
            using (var folder = new TempFolder())
            {
                Directory.CreateDirectory(folder.File("old"));
                Directory.CreateDirectory(folder.File("new"));
                File.WriteAllText(folder.File("old/1.pdf"), "");
                File.WriteAllText(folder.File("old/2.pdf"), "");
                File.WriteAllText(folder.File("old/3.pdf"), "");
                File.WriteAllText(folder.File("new/b.pdf"), "");

                // The search is cancelled and started on another folder while its worker still runs.
                var afterRestart = new List<string>();
                var finished = new List<IList<string>>();
                var restarted = false;
                var done = new ManualResetEventSlim();
                using (var search = new Einvoice.Util.FileSearch())
                {
                    search.Found += (s, e) =>
                    {
                        lock (afterRestart)
                        {
                            // Only the first Found triggers the restart; every later file is
                            // recorded and must come from the new folder.
                            if (restarted) { afterRestart.Add(e.FileFound); return; }
                            restarted = true;
                        }
                        search.CancelSearch();
                        search.StartSearch(folder.File("new"), "*.pdf");
                    };
                    search.FinishedSearch += (s, e) => { lock (finished) finished.Add(e.FilesFound); done.Set(); };
                    search.StartSearch(folder.File("old"), "*.pdf");
                    Assert.True(done.Wait(10000));
                    Thread.Sleep(300);
                }
                Assert.Equal(new[] { "b.pdf" }, ToNames(afterRestart));
                // Only the restarted search finishes, and it reports just b.pdf.
                Assert.Single(finished);
                Assert.Equal(new[] { "b.pdf" }, ToNames(finished[0]));

                // A folder removed after it was listed is reported as skipped.
                IList<string> skipped = null;
                done.Reset();
                using (var search = new Einvoice.Util.FileSearch())
                {
                    search.Found += (s, e) =>
                    {
                        // On each file found, the other top folder is deleted. Whichever folder is
                        // searched first, the one still queued vanishes and ends up in
                        // SkippedPaths.
                        var other = folder.File(e.FileFound.StartsWith(folder.File("old")) ? "new" : "old");
                        if (Directory.Exists(other)) Directory.Delete(other, true);
                    };
                    search.FinishedSearch += (s, e) => { skipped = e.SkippedPaths; done.Set(); };
                    search.StartSearch(folder.Path, "*.pdf");
                    Assert.True(done.Wait(10000));
                }
                Assert.Single(skipped);
                Assert.False(Directory.Exists(skipped[0]));
            }
        }

        [Fact]
        public void CertificateIsFoundByNameInThePersonalStore()
        {
            // The test certificate is installed in the personal store and must be found by name
            // together with its private key.
            var certificate = TestCertificate.InstallInStore();

            var found = CertService.GetCertificateByName(TestCertificate.Name);

            Assert.Equal(certificate.Thumbprint, found.Thumbprint);
            Assert.True(found.HasPrivateKey);
            Assert.Contains(CertService.GetSigningCertificates(), c => c.Thumbprint == certificate.Thumbprint);
            // An unknown name gives null.
            Assert.Null(CertService.GetCertificateByName("No Such Signer"));
        }

        /// <summary>
        /// Reduces paths to file names sorted ordinally, so comparisons depend neither on the
        /// folder nor on the order of discovery.
        /// </summary>
        private static string[] ToNames(IEnumerable<string> paths)
        {
            var names = new List<string>();
            foreach (var path in paths) names.Add(Path.GetFileName(path));
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }
    }
}
