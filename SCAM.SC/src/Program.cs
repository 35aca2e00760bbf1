/*
 * Runs a MainForm, built with a null argument, as the application's window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace SCAM.SC
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm(null));
		}
	}
}
