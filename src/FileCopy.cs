/*
 * Copies a file to a destination through a temporary .tmp file, reading the source in 4096-byte
 * chunks with asynchronous BeginRead callbacks and posting percentage progress to a Form's thread.
 * All copy state lives in static fields, so they describe one copy in progress. CopyFile fills
 * those fields and starts the first read. AsyncCopyFile writes each chunk, chains the next read,
 * and at the end renames the temp file and calls Clear. Progress and the final 101 go through the
 * Completed delegate, which Compeleting forwards to ProgressCompleted subscribers.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace CalmeVik.GBMMS.Common
{
    public class FileCopy
    {
        /// <summary>
        /// The int carries a percentage from 1 to 100, or 101 once the copy is done.
        /// </summary>
        public delegate void ProgressCompletedEventHandler(int number);
        private const int BUFFER_SIZE = 4096;
        private static string directFileName = "";
        private static string fileName = "";
        private static string fileTemp = "";
        private static int totalSize;
        private static int position;
        private static byte[] buffer;
        private static Stream stream;
        private static FileStream fsWriter;
        private static Form mainForm = new Form();
        /// <summary>
        /// Last percentage posted, so each percentage is sent at most once.
        /// </summary>
        private static int curProcess = 0; //当前进度

        public static event ProgressCompletedEventHandler ProgressCompleted;
        /// <summary>
        /// Public delegate field invoked with BeginInvoke on the form; CopyFile subscribes
        /// Compeleting to it.
        /// </summary>
        public static ProgressCompletedEventHandler Completed;

        /// <summary>
        /// Resets the per-copy fields after a copy ends; buffer and the delegate subscriptions are
        /// left as they are.
        /// </summary>
        private static void Clear()
        {
            curProcess = 0;
            totalSize = 0;
            position = 0;
            stream = null;
            fsWriter = null;
            directFileName = "";
            fileName = "";
            fileTemp = "";
            mainForm = new Form();
        }
        public static bool CopyFile(string srcFileName, string dirFileName, Form form)
        {
            try
            {
                mainForm = form;
                directFileName = dirFileName;
                fileName = Path.GetFileNameWithoutExtension(dirFileName);
                // Swaps the file name for its extension-less name plus .tmp, e.g. out/a.dat
                // becomes out/a.tmp.
                fileTemp = dirFileName.Replace(Path.GetFileName(dirFileName), fileName + ".tmp");
                curProcess = 0;
                // Removing before adding keeps Compeleting subscribed only once, however often
                // CopyFile runs.
                FileCopy.Completed -= new FileCopy.ProgressCompletedEventHandler(Compeleting);
                FileCopy.Completed += new FileCopy.ProgressCompletedEventHandler(Compeleting);
                FileStream readStream = new FileStream(srcFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                totalSize = (int)readStream.Length;
                stream = readStream;
                if (File.Exists(directFileName))
                {
                    File.Delete(directFileName);
                }
                if (File.Exists(fileTemp))
                {
                    File.Delete(fileTemp);
                }
                // Larger files are copied in chunks, and the method returns before the copy
                // finishes; files of 4096 bytes or less go through File.Copy at once.
                if (totalSize > BUFFER_SIZE)
                {
                    fsWriter = new FileStream(fileTemp, FileMode.Append, FileAccess.Write);
                    buffer = new byte[BUFFER_SIZE];
                    stream.BeginRead(buffer, 0, BUFFER_SIZE, new AsyncCallback(AsyncCopyFile), null);
                }
                else
                {
                    readStream.Close();
                    File.Copy(srcFileName, directFileName);
                    // 101 marks completion and is distinct from any percentage.
                    mainForm.BeginInvoke(Completed, 101);
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (stream != null) stream.Close();
                throw new Exception(ex.Message);
            }
        }

        private static void AsyncCopyFile(IAsyncResult ar)
        {

            try
            {
                int read = 0;
                lock (stream) { read = stream.EndRead(ar); }
                fsWriter.Write(buffer, 0, read);
                fsWriter.Flush();
                position += read;
                // Convert.ToInt32 rounds the percentage, e.g. 4096 of 10000 bytes gives 40.96,
                // reported as 41.
                int process = Convert.ToInt32((position / Convert.ToDecimal(totalSize)) * 100);
                if (curProcess < process)
                {
                    curProcess = process;
                    mainForm.BeginInvoke(Completed, process);
                }
                if (position < totalSize)
                {
                    lock (stream)
                    {
                        // The last read is sized to the remaining bytes, e.g. 10000 total leaves
                        // 1808 after two full chunks.
                        int surplusSize = totalSize - position;
                        if (surplusSize < BUFFER_SIZE)
                        {
                            buffer = new Byte[surplusSize];
                        }
                        stream.BeginRead(buffer, 0, buffer.Length, new AsyncCallback(AsyncCopyFile), null);
                    }
                }
                else
                {
                    fsWriter.Close();
                    stream.Close();
                    ReName(fileTemp, directFileName);
                    // The form is captured before Clear replaces mainForm, so the 101 notice
                    // reaches the caller's form.
                    Form form = mainForm;
                    Clear();
                    form.BeginInvoke(Completed, 101);
                }
            }
            catch (Exception ex)
            {
                // On failure the temp file is deleted and the exception is raised on the form's
                // thread through Application.OnThreadException.
                fsWriter.Close();
                stream.Close();
                File.Delete(fileTemp);
                Form form = mainForm;
                Clear();
                form.BeginInvoke(new MethodInvoker(delegate { Application.OnThreadException(new Exception(ex.Message)); }));
            }
        }

        /// <summary>
        /// Does nothing when ProgressCompleted has no subscribers.
        /// </summary>
        private static void Compeleting(int  value)
        {
            if (ProgressCompleted != null)
            {
                ProgressCompleted(value);
            }
        }
        /// <summary>
        /// 重命名文件名
        /// </summary>
        /// <param name="srcFileName"></param>
        /// <param name="dirFileName"></param>
        public static void ReName(string srcFileName, string dirFileName)
        {
            // File.Move fails if the target exists, which is why CopyFile deletes the destination
            // first.
            File.Move(srcFileName, dirFileName);
        }

        /// <summary>
        /// Opens with shared read/write access so a file held open elsewhere can still be emptied,
        /// then writes a byte and truncates to zero length.
        /// </summary>
        public static void ClearSharedFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                FileStream shareFS = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                shareFS.WriteByte(0);
                shareFS.SetLength(0);
                shareFS.Flush();
                shareFS.Close();
            }
        }
    }
}
