using System;
using System.Windows.Forms;

namespace VFD_Setup
{
	/// <summary>
	/// Entry point that runs Form1's message loop; STAThread gives the UI thread the
	/// single-threaded apartment that Windows Forms and COM-based components such as WMI clients
	/// require.
	/// </summary>
	static class Program
	{
		[STAThread]
        static void Main()
        {
            // Visual styles and the text rendering default must be set before any window is
            // created, which is why both calls precede Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());

        }
    }
}
