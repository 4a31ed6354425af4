using System;
using System.Windows.Forms;

namespace Moteur_de_Sauvegarde
{
    static class Program
    {
        /// <summary>
        /// Point d'entree du moteur de sauvegarde : l'edition de demonstration, version 0.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Moteur(0, "0"));
        }
    }
}
