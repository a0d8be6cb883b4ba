/*
 * Checks that Sound.Play with SND_FILENAME returns without throwing for a small RIFF WAVE file
 * built on the spot, with 800 zero bytes as sample data.
 */
using System.IO;
using System.Text;
using CalmeVik.GBMMS.Common;
using Xunit;

namespace CalmeVik.GBMMS.Common.Tests
{
    public class SoundTests
    {
        [Fact]
        public void PlayAWaveFileReturns()
        {
            // GetTempFileName creates an empty file, which File.Create then truncates and
            // rewrites.
            string file = Path.GetTempFileName();
            using (BinaryWriter wav = new BinaryWriter(File.Create(file)))
            {
                wav.Write(Encoding.ASCII.GetBytes("RIFF")); wav.Write(36 + 800); wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                wav.Write(16); wav.Write((short)1); wav.Write((short)1); wav.Write(8000); wav.Write(8000); wav.Write((short)1); wav.Write((short)8);
                wav.Write(Encoding.ASCII.GetBytes("data")); wav.Write(800); wav.Write(new byte[800]);
            }

            Sound.Play(file, PlaySoundFlags.SND_FILENAME);
            File.Delete(file);
        }
    }
}
