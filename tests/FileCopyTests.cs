/*
 * Tests FileCopy by running each copy on its own STA thread with a form message loop, the way the
 * example program drives it. Copy subscribes to the static ProgressCompleted event and
 * Application.ThreadException, starts CopyFile from Load, and stops the loop when 101 arrives or
 * an error is caught. It then unsubscribes so later copies see no stale handlers, and rethrows any
 * error on the test thread. The checks cover identical bytes, no leftover .tmp file, the progress
 * sequence, and ClearSharedFile on open and missing files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;
using Xunit;

namespace CalmeVik.GBMMS.Common.Tests
{
    public class FileCopyTests
    {
        private static List<int> Copy(string source, string destination)
        {
            List<int> reported = new List<int>();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                Form form = new Form();
                FileCopy.ProgressCompletedEventHandler onProgress = value =>
                {
                    reported.Add(value);
                    if (value == 101) form.Close();
                };
                ThreadExceptionEventHandler onError = (sender, e) => { error = e.Exception; form.Close(); };
                FileCopy.ProgressCompleted += onProgress;
                Application.ThreadException += onError;
                form.Load += (sender, e) =>
                {
                    try { FileCopy.CopyFile(source, destination, form); }
                    catch (Exception ex) { error = ex; form.Close(); }
                };
                Application.Run(form);
                FileCopy.ProgressCompleted -= onProgress;
                Application.ThreadException -= onError;
            });
            // Windows Forms needs a single-threaded apartment for the form and its message loop.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join waits at most 30 seconds, so a copy that reports neither 101 nor an error fails
            // here instead of hanging the run.
            Assert.True(thread.Join(30000), "the copy did not report 101");
            // Rethrowing the captured exception here is what lets Assert.Throws in the tests see a
            // failure that happened on the worker thread.
            if (error != null) throw error;
            return reported;
        }

        private static string TempFile(int size)
        {
            string file = Path.GetTempFileName();
            byte[] data = new byte[size];
            // Seeding Random with the size makes the content repeatable for a given size.
            new Random(size).NextBytes(data);
            File.WriteAllBytes(file, data);
            return file;
        }

        [Fact]
        public void CopyFileCopiesInBlocksAndReportsProgressOnceACopy()
        {
            string source = TempFile(10000);
            string destination = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dat");

            // Copying twice onto the same destination checks that an existing file is replaced and
            // that each run's reports stand alone.
            for (int copy = 0; copy < 2; copy++)
            {
                List<int> reported = Copy(source, destination);

                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(destination));
                Assert.False(File.Exists(Path.ChangeExtension(destination, ".tmp")));
                Assert.Equal(101, reported[reported.Count - 1]);
                Assert.Single(reported, 101);
                // Strictly rising values mean no step is reported twice or out of order.
                for (int i = 1; i < reported.Count; i++) Assert.True(reported[i - 1] < reported[i]);
            }
            File.Delete(source);
            File.Delete(destination);
        }

        [Fact]
        public void CopyFileCopiesASmallFile()
        {
            string source = TempFile(100);
            string destination = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // A 100-byte file is expected to report only 101, with no intermediate values.
            Assert.Equal(new List<int> { 101 }, Copy(source, destination));
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(destination));
            File.Delete(source);
            File.Delete(destination);
        }

        [Fact]
        public void CopyFileReportsItsErrors()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // xUnit's Assert.Throws matches the exact type, so this passes only if the error is
            // System.Exception itself, not a derived type.
            Assert.Throws<Exception>(() => Copy(missing, missing + ".copy"));

            // The rename at the end fails after CopyFile has returned: the destination is a folder.
            string source = TempFile(10000);
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Assert.Throws<Exception>(() => Copy(source, folder));
            // The folder name has no extension, so ChangeExtension appends .tmp to it.
            Assert.False(File.Exists(Path.ChangeExtension(folder, ".tmp")));
            File.Delete(source);
            Directory.Delete(folder);
        }

        [Fact]
        public void ClearSharedFileEmptiesAFileHeldOpenByAnother()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "shared contents");
            // FileShare.ReadWrite lets ClearSharedFile open the file while this stream still holds
            // it, and the holder then sees the new length.
            using (FileStream holder = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                FileCopy.ClearSharedFile(file);
                Assert.Equal(0, holder.Length);
            }
            File.Delete(file);

            // Clearing a file that no longer exists must neither throw nor create it.
            FileCopy.ClearSharedFile(file);
            Assert.False(File.Exists(file));
        }
    }
}
