using System;
using System.Windows.Forms;

namespace TinyEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Anaconda anaconda = new Anaconda();
            // The hidden form gets its window now, so that closing it always asks FormClosing.
            IntPtr handle = anaconda.Handle;
            // Application.Run(form) would show the window; it stays hidden, and the loop ends when
            // the form is gone.
            anaconda.Disposed += new EventHandler(delegate { Application.Exit(); });
            Application.Run();
        }
    }
}
