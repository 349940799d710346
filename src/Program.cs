using System;
using System.Windows.Forms;

namespace GX_3R_Program_Loader
{
	static class Program
	{
		/// <summary>
		/// The program's start: it opens FormMain.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new FormMain());
		}
	}
}
