/*
 * Saves and loads seven static registration strings as plain text lines of the form Name:value.
 * Write creates or overwrites the file with one line per field. Read scans every line and assigns
 * the field whose name matches, ignoring unknown names.
 */
using System;
using System.IO;

namespace CalmeVik.GBMMS.Common
{
    public sealed class RegisterInfo
    {
        public static string User = "";
        public static string Drugstore = "";
        public static string Address = "";
        public static string MailCode = "";
        public static string Phone = "";
        public static string Code = "";
        public static string IdentityNo = "";

        public static void Write(string fileName)
        {
            // Overwrites any existing file.
            StreamWriter sw = new StreamWriter(fileName);
            sw.WriteLine(String.Format("User:{0}", User));
            sw.WriteLine(String.Format("IdentityNo:{0}", IdentityNo));
            sw.WriteLine(String.Format("Drugstore:{0}", Drugstore));
            sw.WriteLine(String.Format("Address:{0}", Address));
            sw.WriteLine(String.Format("MailCode:{0}", MailCode));
            sw.WriteLine(String.Format("Phone:{0}", Phone));
            sw.WriteLine(String.Format("Code:{0}", Code));
            sw.Flush();
            sw.Close();
        }

        public static void Read(String fileName)
        {
            StreamReader sr = new StreamReader(fileName);
            for (String s = sr.ReadLine(); s != null; s = sr.ReadLine())
            {
                String[] splits = s.Split(':');
                // Only lines with exactly one ':' are used, e.g. 'Phone:' gives two parts and sets
                // Phone to empty, while 'Address:A:B' gives three and is skipped.
                if (splits.Length == 2)
                {
                    // Fields not named in the file keep their previous values, and a repeated name
                    // takes its last value.
                    switch (splits[0])
                    {
                        case "User":
                            User = splits[1];
                            break;
                        case "Drugstore":
                            Drugstore = splits[1];
                            break;
                        case "Address":
                            Address = splits[1];
                            break;
                        case "MailCode":
                            MailCode = splits[1];
                            break;
                        case "Phone":
                            Phone = splits[1];
                            break;
                        case "Code":
                            Code = splits[1];
                            break;
                        case "IdentityNo":
                            IdentityNo = splits[1];
                            break;
                    }
                }
            }
            sr.Close();
        }
    }
}
