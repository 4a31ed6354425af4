using System;
using System.Windows.Forms;

namespace WinSesame
{
	static class Program
	{
		/// <summary>
		/// Point d'entrée des écrans de verrouillage. Le moteur de sauvegarde les lance avec
		/// l'argument |auto_lock| : verrouillage automatique, édition de démonstration, version 0.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if (args.Length > 0 && args[0] == "|auto_lock|")
			{
				// Form5 se ferme depuis son Load : ShowDialog le mène jusqu'au bout.
				new Form5(0).ShowDialog();
			}
		}
	}
}
