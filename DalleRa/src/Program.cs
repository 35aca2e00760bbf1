/*
 * Enables visual styles and makes controls default to GDI text rendering.
 */
using System;
using System.Windows.Forms;

namespace DalleRa
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
	}
}
