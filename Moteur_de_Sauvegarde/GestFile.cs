using System;
using System.Collections.Generic;
using System.Management;

namespace Moteur_de_Sauvegarde
{
    class GestFile
    {
        public bool compression;
        public bool cryptage;

        /// <summary>
        /// Only the exact lowercase "oui" turns an option on; anything else, null included, leaves
        /// it false.
        /// </summary>
        public GestFile(string compress, string crypt)
        {
            if (compress == "oui")
                compression = true;

            if (crypt == "oui")
                cryptage = true;
        }

        // retourne 'true' si la copie est realisee
        // et false en cas d'echec
        public bool Copie(string file_name1, string file_name2)
        {
            try
            {
                System.IO.FileInfo fi1 = new System.IO.FileInfo(file_name1);
                System.IO.FileAttributes fa = fi1.Attributes;
                DateTime creation = fi1.CreationTime;
                DateTime access = fi1.LastAccessTime;
                DateTime update = fi1.LastWriteTime;

                // The timestamps and attributes are read before the copy so the saved values are
                // the source's, then written back to the target afterwards.
                // A read-only copy from an earlier run would refuse to be overwritten.
                if (System.IO.File.Exists(file_name2)) System.IO.File.SetAttributes(file_name2, System.IO.FileAttributes.Normal);
                fi1.CopyTo(file_name2, true);

                System.IO.FileInfo fi2 = new System.IO.FileInfo(file_name2);
                // The times are set before the attributes, which may make the target read-only;
                // any exception leaves a partially updated target and the method returns false.
                fi2.CreationTime = creation;
                fi2.LastAccessTime = access;
                fi2.LastWriteTime = update;
                fi2.Attributes = fa;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        // retourne 'true' si file_name1 est plus recent que file_name2
        // retourne 'false' sinon
        public bool NeedUpdate(string file_name1, string file_name2)
        {
            System.IO.FileInfo fi1 = new System.IO.FileInfo(file_name1);
            if (!fi1.Exists) return false;
            
            System.IO.FileInfo fi2 = new System.IO.FileInfo(file_name2);
            // A missing target always counts as needing an update; a missing source never does.
            if (!fi2.Exists) return true;

            // UTC times avoid false results across a daylight-saving change.
            DateTime d1 = fi1.LastWriteTimeUtc;
            DateTime d2 = fi2.LastWriteTimeUtc;

            if (d2 < d1) return true;
            return false;
        }

        // calcule du nom du fichier de save - retourne "" en cas d'erreurs
        // (pour gerer les fichiers repertoire accessible en c:\moncasdure)
        public string GetNmSaveFile(string nm_file)
        {
            // A null argument is not caught here and throws on the index that follows.
            if (nm_file == "") return "";

            // Only the first character is tested and Replace acts on every occurrence, so with
            // "C:\\data\\C:\\x" both "C:\\" become "(C)". A lowercase drive letter is first
            // taken in upper case, so "c:\\x" is named like "C:\\x".
            if ((nm_file.Length > 1) && (nm_file[1] == ':')) nm_file = char.ToUpper(nm_file[0]) + nm_file.Substring(1);
            if (nm_file[0] == 'A') nm_file = nm_file.Replace("A:\\", "(A)");
            if (nm_file[0] == 'B') nm_file = nm_file.Replace("B:\\", "(B)");
            if (nm_file[0] == 'C') nm_file = nm_file.Replace("C:\\", "(C)");
            if (nm_file[0] == 'D') nm_file = nm_file.Replace("D:\\", "(D)");
            if (nm_file[0] == 'E') nm_file = nm_file.Replace("E:\\", "(E)");
            if (nm_file[0] == 'F') nm_file = nm_file.Replace("F:\\", "(F)");
            if (nm_file[0] == 'G') nm_file = nm_file.Replace("G:\\", "(G)");
            if (nm_file[0] == 'H') nm_file = nm_file.Replace("H:\\", "(H)");
            if (nm_file[0] == 'I') nm_file = nm_file.Replace("I:\\", "(I)");
            if (nm_file[0] == 'J') nm_file = nm_file.Replace("J:\\", "(J)");
            if (nm_file[0] == 'K') nm_file = nm_file.Replace("K:\\", "(K)");
            if (nm_file[0] == 'L') nm_file = nm_file.Replace("L:\\", "(L)");
            if (nm_file[0] == 'M') nm_file = nm_file.Replace("M:\\", "(M)");
            if (nm_file[0] == 'N') nm_file = nm_file.Replace("N:\\", "(N)");
            if (nm_file[0] == 'O') nm_file = nm_file.Replace("O:\\", "(O)");
            if (nm_file[0] == 'P') nm_file = nm_file.Replace("P:\\", "(P)");
            if (nm_file[0] == 'Q') nm_file = nm_file.Replace("Q:\\", "(Q)");
            if (nm_file[0] == 'R') nm_file = nm_file.Replace("R:\\", "(R)");
            if (nm_file[0] == 'S') nm_file = nm_file.Replace("S:\\", "(S)");
            if (nm_file[0] == 'T') nm_file = nm_file.Replace("T:\\", "(T)");
            if (nm_file[0] == 'U') nm_file = nm_file.Replace("U:\\", "(U)");
            if (nm_file[0] == 'V') nm_file = nm_file.Replace("V:\\", "(V)");
            if (nm_file[0] == 'W') nm_file = nm_file.Replace("W:\\", "(W)");
            if (nm_file[0] == 'X') nm_file = nm_file.Replace("X:\\", "(X)");
            if (nm_file[0] == 'Y') nm_file = nm_file.Replace("Y:\\", "(Y)");
            if (nm_file[0] == 'Z') nm_file = nm_file.Replace("Z:\\", "(Z)");

            // Runs after the drive step on purpose: the drive's backslash must already be gone,
            // otherwise "C:\\a\\b.txt" would give "C:(#)a(#)b.txt" instead of "(C)a(#)b.txt". UNC
            // paths keep no drive marker: "\\\\srv\\x" becomes "(#)(#)srv(#)x".
            nm_file = nm_file.Replace("\\", "(#)");
            return nm_file;
        }

        // calcule du nom de fichier de save en tenant compte des compressions/cryptages
        public string GetNmFileCorrige(string nm_file)
        {
            // The order is fixed: "x" with both options gives "x_gz_aes".
            if (compression) nm_file += "_gz";
            if (cryptage) nm_file += "_aes";
            return nm_file;
        }
    }
}
