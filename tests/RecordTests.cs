/*
 * Round-trip tests for three record classes whose fields are static. Each test sets the fields,
 * writes them to a temp file, blanks them, reads the file back and compares. MakeFile and
 * UseEffective take an 8-byte key. The MakeFile tests also check that the plain values are not in
 * the file read as UTF-16 text, and that reading with a different key leaves the fields unchanged.
 * Because the fields are static, these tests share state with anything else that uses the same
 * classes.
 */
using System;
using System.IO;
using System.Text;
using CalmeVik.GBMMS.Common;
using Xunit;

namespace CalmeVik.GBMMS.Common.Tests
{
    public class RegisterInfoTests
    {
        [Fact]
        public void WriteThenReadBringsBackAllFields()
        {
            string file = Path.GetTempFileName();
            RegisterInfo.User = "Li Ming";
            RegisterInfo.IdentityNo = "110101199001011234";
            RegisterInfo.Drugstore = "Kang Ning";
            RegisterInfo.Address = "1 East Road";
            RegisterInfo.MailCode = "100000";
            RegisterInfo.Phone = "010-12345678";
            RegisterInfo.Code = "A1B2";
            RegisterInfo.Write(file);
            // Blanking every field before Read proves the values come from the file and are not
            // left over from setup.
            RegisterInfo.User = RegisterInfo.IdentityNo = RegisterInfo.Drugstore = RegisterInfo.Address = "";
            RegisterInfo.MailCode = RegisterInfo.Phone = RegisterInfo.Code = "";

            RegisterInfo.Read(file);

            Assert.Equal(new[] { "Li Ming", "110101199001011234", "Kang Ning", "1 East Road", "100000", "010-12345678", "A1B2" },
                new[] { RegisterInfo.User, RegisterInfo.IdentityNo, RegisterInfo.Drugstore, RegisterInfo.Address,
                        RegisterInfo.MailCode, RegisterInfo.Phone, RegisterInfo.Code });
            File.Delete(file);
        }
    }

    public class MakeFileTests
    {
        /// <summary>
        /// Eight ASCII characters give an 8-byte key.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("K3y!8bit");

        private static string WriteRecord()
        {
            string file = Path.GetTempFileName();
            MakeFile.ArchivesID = "A-0042";
            MakeFile.ValidDate = "2027-06-30";
            MakeFile.State = "Active";
            MakeFile.Write(file, Key);
            return file;
        }

        [Fact]
        public void WriteThenReadWithTheSameKeyBringsBackTheFieldsEncrypted()
        {
            string file = WriteRecord();
            MakeFile.ArchivesID = MakeFile.ValidDate = MakeFile.State = "";

            MakeFile.Read(file, Key);

            Assert.Equal("A-0042", MakeFile.ArchivesID);
            Assert.Equal("2027-06-30", MakeFile.ValidDate);
            Assert.Equal("Active", MakeFile.State);
            // Decoding as UTF-16 would show the strings if they were stored as plain Unicode text,
            // so their absence shows the fields are transformed.
            string stored = Encoding.Unicode.GetString(File.ReadAllBytes(file));
            Assert.DoesNotContain("A-0042", stored);
            Assert.DoesNotContain("Active", stored);
            File.Delete(file);
        }

        [Fact]
        public void ReadWithAnotherKeyLeavesTheFields()
        {
            string file = WriteRecord();
            MakeFile.ArchivesID = "kept";

            // A wrong key must neither throw out of Read nor overwrite the field with other data.
            MakeFile.Read(file, Encoding.ASCII.GetBytes("OtherKey"));

            Assert.Equal("kept", MakeFile.ArchivesID);
            File.Delete(file);
        }
    }

    public class UseEffectiveTests
    {
        [Fact]
        public void WriteThenReadBringsBackTheFields()
        {
            string file = Path.GetTempFileName();
            byte[] key = Encoding.ASCII.GetBytes("K3y!8bit");
            UseEffective.LastLogin = "2026-12-01 08:30:00";
            UseEffective.Value = "30";
            UseEffective.Write(file, key);
            // Clearing both fields first makes the assertions depend on what Read loads.
            UseEffective.LastLogin = UseEffective.Value = "";

            UseEffective.Read(file, key);

            Assert.Equal("2026-12-01 08:30:00", UseEffective.LastLogin);
            Assert.Equal("30", UseEffective.Value);
            File.Delete(file);
        }
    }
}
