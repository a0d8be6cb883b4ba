/*
 * Stores three static strings, ArchivesID, ValidDate and State, as one '!'-joined string encoded
 * as UTF-16 and encrypted by a DES instance keyed with the caller's bytes. Read reverses these
 * steps to fill the fields again.
 */
using System;
using System.IO;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public sealed class MakeFile
    {
        public static string ArchivesID = "";
        /// <summary>
        /// Holds today's date as yyyy-MM-dd until Read replaces it.
        /// </summary>
        public static string ValidDate = DateTime.Now.ToString("yyyy-MM-dd");
        public static string State = "";
        private static DES desPwd = new DES();

        public static void Write(string fileName, byte[] contBytes)
        {
            string context = string.Format("{0}!{1}!{2}", ArchivesID, ValidDate, State);
            FileStream fw = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            try
            {
                byte[] buffer = Encoding.Unicode.GetBytes(context);
                // Read must get the same key bytes to recover the text.
                desPwd.SetKey(contBytes);
                byte[] write = desPwd.Encrypt(buffer, 0, buffer.Length);
                fw.Write(write, 0, write.Length);
                fw.Flush();
                fw.Close();
            }
            catch
            {
                fw.Close();
            }
        }

        public static void Read(string fileName, byte[] contBytes)
        {
            // Opened outside the try, so a missing file throws to the caller.
            FileStream fr = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] buffer = new byte[fr.Length];
                fr.Read(buffer, 0, Convert.ToInt32(fr.Length));
                desPwd.SetKey(contBytes);
                byte[] read = desPwd.Decrypt(buffer);
                string context = Encoding.Unicode.GetString(read);
                fr.Close();
                string[] splits = context.Split('!');
                // Fields change only when exactly three parts come back; other text leaves them as
                // they were.
                if (splits.Length == 3)
                {
                    ArchivesID = splits[0];
                    ValidDate = splits[1];
                    State = splits[2];
                }
                fr.Close();
            }
            catch
            {
                // Errors are swallowed, leaving the fields unchanged.
                fr.Close();
            }
        }
    }
}
