using System;


namespace WNSResources
{
    /// <summary>
    /// Textes des ecrans de verrouillage et des codecs WNS, pour une langue choisie une fois dans le
    /// constructeur, demandes par leur numero comme dans WSYRessources. Seuls les numeros que le
    /// code demande ont un texte ; les autres cases d'une langue connue restent vides.
    /// </summary>
    public class WNSRessources
    {
        private String[] buf;
        private const int nb_ressources = 140;

        /// <summary>
        /// language vaut "FR" ou "EN", compare a l'identique. Toute autre valeur laisse le tableau
        /// a null, et GetRessource rend alors null pour chaque numero de 0 a 139.
        /// </summary>
        public WNSRessources(String language)
        {
            buf = new String[nb_ressources];

            // FR
            if (language == "FR")
            {
                for (int a = 0; a < nb_ressources; a++) { buf[a] = ""; }
                buf[3] = "Mot de passe :";
                buf[4] = "Version de démonstration : ce dossier dépasse les limites (moins de 1 Mo, 5 fichiers au plus, moins de 100 Ko par fichier).";
                buf[12] = "Chargement des fichiers...";
                buf[13] = "Codage en cours...";
                buf[15] = "Accès impossible aux fichiers";
                buf[16] = "Ecriture du fichier de destination";
                buf[17] = "Suppression du dossier en clair";
                buf[18] = "Fin du verrouillage";
                buf[23] = "Décodage en cours...";
                buf[89] = "Masquage du disque dur passe ";
                buf[90] = "Masquage de la mémoire passe";
                buf[100] = "Analyse du dossier...";
                buf[101] = "Veuillez patienter...";
                buf[103] = "Dossier verrouillé";
                buf[104] = "Lecture du dossier verrouillé...";
                buf[105] = "Création des fichiers...";
                buf[139] = "Nettoyage des fichiers de travail en cours...";
            }

            // EN
            if (language == "EN")
            {
                for (int a = 0; a < nb_ressources; a++) { buf[a] = ""; }
                buf[3] = "Password:";
                buf[4] = "Demo version: this folder is over the limits (under 1 MB, at most 5 files, under 100 KB per file).";
                buf[12] = "Loading the files...";
                buf[13] = "Encoding...";
                buf[15] = "The files cannot be accessed";
                buf[16] = "Writing the destination file";
                buf[17] = "Deleting the clear folder";
                buf[18] = "Locking finished";
                buf[23] = "Decoding...";
                buf[89] = "Masking the hard disk pass ";
                buf[90] = "Masking the memory pass";
                buf[100] = "Scanning the folder...";
                buf[101] = "Please wait...";
                buf[103] = "Locked folder";
                buf[104] = "Reading the locked folder...";
                buf[105] = "Creating the files...";
                buf[139] = "Cleaning up the work files...";
            }
        }

        /// <summary>
        /// Un numero negatif, ou de nb_ressources ou plus, rend "" sans jamais lever d'exception.
        /// </summary>
        public String GetRessource(int num_res)
        {
            if (num_res >= 0 && num_res < nb_ressources)
            {
                return buf[num_res];
            }
            else
            {
                return "";
            }
        }
    }

}
