/*
 * Plays a sound by calling PlaySound in winmm.dll with a file name and flags, passing a null
 * module handle. The enum mirrors the flag values that call accepts.
 */
using System;

namespace CalmeVik.GBMMS.Common
{
    [Flags]
    public enum PlaySoundFlags
    {
        SND_SYNC = 0, // 同步播放WAV声音 
        SND_ASYNC = 1, // 异步播放WAV声音
        SND_NODEFAULT = 2, // 不使用默认WAV声音
        SND_LOOP = 8, // 重复播放WAV声音，直到下一次调用sndPlaySound时为止，必须与SND_ASYNC标志一起使用 
        SND_NOSTOP = 16, // 若该声音正被播放，则此次调用sndPlaySound函数时不会有任何声响，并且将立即返回FALSE 
        SND_NOWAIT = 8192, // 若指定的声音驱动程序正忙，则不播放声音并直接退出函数 
        SND_FILENAME = 131072, // 按照约定，pszSound参数指定WAV声音的文件名 
        SND_RESOURCE = 262148, // 在这种情况下，pszSound参数指定WAV声音所在的资源地址 
    } 
    public class Sound
    {
        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        private static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

        public static void Play(string strFileName, PlaySoundFlags soundFlags)
        {
            // The return value is discarded, so a failed play is not reported.
            PlaySound(strFileName, IntPtr.Zero, soundFlags);
        }  
    }
 
}
