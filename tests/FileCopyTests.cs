using System.IO;
using CalmeVik.GBMMS.Common;
using Xunit;

namespace CalmeVik.GBMMS.Common.Tests
{
    public class FileCopyTests
    {
        [Fact]
        public void ClearSharedFileEmptiesAFileHeldOpenByAnother()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "shared contents");
            using (FileStream holder = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                FileCopy.ClearSharedFile(file);
                Assert.Equal(0, holder.Length);
            }
            File.Delete(file);

            FileCopy.ClearSharedFile(file);
            Assert.False(File.Exists(file));
        }
    }
}
