/*
 * Keeps the last login time and the allowed login count as static strings and saves them the same
 * way MakeFile does: joined with '!', encoded as UTF-16 and encrypted by a DES instance keyed with
 * the caller's bytes.
 */
using System;
using System.IO;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public sealed class UseEffective
    {
        public static string LastLogin = ""; //客户端上次登陆的时间
        public static string Value = "";     //客户端允许总登陆次数
        private static DES desPwd = new DES();

        public static void Write(string fileName, byte[] contByts)
        {
            string context = string.Format("{0}!{1}", LastLogin, Value);
            FileStream fw = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            try
            {
                byte[] buffer = Encoding.Unicode.GetBytes(context);
                desPwd.SetKey(contByts);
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

        public static void Read(string fileName, byte[] contByts)
        {
            // Opened outside the try, so a missing file throws to the caller.
            FileStream fr = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] buffer = new byte[fr.Length];
                fr.Read(buffer, 0, Convert.ToInt32(fr.Length));
                desPwd.SetKey(contByts);
                byte[] read = desPwd.Decrypt(buffer);
                string context = Encoding.Unicode.GetString(read);
                fr.Close();
                string[] splits = context.Split('!');
                // Values change only if exactly two parts are recovered; other text, or an error
                // caught below, leaves them unchanged.
                if (splits.Length == 2)
                {
                    LastLogin = splits[0];
                    Value = splits[1];
                }
                fr.Close();
            }
            catch
            {
                fr.Close();
            }
        }
    }
}
