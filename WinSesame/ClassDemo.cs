/*
 * Walks a folder tree once to total the size of its files and count them, then compares those
 * totals, or one file's length, against fixed limits. Each check records the value it measured in
 * a public field. Initialisation must run before the two folder checks, because they read the
 * totals it accumulates. Calling it again adds to the existing totals instead of resetting them.
 */
using System.IO;

namespace WinSesame
{
    internal class ClassDemo
    {
        // variables pour calcul de la taille d'un dossier
        long resultat_calcul_taille_partition;
        public long nb_fichier;

        public long memo_taille_dossier_free;
        public long memo_taille_fichier_free;
        public long memo_nombre_fichier_free;
        /// <summary>
        /// The only constructor always replaces this default with its argument.
        /// </summary>
        public int version = 99;

        public ClassDemo(int type_version)
        {
            version = type_version;
        }
        public void Initialisation(string dossier)
        {
            CalculTailleDossier(dossier);
        }//END Initialisation

        // method permettant de definir si d'un dossier est demo
        public bool IsTailleDossierOK()
        {
            // The total is stored before the comparison, so a folder of 1,200,000 bytes is still
            // recorded while the check returns false.
            memo_taille_dossier_free = resultat_calcul_taille_partition;

            if (resultat_calcul_taille_partition < 1000000)
            {
                return true;
            }

            return false;
        }

        public bool IsNbFichierDossierOK()
        {
            memo_nombre_fichier_free = nb_fichier;

            // The limit is inclusive: five files pass, six fail.
            if (nb_fichier <= 5)
            {
                return true;
            }
            return false;
        }


        public bool IsTaillFichierOK(string fichier)
        {
            FileInfo fi = new FileInfo(fichier);
            memo_taille_fichier_free = fi.Length;

            // The limit is strict: 99999 bytes pass, 100000 fail; FileInfo.Length throws if the
            // file does not exist.
            if (fi.Length < 100000)
            {
                return true;
            }
            return false;
        }
 

        //********************************************************************************************************************* CalculTailleDossier
        // calcul la taille d'un dossier
        private void CalculTailleDossier(string targetDirectory)
        {
            string[] fileEntries = Directory.GetFiles(targetDirectory);

            foreach (string fileName in fileEntries)
            {
                FileInfo fi = new FileInfo(fileName); 
                resultat_calcul_taille_partition += fi.Length;
                nb_fichier++;
            }
            string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);

            foreach (string subdirectory in subdirectoryEntries)
            {
                // Depth-first recursion adds nested files to the same shared totals.
                CalculTailleDossier(subdirectory);
            }
        }//END CalculTailleDossier
        //*********************************************************************************************************************
    }
}
