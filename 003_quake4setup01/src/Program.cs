using System;
using System.Windows.Forms;

namespace quake4setup01
{
	static class Program
	{
		/// <summary>
		/// Starts the program with its main window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
