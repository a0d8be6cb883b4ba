/*
 * Copies SOURCE to DESTINATION while a small window shows progress driven by FileCopy's static
 * ProgressCompleted event. The copy starts from the form's Load handler, with the form passed to
 * CopyFile. Values up to 100 move the bar, and a larger value ends the run: it plays the optional
 * WAV and closes the form. Any error, whether thrown at once or raised later on the form's thread,
 * sets exitCode to 1 and closes the form, and Main returns that code after Application.Run.
 */
using System;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.Example
{
    public static class Program
    {
        // Example.exe SOURCE DESTINATION [WAV]: copies SOURCE to DESTINATION with a progress bar, then plays WAV.
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example.exe SOURCE DESTINATION [WAV]");
                return 1;
            }
            int exitCode = 0;
            Form form = new Form();
            form.Text = "Copying " + args[0];
            form.Size = new System.Drawing.Size(400, 80);
            ProgressBar bar = new ProgressBar();
            bar.Dock = DockStyle.Fill;
            form.Controls.Add(bar);
            FileCopy.ProgressCompleted += delegate(int value)
            {
                Console.WriteLine(value);
                // ProgressBar's Maximum defaults to 100, so only values up to 100 can go into
                // bar.Value; a larger one, such as the 101 the tests expect last, marks the
                // finished copy.
                if (value <= 100)
                {
                    bar.Value = value;
                    return;
                }
                if (args.Length > 2)
                {
                    Sound.Play(args[2], PlaySoundFlags.SND_FILENAME);
                }
                form.Close();
            };
            // Starting the copy from Load means the form already exists when CopyFile receives it.
            form.Load += delegate(object sender, EventArgs e)
            {
                try
                {
                    FileCopy.CopyFile(args[0], args[1], form);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    exitCode = 1;
                    form.Close();
                }
            };
            // A copy that fails after CopyFile has returned reports its error here, on the form's thread.
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                Console.Error.WriteLine(e.Exception.Message);
                exitCode = 1;
                form.Close();
            };
            Application.Run(form);
            return exitCode;
        }
    }
}
