/*
 * Packs a whole directory tree into one ".wses" file that holds a byte-scrambled copy of it.
 * VerrouillageDossier drives the work in order: it checks the call, may read a key file into a
 * Signature, lists the folders with ScanFich, and sizes one byte buffer with
 * CalculTaillePartition. It then fills that buffer with a folder header followed by each file's
 * name, status text and bytes, XORs it with a key derived from password and channel, writes it out
 * with a trailer, and may wipe and delete the originals. The size totals, counters and flags are
 * instance fields that only grow or get set, so each lock starts from a fresh instance. Public
 * progress fields are updated throughout, and MajVue pumps the Windows Forms queue so a form can
 * show them while the work runs on its thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using WNSResources;

namespace WNS1020
{
    /// <summary>
    /// Holds the buffer, the markers and the progress state shared by every step of
    /// VerrouillageDossier; the private helpers read and write these fields rather than passing
    /// data to each other.
    /// </summary>
    public class CodeurWNS1020
    {
        // ressources de la classe
        WNSRessources res;

        // variables du constructeur, de la classe
        string borne_liste_dossiers = "<985672_904856>";
        /// <summary>
        /// Each marker loses its underscore in the constructor and is then written one byte per
        /// character into the buffer or trailer. After that each one is 14 characters long, and
        /// CalculTaillePartition counts exactly these lengths. separateur_elements_fichiers has the
        /// same text as ConvertFileStatus.separateur, so status fields and file elements use the
        /// same marker.
        /// </summary>
        string separateur_dossiers = "<23443587_4983>";
        string separateur_fichiers = "<4675912_34731>";
        string separateur_elements_fichiers = "<784090_320825>";
        string encadrement_nb_fichiers = "<875987_698760>";
        string encadrement_taille_buffer = "<584962_834952>";

        // variables de la classe
        long resultat_calcul_taille_partition;
        /// <summary>
        /// Incremented step for step with resultat_calcul_taille_partition in
        /// CalculTaillePartition; VerrouillageDossier refuses the folder when this total passes
        /// Int32.MaxValue or when the two totals differ.
        /// </summary>
        long resultat_calcul_taille_partition_verification;
        /// <summary>
        /// Sum of the raw file lengths only, without names, status text or markers.
        /// </summary>
        long total_volume_fichiers;
        /// <summary>
        /// Counted once per file in ChargementFichiersDansBuffer and written into the trailer by
        /// Partition__EnregistrementFichier.
        /// </summary>
        long nb_fichier_dans_archive;
        long nb_fichier_pour_progress;
        /// <summary>
        /// Set by VerrificationAccesFichier when any file name ends in ".wses" or ".WSES"; once
        /// true it stays true for the instance.
        /// </summary>
        bool presence_fichier_wses_dans_dossier;
        /// <summary>
        /// Set when a file cannot be opened for read/write or when a file or folder name holds a
        /// character above 255, which could not be stored as one byte.
        /// </summary>
        bool memo_fichier_non_accessible;
        string memo_password = "";
        /// <summary>
        /// User password followed by the channel, left-padded with zeros to six characters; it is
        /// the only input to the buffer key in Partition__CryptageBuffer.
        /// </summary>
        string password = "";
        /// <summary>
        /// Header text copied to the start of the buffer: a 13-character literal, the list marker,
        /// every folder path each followed by the folder marker, then the list marker again.
        /// </summary>
        string string_dossiers = "";
        ConvertFileStatus conv_fil_stat;
        ScanFich scan;
        /// <summary>
        /// Progress state read from outside the class. progress1 counts the major steps of
        /// VerrouillageDossier against maximum_progress1, progress2 tracks buffer positions, and
        /// progress3 tracks the current file; the third maximum keeps its spelling "maximun".
        /// </summary>
        public int maximum_progress1;
        public int progress1;
        public string text_progress1 = "";
        public bool affichage_progress1 = true;
        public int maximum_progress2;
        public int progress2;
        public string text_progress2 = "";
        public bool affichage_progress2 = true;
        public int maximun_progress3;
        public int progress3;
        public string text_progress3 = "";
        public bool affichage_progress3 = true;
        string protocole_name = "WNS1020";


        // creation de l'objet buffer
        private long Partition__lg_buf1 = 0;
        /// <summary>
        /// Write cursor of the buffer: Partition__AddData stores at this index and then advances
        /// it, so after loading it equals the number of bytes written.
        /// </summary>
        public long Partition__point_buf1 = 0;
        /// <summary>
        /// Single in-memory image of the whole archive; Partition__SetTailleBuffer allocates it and
        /// every later stage works on it in place.
        /// </summary>
        private byte[] Partition__buf1;

        // variables de verification
        private bool archive;
        /// <summary>
        /// Key-file material; its XOR pass in Partition__CryptageBuffer runs only when sign.ok was
        /// set by Signature.Hachage.
        /// </summary>
        private Signature sign;

        /// <summary>
        /// Strips the underscores from every marker once, so the markers counted, written and
        /// searched for are the underscore-free forms; it also resets the buffer length and cursor.
        /// </summary>
        public CodeurWNS1020()
        {
            borne_liste_dossiers = borne_liste_dossiers.Replace("_", "");
            separateur_dossiers = separateur_dossiers.Replace("_", "");
            separateur_fichiers = separateur_fichiers.Replace("_", "");
            separateur_elements_fichiers = separateur_elements_fichiers.Replace("_", "");
            encadrement_nb_fichiers = encadrement_nb_fichiers.Replace("_", "");
            encadrement_taille_buffer = encadrement_taille_buffer.Replace("_", "");
            conv_fil_stat = new ConvertFileStatus();
            scan = new ScanFich();
            progress2 = 0;
            Partition__lg_buf1 = 0;
            Partition__point_buf1 = 0;
            sign = new Signature();
        }

        /// <summary>
        /// Returns "OK" or an error code string: "DIRECTORY_NO_EXIST", "NOT_ALLOWED",
        /// "OVERSIZE_2GO", "PROTECTED_FOLDER_FOUND", "ERROR_NO_ACCESS_FILE",
        /// "MEMORY_ALLOCATION_ERROR" or "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES". The key file is read
        /// before the valid check, and res is created only after it, so the early key-file returns
        /// happen before any message resource exists.
        /// </summary>
        public string VerrouillageDossier(string path, string pass, string canal, string path_cle_num, bool sup_clair, int mem_vip, int disk_vip, int valid, string language)
        {
            string retour_fonction = "";

            // With an empty key path, sign.ok stays false and only the password-derived key
            // scrambles the buffer.
            if (path_cle_num.Length > 0)
            {
                // récupération de la signature númérique
                FileInfo fichier_cle = new FileInfo(path_cle_num);
                if (fichier_cle.Exists == true)
                {
                    try
                    {
                        using (FileStream fileorigine = File.Open(path_cle_num, FileMode.Open, FileAccess.Read))
                        {
                            byte car = 0;
                            // Each byte of the key file becomes one character of str_sign, so
                            // str_sign is as long as the file and every character is in the range
                            // 1 to 254.
                            for (long i = 0; i < fileorigine.Length; i++)
                            {
                                car = Convert.ToByte(fileorigine.ReadByte());
                                if (car == 0) { car = 5; } // car 0 interdit on le remplace par du 5
                                if (car == 255) { car = 250; } // car 255 interdit pour la meme raison je le remplace par du 250
                                sign.str_sign += Convert.ToChar(car);
                            }
                            fileorigine.Close();
                        }

                    }
                    catch (Exception)
                    {
                        // A key file that exists but cannot be read returns the same code as a
                        // missing directory.
                        retour_fonction = "DIRECTORY_NO_EXIST";
                        return retour_fonction;
                    }
                }
                else
                {
                    // un fichier cle absent est refuse comme un fichier cle illisible
                    retour_fonction = "DIRECTORY_NO_EXIST";
                    return retour_fonction;
                }

                #region hachage de la clef de daprès la clef d'origine.
                // Maintenant hachage de la clef pour quelle soit plus maniable par l'algorithme de traitement
                long resultat_hach = 0;
                // The key hash starts from the plain sum of character codes; for example, key
                // bytes 65 and 66 give 131.
                for (int i = 0; i < sign.str_sign.Length; i++)
                {
                    resultat_hach = resultat_hach + sign.str_sign[i];
                }
                sign.hach = Convert.ToString(resultat_hach);
                // For i from 1 to 5 it appends the base-10 and natural logarithms of sum / i,
                // rounded to ten decimals. The division is integer, so with a sum of 131 and i = 2
                // the value used is 65.
                for (int i = 1; i < 6; i++)
                {
                    sign.hach = sign.hach + Convert.ToString(Math.Round(Math.Log10(resultat_hach / i), 10));
                    sign.hach = sign.hach + Convert.ToString(Math.Round(Math.Log(resultat_hach / i), 10));
                }

                // enlever les . 
                sign.hach = sign.hach.Replace(".", "");

                string hach_sign_num = "";
                // Maps each digit to a fixed symbol and drops everything else; for example, "131"
                // becomes "+h+".
                for (int i = 0; i < sign.hach.Length; i++)
                {
                    if (sign.hach[i] == '0') { hach_sign_num = hach_sign_num + '@'; }
                    if (sign.hach[i] == '1') { hach_sign_num = hach_sign_num + '+'; }
                    if (sign.hach[i] == '2') { hach_sign_num = hach_sign_num + 'A'; }
                    if (sign.hach[i] == '3') { hach_sign_num = hach_sign_num + 'h'; }
                    if (sign.hach[i] == '4') { hach_sign_num = hach_sign_num + '='; }
                    if (sign.hach[i] == '5') { hach_sign_num = hach_sign_num + 'z'; }
                    if (sign.hach[i] == '6') { hach_sign_num = hach_sign_num + '7'; }
                    if (sign.hach[i] == '7') { hach_sign_num = hach_sign_num + '$'; }
                    if (sign.hach[i] == '8') { hach_sign_num = hach_sign_num + '£'; }
                    if (sign.hach[i] == '9') { hach_sign_num = hach_sign_num + 'W'; }
                }

                sign.hach = hach_sign_num;
                // XORs the raw key characters with this symbol string and sets sign.ok only when
                // something is left.
                sign.Hachage();
                #endregion
            }

            // Creation de la classe de ressource pour les messages d'informations
            res = new WNSResources.WNSRessources(language);


            // The valid argument must equal this exact constant; otherwise the call returns
            // NOT_ALLOWED before the directory is checked or scanned.
            long valid_base = 1139030826;

            // sup_clair false switches to archive mode: originals are kept and the output path is
            // asked for through a save dialog.
            if (sup_clair == false)
            {
                archive = true;
            }


            if (valid != valid_base)
            {
                retour_fonction = "NOT_ALLOWED";
                return retour_fonction;
            }

            // Dropping a trailing backslash makes path + ".wses" name a sibling file; for example,
            // "C:\Docs\" becomes "C:\Docs" and the output "C:\Docs.wses".
            if (path.EndsWith("\\")) { path = path.Remove(path.Length - 1); }


            if (Directory.Exists(path) == false)
            {
                retour_fonction = "DIRECTORY_NO_EXIST";
                return retour_fonction;
            }

            // initialisation barre de progression + label
            text_progress1 = path;
            // progress1 advances toward this maximum of 10 as each major step finishes.
            maximum_progress1 = 10;
            progress1 = 1;

            text_progress2 = res.GetRessource(100);
            text_progress3 = res.GetRessource(101);

            MajVue();


            // Le mot de passe est celui de l'utilisateur + le canal en cours.
            password = pass;
            // Pads the channel on the left, so "42" becomes "000042". A channel of six or more
            // characters is kept as it is.
            for (; canal.Length < 6; canal = "0" + canal) { }
            password = password + canal;

            // On scan les répertoires et sous répertoires pour en faire une liste avec le séparateur de dossier
            scan.separateur_dossiers = separateur_dossiers;
            // tb_aloc is cleared so the folder list holds only this scan.
            scan.tb_aloc = "";

            // variable string_dossiers : là où sera rangé la liste des dossiers plus tard
            string_dossiers = "WNS1020meFile";
            // The literal before the first marker is 13 characters long, and
            // Partition__CryptageBuffer starts XORing at index 13, so this literal stays readable
            // in the output file.
            string_dossiers += borne_liste_dossiers;
            // on ajoute le dossier racine
            scan.FonctionSurDossier(path);
            // on ajoute les sous dossiers
            scan.ScanRep(path);

            // Root first (added just above), then every subdirectory in pre-order from ScanRep,
            // each followed by separateur_dossiers.
            string_dossiers += scan.tb_aloc;
            string_dossiers += borne_liste_dossiers;


            // On calcul la taille de la partition en prenant en comptes les séparateurs pour savoir la taille initiale avant cryptage
            CalculTaillePartition(path);
            progress1++;
            MajVue();

            // Le fichier tarball serat imperativement plus petit que 2Go
            if (resultat_calcul_taille_partition_verification > 2147483647 || resultat_calcul_taille_partition != resultat_calcul_taille_partition_verification)
            {
                // 2147483647 is Int32.MaxValue; buffer lengths are later converted with
                // Convert.ToInt32 for the progress fields.
                retour_fonction = "OVERSIZE_2GO";
                return retour_fonction;
            }

            // s'il existe des fichiers wses dans l'arborescence, il est formellement interdit de les protéger avec cette methode d'encodage
            if (presence_fichier_wses_dans_dossier == true)
            {
                // A folder that already holds a .wses file is refused; the progress fields are
                // reset so the display shows the stop.
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15);
                text_progress2 = res.GetRessource(15);
                MajVue();

                retour_fonction = "PROTECTED_FOLDER_FOUND";
                return retour_fonction;
            }

            // le format garde un octet par caractere : un nom de dossier qui en sort ne peut etre enferme
            foreach (char car in string_dossiers) { if (car > 255) { memo_fichier_non_accessible = true; } }

            // si on voit que l'un des fichiers n'est pas accessible on renvoit un message d'erreur
            if (memo_fichier_non_accessible == true)
            {
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15);
                text_progress2 = "ERROR_NO_ACCESS_FILE";
                MajVue();
                // Any unopenable file or any name with a character above 255 stops the call before
                // memory is allocated.
                retour_fonction = "ERROR_NO_ACCESS_FILE";
                return retour_fonction;
            }

            // On adapte la taille du buffer pour contenir les fichiers présents dans le répertoire
            if (Partition__SetTailleBuffer(resultat_calcul_taille_partition + string_dossiers.Length) == false)
            {
                // Reached when Partition__SetTailleBuffer could not allocate the partition total
                // plus the header length; the buffer length field keeps the requested size.
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15);
                text_progress2 = "MEMORY_ALLOCATION_ERROR";
                retour_fonction = "MEMORY_ALLOCATION_ERROR";
                return retour_fonction;
            }
            progress1++;
            MajVue();

            // On met la liste des dossiers dans le buffer 
            for (int i = 0; i < string_dossiers.Length; i++)
            {
                // Convert.ToByte throws for characters above 255, which is why the header was
                // checked for them first.
                Partition__AddData(Convert.ToByte(string_dossiers[i]));
            }
            progress1++;
            MajVue();

            // On charge les fichiers en memoire
            ChargementFichiersDansBuffer(path);

            // ChargementFichiersDansBuffer walks the tree in the same order and writes the same
            // items that CalculTaillePartition counted, so the cursor should end at the buffer
            // length.
            progress1++;


            // On lance les effets de transformations des données du buffer.
            maximun_progress3 = 100;
            progress3 = 0;
            maximum_progress2 = 100;
            progress2 = 100;

            maximum_progress2 = 100;
            progress2 = 0;

            text_progress2 = res.GetRessource(13);
            text_progress3 = "";

            MajVue();

            // Scrambles the buffer in place; everything after this works on the scrambled bytes.
            CryptageBuffer();
            progress1++;

            text_progress2 = "";
            maximun_progress3 = 100;
            progress3 = 0;
            maximum_progress2 = 100;
            progress2 = 0;
            MajVue();

            // On enregistre le buffer dans le fichier
            if (Partition__EnregistrementFichier(path, encadrement_nb_fichiers, encadrement_taille_buffer, nb_fichier_dans_archive) == false)
            {
                // Returned when the save dialog is cancelled in archive mode; nothing has been
                // written or wiped.
                return "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES";
            }
            maximun_progress3 = 100;
            progress3 = 0;


            // Si on doit mascquer les données
            progress1++;
            text_progress2 = res.GetRessource(89);
            MajVue();
            // archive can have been switched on inside Partition__EnregistrementFichier, after a
            // failed test write or short disk space, in which case the originals are neither wiped
            // nor deleted.
            if (archive == false) { DiskVipper(disk_vip, path); }

            progress1++;

            text_progress2 = res.GetRessource(90);
            MajVue();
            // Overwrites the in-memory buffer mem_vip times; zero passes leave it unchanged.
            MascageMemoire(mem_vip);


            maximum_progress2 = 100;
            progress2 = 0;
            text_progress2 = "";



            progress1++;

            // Si le dossier n'est pas en mode archivage, on supprime le répertoire crypté
            if (archive == false)
            {
                // Files are deleted first, then Directory.Delete removes the whole tree
                // recursively, including the root.
                text_progress3 = res.GetRessource(17);
                SuppressionRepertoire(path);
                SuppressionRepertoiresVide(path);
            }

            progress1++;
            text_progress3 = res.GetRessource(18);
            MajVue();


            return "OK";
        }

        #region private
        /// <summary>
        /// Adds, per file, its length, two element markers, its status text, its full path and one
        /// file marker. For example, a 100-byte file with a 10-character path and a 60-character
        /// status adds 100 + 14 + 60 + 14 + 10 + 14 = 212. It then recurses into subdirectories in
        /// Directory.GetDirectories order.
        /// </summary>
        private void CalculTaillePartition(String targetDirectory)
        {
            // Process the list of files found in the directory.
            String[] fileEntries = Directory.GetFiles(targetDirectory);
            foreach (String fileName in fileEntries)
            {
                FileInfo fileinfo = new FileInfo(fileName);
                resultat_calcul_taille_partition += fileinfo.Length;
                total_volume_fichiers += fileinfo.Length;
                resultat_calcul_taille_partition_verification += fileinfo.Length;

                resultat_calcul_taille_partition += separateur_elements_fichiers.Length;
                resultat_calcul_taille_partition_verification += separateur_elements_fichiers.Length;

                string ch_status = GetFileStatus(fileName);
                resultat_calcul_taille_partition += ch_status.Length;
                resultat_calcul_taille_partition_verification += ch_status.Length;

                resultat_calcul_taille_partition += separateur_elements_fichiers.Length;
                resultat_calcul_taille_partition_verification += separateur_elements_fichiers.Length;


                resultat_calcul_taille_partition += fileName.Length;
                resultat_calcul_taille_partition_verification += fileName.Length;
                resultat_calcul_taille_partition += separateur_fichiers.Length;
                resultat_calcul_taille_partition_verification += separateur_fichiers.Length;

                VerrificationAccesFichier(fileName);
                nb_fichier_pour_progress++;
            }

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (string subdirectory in subdirectoryEntries)
            {
                CalculTaillePartition(subdirectory);
            }
        }

        /// <summary>
        /// Builds the same status text ChargementFichiersDansBuffer will store, so the counted and
        /// stored lengths match.
        /// </summary>
        private string GetFileStatus(string path)
        {
            ConvertFileStatus cv_fs = new ConvertFileStatus();
            return cv_fs.GetStringFileStatus(path);
        }

        /// <summary>
        /// Checks one file and only records problems in flags; VerrouillageDossier decides
        /// afterwards whether to stop.
        /// </summary>
        private void VerrificationAccesFichier(string fileName)
        {
            // il ne faut pas qu'il y ait de fichiers .wses dans le répertoire que l'on traite
            if (fileName.EndsWith(".wses") || fileName.EndsWith(".WSES"))
            {
                presence_fichier_wses_dans_dossier = true;
            }

            // de meme pour un nom de fichier
            foreach (char car in fileName) { if (car > 255) { memo_fichier_non_accessible = true; } }

            // on doit retirer l'attribut readonly du fichier. Sans cela, lorsque ce fichier apparaitra 
            // dans les répertoires à 2Go ou en cours de traitement, il provoquera un plantage.
            FileAttributes atr = File.GetAttributes(fileName);
            // The enum's text lists every set flag, for example "ReadOnly, Archive", so Contains
            // finds ReadOnly in any combination. Setting Normal also clears Hidden, System and the
            // other flags.
            string ch_attr = Convert.ToString(atr);
            if (ch_attr.Contains("ReadOnly"))
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
            }

            // on verrifie que le fichier n'est pas affecte par des attributs speciaux
			try
            {
                // Opening for read/write and closing at once only tests access; any exception,
                // such as a lock or a denial, marks the folder as not accessible.
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite)) { }
            }
            catch (Exception)
            {
                memo_fichier_non_accessible = true;
            }
        }


        /// <summary>
        /// Writes, per file, its full path, an element marker, its status text, another element
        /// marker, its bytes and a file marker, then recurses. The order of files and folders must
        /// match CalculTaillePartition so the buffer fills exactly.
        /// </summary>
        private void ChargementFichiersDansBuffer(string path)
        {
            // Process the list of files found in the directory.
            string[] fileEntries = Directory.GetFiles(path);
            // Refresh threshold of one millionth of the buffer length. Below 1,000,000 bytes it is
            // 0, so every byte written triggers a UI refresh.
            long taille = this.Partition__lg_buf1 / 1000000;
            foreach (string fileName in fileEntries)
            {
                string local_path = fileName;
                // Shows the file path with the root folder text and all backslashes removed.
                text_progress3 = local_path.Replace(path, "");
                text_progress3 = text_progress3.Replace("\\", "");
                MajVue();

                maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);
                text_progress2 = res.GetRessource(12);

                for (int i = 0; i < fileName.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(fileName[i]));
                }
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();

                for (int i = 0; i < separateur_elements_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_elements_fichiers[i]));
                }
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();

                ConvertFileStatus cfs = new ConvertFileStatus();
                String status_file = cfs.GetStringFileStatus(fileName);


                for (int i = 0; i < status_file.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(status_file[i]));
                }
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();

                for (int i = 0; i < separateur_elements_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_elements_fichiers[i]));
                }
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();

                // pour de meilleurs performances, on lit le fichier en 1000 octets à la fois.
                int l = 1000;
                // Full 1000-byte chunks are read while more than 1000 bytes remain. The rest, from
                // 0 to 1000 bytes, is read once after the loop. A 2000-byte file gives one chunk
                // in the loop and a final read of 1000.
                byte[] buff_fichier = new byte[l];

                Stream sr = File.Open(fileName, FileMode.Open, FileAccess.Read);
                long taille_fichier = sr.Length;
                long taille_lue = 0;


                progress3 = 0;
                maximun_progress3 = Convert.ToInt32(taille_fichier);
                while ((taille_fichier - taille_lue) > l)
                {
                    sr.Read(buff_fichier, 0, l);
                    for (int i = 0; i < l; i++)
                    {
                        Partition__AddData(buff_fichier[i]);
                        if (Partition__point_buf1 - progress2 > taille)
                        {
                            progress2 = Convert.ToInt32(Partition__point_buf1);
                            MajVue();
                        }
                    }
                    taille_lue = taille_lue + l;
                    progress3 = Convert.ToInt32(taille_lue);
                    MajVue();
                }

                sr.Read(buff_fichier, 0, Convert.ToInt32(taille_fichier - taille_lue));
                // on charge le reste en octet par octet
                for (int i = 0; i < Convert.ToInt32(taille_fichier - taille_lue); i++)
                {
                    Partition__AddData(buff_fichier[i]);

                    if (Partition__point_buf1 - progress2 > taille)
                    {
                        progress2 = Convert.ToInt32(Partition__point_buf1);
                        MajVue();
                    }
                }
                sr.Close();

                for (int i = 0; i < separateur_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_fichiers[i]));
                }
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();

                // Counts only files that reached this point; this number goes into the trailer.
                nb_fichier_dans_archive++;
            }

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(path);
            foreach (string subdirectory in subdirectoryEntries)
            {
                ChargementFichiersDansBuffer(subdirectory);
            }
        }

        /// <summary>
        /// The second argument is replaced inside Partition__CryptageBuffer, so the empty string
        /// passed here has no effect.
        /// </summary>
        private void CryptageBuffer()
        {
            Partition__CryptageBuffer(password, "");
        }

        /// <summary>
        /// Application.DoEvents runs pending window messages, so a form polling the progress fields
        /// can repaint during long loops on this same thread.
        /// </summary>
        private void MajVue()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Each pass writes 255, 0, 255, 0 across the whole buffer, and the start value alternates
        /// between passes: pass 1 starts with 255, pass 2 with 0.
        /// </summary>
        private void MascageMemoire(int nb_passes)
        {
            bool  flip_flop = false;
            for (int i = 0; i < nb_passes; i++)
            {
                int j = i + 1;
                text_progress2 = res.GetRessource(90);
                text_progress2 += " ";
                text_progress2 += j.ToString();
                text_progress2 += "/";
                text_progress2 += nb_passes.ToString();
                bool flip_flop2 = flip_flop;
                maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);

                long taille = this.Partition__lg_buf1 / 1000000;
                long compteur = 0;

                for (long k = 0; k < this.Partition__lg_buf1; k++)
                {
                    flip_flop2 = !flip_flop2;
                    compteur++;
                    if (flip_flop2 == true) { this.Partition__buf1[k] = 255; }
                    else { this.Partition__buf1[k] = 0; }

                    if (compteur > taille)
                    {
                        progress2 = Convert.ToInt32(k);
                        MajVue();
                        compteur = 0;
                    }
                }
                flip_flop = !flip_flop;

            }
        }

        /// <summary>
        /// Runs only when the path starts with a drive letter, upper or lower case; other paths,
        /// such as UNC paths, return at once. Every file below is then overwritten by
        /// MascageFichier.
        /// </summary>
        private void DiskVipper(int nb_passes, string targetDirectory)
        {

            string test_disque = "";
            test_disque += char.ToUpper(targetDirectory[0]);
            if (test_disque != "A" && test_disque != "B" && test_disque != "C" && test_disque != "D" && test_disque != "E" && test_disque != "F" && test_disque != "G" &&
                test_disque != "H" && test_disque != "I" && test_disque != "J" && test_disque != "K" && test_disque != "L" && test_disque != "M" && test_disque != "N" &&
                test_disque != "O" && test_disque != "P" && test_disque != "Q" && test_disque != "R" && test_disque != "S" && test_disque != "T" && test_disque != "U" &&
                test_disque != "V" && test_disque != "W" && test_disque != "X" && test_disque != "Y" && test_disque != "Z") { return; }


            // Process the list of files found in the directory.
            string[] fileEntries = Directory.GetFiles(targetDirectory);
            foreach (string fileName in fileEntries)
            {
                MascageFichier(nb_passes, fileName);
            }

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (string subdirectory in subdirectoryEntries)
                DiskVipper(nb_passes, subdirectory);

        }

        /// <summary>
        /// Deletes only files, recursively; the emptied folders are removed afterwards by
        /// SuppressionRepertoiresVide.
        /// </summary>
        private void SuppressionRepertoire(string path)
        {
            // Process the list of files found in the directory.
            string[] fileEntries = Directory.GetFiles(path);

            foreach (string fileName in fileEntries)
            {
                SuppressionFichier(fileName);
            }

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(path);
            foreach (string subdirectory in subdirectoryEntries)
                SuppressionRepertoire(subdirectory);

        }

        private void SuppressionFichier(string path)
        {
            File.Delete(path);
        }

        private void SuppressionRepertoiresVide(string path)
        {
            // Recursive delete of the root and everything still below it.
            Directory.Delete(path, true);
        }

        /// <summary>
        /// Each pass reopens the file at position 0 and overwrites its original length with
        /// alternating bytes, without truncation. Pass 1 starts with 0, the next with 255, and so
        /// on.
        /// </summary>
        private void MascageFichier(int nb_passes, string path)
        {
            FileInfo fileinfo = new FileInfo(path);
            long length = fileinfo.Length;
            long taille;
            bool flip_flop = false;
            bool flip_flop2 = false;

            for (int i = 0; i < nb_passes; i++)
            {
                text_progress2 = res.GetRessource(89);
                text_progress2 += fileinfo.Name;
                text_progress2 += " ";
                text_progress2 += (i + 1).ToString();
                text_progress2 += "/";
                text_progress2 += nb_passes.ToString();
                maximum_progress2 = Convert.ToInt32(fileinfo.Length);
                // Integer division: files under 1,000,000 bytes give 0, so the UI refreshes after
                // every byte written.
                taille = maximum_progress2 / 1000000;
                long compteur = 0;
                MajVue();

                flip_flop2 = flip_flop;

                Stream fs = File.Open(path, FileMode.OpenOrCreate);
                for (long j = 0; j < length; j++)
                {
                    if (flip_flop2 == false) { fs.WriteByte(0); }
                    else { fs.WriteByte(255); }
                    flip_flop2 = !flip_flop2;
                    compteur++;

                    if (compteur > taille)
                    {
                        progress2 = Convert.ToInt32(j);
                        MajVue();
                        compteur = 0;
                    }

                }

                fs.Close();
                flip_flop = !flip_flop;
            }
        }

        /// <summary>
        /// Relies on Partition__SetTailleBuffer having sized the array for every byte added; a
        /// write past its end throws IndexOutOfRangeException.
        /// </summary>
        private void Partition__AddData(byte data)
        {
            Partition__buf1[Partition__point_buf1] = data;
            Partition__point_buf1++;
        }

        /// <summary>
        /// Builds the key as password + interleaved (reversed char, password char) pairs + reversed
        /// password, so its length is always 4 × the password length. With "ab000001" that is 8 +
        /// 16 + 8 = 32. The key is then padded, passed through Hachage, and XORed over the buffer
        /// from index 13; an optional second XOR uses the signature.
        /// </summary>
        private void Partition__CryptageBuffer(string password, string mascage_clef)
        {
            // A fixed string built from pi and e; the password argument does not change it.
            mascage_clef = GetHachageClef(password);
            long taille = this.Partition__lg_buf1 / 1000000;

            string clef_compile = "";
            string clef_inverted = "";
            int j;
            int i;
            for (j = password.Length - 1; j >= 0; j--)
            {
                clef_inverted = clef_inverted + password[j];
            }

            clef_compile += password;

            for (i = 0; i < password.Length; i++)
            {
                clef_compile = clef_compile + clef_inverted[i];
                clef_compile = clef_compile + password[i];
            }

            clef_compile += clef_inverted;

            // When the key length equals that fixed string's length, the characters at indexes 6,
            // 5 and 3 are appended. These indexes exist because the password holds at least the
            // six channel characters.
            if (clef_compile.Length == mascage_clef.Length)
            {
                clef_compile = clef_compile + clef_compile[6];
                clef_compile = clef_compile + clef_compile[5];
                clef_compile = clef_compile + clef_compile[3];
            }


            // bourrage de la clé jusqu'a 10000 caractères
            int z = 0;
            // Each round doubles the key and adds one character, so 32 becomes 65, 131, 263 and so
            // on, reaching 16895 after nine rounds.
            while (clef_compile.Length < 10000)
            {
                // On rallonge la clef en la doublant puis en ajoutant un de ses caractères
                clef_compile = clef_compile + clef_compile;
                clef_compile = clef_compile + clef_compile[z];
                z++;
                if (z > clef_compile.Length)
                {
                    z = 2;
                }

            }

            // Hachage de la clef avec encore d'autre facteurs.
            string newkey = Hachage(clef_compile, clef_compile.Length);

            // En utilisant la nouvelle clef comme clef d'encodage
            int y;
            int clef_compt = 0;
            y = newkey.Length;
            clef_compt = 0;
            maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);
            // Starting at 13 leaves the 13-character header literal unscrambled; the key repeats
            // cyclically over the rest of the buffer.
            for (long k = 13; k < this.Partition__lg_buf1; k++)
            {

                Partition__buf1[k] = Convert.ToByte(Partition__buf1[k] ^ newkey[clef_compt]);
                clef_compt++;
                if (clef_compt >= y) { clef_compt = 0; }
                if (k - progress2 > taille)
                {
                    progress2 = Convert.ToInt32(k);
                    MajVue();
                }
            }




            // cryptage de la signature numérique
            if (sign.ok == true)
            {
                clef_compt = 0;
                progress2 = 0;
                for (long k = 13; k < this.Partition__lg_buf1; k++)
                {
                    Partition__buf1[k] = Convert.ToByte(Partition__buf1[k] ^ sign.str_sign[clef_compt]);
                    clef_compt++;
                    if (clef_compt >= sign.str_sign.Length) { clef_compt = 0; }
                    if (k - progress2 > taille)
                    {
                        progress2 = Convert.ToInt32(k);
                        MajVue();
                    }
                }
            }
        }


        /// <summary>
        /// Writes the buffer, then the file count framed by its marker on both sides, then the
        /// buffer length framed the same way, then 45 '%' bytes. With 3 files and a 5000-byte
        /// buffer, the trailer holds "3" and "5000" inside their markers.
        /// </summary>
        private bool Partition__EnregistrementFichier(string path, string encadrement_nb_fichiers, string encadrement_taille_buffer, long nb_fichiers)
        {
            progress3 = 0;
            text_progress3 = res.GetRessource(16);
            // On enregistre le nombre de fichiers. On met des <> de part et d'autres pour ne pas confondre avec les *e du cryptage.
            string nb_fichier = encadrement_nb_fichiers + nb_fichiers.ToString() + encadrement_nb_fichiers;
            // on enregistre la taille du buffer également
            string taille_buffer = encadrement_taille_buffer + Convert.ToString(this.Partition__lg_buf1) + encadrement_taille_buffer;
            maximun_progress3 = Convert.ToInt32(this.Partition__lg_buf1) + nb_fichier.Length + taille_buffer.Length;
            long taille_sous_chargement = maximun_progress3 / 1000000;
            path += ".wses";

            bool verif_file_path = false;

            // Loops until a path is writable and, on a lettered drive, has room; each failure
            // forces archive mode, so the next round asks for a new path through the dialog.
            while (verif_file_path == false)
            {

                if (archive == true)
                {
                    path = GetPathDeRemplacement(path);
                    if (path == "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES") { return false; }
                }


                try
                {
                    // Test write: creating and deleting the file proves the path is writable
                    // before the real write.
                    using (FileStream filetest = File.Open(path, FileMode.Create, FileAccess.ReadWrite))
                    {
                        filetest.Close();
                        File.Delete(path);
                    }


                }
                catch (Exception)
                {
                    archive = true;
                    continue;
                }




                string disk = "";
                disk += path[0];

                // Only an upper-case drive letter leads to the free-space test; any other first
                // character accepts the path as it is.
                if (disk != "A" && disk != "B" && disk != "C" && disk != "D" && disk != "E" && disk != "F" && disk != "G" &&
                     disk != "H" && disk != "I" && disk != "J" && disk != "K" && disk != "L" && disk != "M" && disk != "N" &&
                    disk != "O" && disk != "P" && disk != "Q" && disk != "R" && disk != "S" && disk != "T" && disk != "U" &&
                     disk != "V" && disk != "W" && disk != "X" && disk != "Y" && disk != "Z") { break; }

                DriveInfo di = new DriveInfo(disk);
                long freespace = di.TotalFreeSpace;
                // Needs the buffer length plus 10000 bytes free; otherwise archive mode is forced
                // and a new path is requested.
                if (freespace >= this.Partition__lg_buf1 + 10000) { break; }

                archive = true;
            }

            Stream sw = File.Open(path, FileMode.OpenOrCreate);
            // OpenOrCreate does not truncate, so SetLength(0) removes any older content before
            // writing.
            sw.SetLength(0);


            // Shared refresh counter for all four write loops; with a total under 1,000,000 bytes
            // the threshold is 0 and every byte triggers a refresh.
            long taille_sous_chargement2 = 0;
            for (long k = 0; k < this.Partition__lg_buf1; k++)
            {
                sw.WriteByte(Partition__buf1[k]);
                progress3++;
                taille_sous_chargement2++;
                if (taille_sous_chargement2 >= taille_sous_chargement)
                {
                    taille_sous_chargement2 = 0;
                    MajVue();
                }
            }

            for (int i = 0; i < nb_fichier.Length; i++)
            {
                sw.WriteByte(Convert.ToByte(nb_fichier[i]));
                progress3++;
                taille_sous_chargement2++;
                if (taille_sous_chargement2 >= taille_sous_chargement)
                {
                    taille_sous_chargement2 = 0;
                    MajVue();
                }
            }


            for (int i = 0; i < taille_buffer.Length; i++)
            {
                sw.WriteByte(Convert.ToByte(taille_buffer[i]));
                progress3++;
                taille_sous_chargement2++;
                if (taille_sous_chargement2 >= taille_sous_chargement)
                {
                    taille_sous_chargement2 = 0;
                    MajVue();
                }
            }

            // On met un truc au bout pour faire KE dalle 
            char car_remplissage = '%';
            for (int i = 0; i < 45; i++)
            {
                sw.WriteByte(Convert.ToByte(car_remplissage));
                progress3++;
                taille_sous_chargement2++;
                if (taille_sous_chargement2 >= taille_sous_chargement)
                {
                    taille_sous_chargement2 = 0;
                    MajVue();
                }
            }

            sw.Close();
            return true;
        }

        /// <summary>
        /// Tries every start position from start up to the buffer length minus the marker length,
        /// minus one, and returns the first match. It returns 0 when nothing matches, the same
        /// value as a match at index 0.
        /// </summary>
        private long Partition__FindSeparateur(long start, string separateur)
        {
            string str;
            for (long i = start; i < this.Partition__lg_buf1 - separateur.Length; i++)
            {
                str = "";
                for (long j = 0; j < separateur.Length; j++)
                {
                    str = str + Convert.ToChar(Partition__buf1[i + j]);
                }
                if (str == separateur)
                {
                    return i;
                }
            }
            return 0;
        }

        private byte Partition__GetData(long index)
        {
            return Partition__buf1[index];
        }


        /// <summary>
        /// Locates the first sep1 at or after start, then the next sep2 after it, and reads the
        /// bytes between them.
        /// </summary>
        string Partition__GetStringEntreSeparateurs(long start, string sep1, string sep2)
        {
            long index1 = this.Partition__FindSeparateur(start, sep1) + sep1.Length;
            long index2 = Partition__FindSeparateur(index1, sep2);
            string retour_fonction = "";
            for (long i = index1; i < index2; i++)
            {
                retour_fonction += Partition__buf1[i];
            }
            return retour_fonction;
        }
        #endregion


        #region Functions private
        /// <summary>
        /// Stores the requested length and resets the cursor before allocating, so on failure the
        /// length field still holds the requested size while the array is unchanged.
        /// </summary>
        private bool Partition__SetTailleBuffer(long taille)
        {
            Partition__lg_buf1 = taille;
            Partition__point_buf1 = 0;
            bool retour_fonction = false;
            try
            {
                Partition__buf1 = new byte[taille];
                retour_fonction = true;
            }
            catch (Exception)
            {
                retour_fonction = false;
            }
            return retour_fonction;
        }

        /// <summary>
        /// Proposes the original file name, for example "Docs.wses", in the user's documents
        /// folder. It returns the chosen path, or the error text the caller compares against when
        /// the dialog is not confirmed.
        /// </summary>
        private string GetPathDeRemplacement(string path_d_origine)
        {
            SaveFileDialog sf = new SaveFileDialog();
            FileInfo info = new FileInfo(path_d_origine);
            sf.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string filtre_ch = res.GetRessource(103);
            filtre_ch += " (*.wses)|*.wses";
            sf.Filter = filtre_ch;
            sf.FilterIndex = 2;
            sf.RestoreDirectory = true;
            sf.DefaultExt = "wses";
            sf.FileName = info.Name;
            if (sf.ShowDialog() == DialogResult.OK)
            {
                return sf.FileName;
            }
            return "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES";
        }

        #endregion

        /// <summary>
        /// Utilisé pour le hachage de la clef avant mascage. Pour pouvoir faire un mascage lineaire au maximum.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        private string GetHachageClef(string password)
        {
            // hachage de la clef pour le mascage.
            return Convert.ToString(Math.Round(Math.PI, 15)) + Convert.ToString(Math.Round(Math.E, 15));
        }

        #region hachage pour codage
        /// <summary>
        /// Permet de faire le hachage du fichier puor permettre le décodage plus tard.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static string Hachage(string str, long size)
        {
            #region remplir les caractères manquants jusqu'a la taille demandée.
            // Brings str to exactly size characters, derives a symbol string from its character
            // sum, and XORs str with that string cyclically.
            int i;

            // Pads by repeating characters from the start; "abc" with size 5 becomes "abcab".
            if (str.Length < size)
            {
                i = 0;
                while (str.Length < size)
                {
                    str = str + str[i];
                    i++;
                    if (i >= str.Length) { i = 0; }

                }


            }


            int j;
            // Folds the extra characters back by averaging each one into a slot, wrapping around.
            // "abcd" with size 2 gives slot 0 = 97/2 = 48, then (99 + 48)/2 = 73, and slot 1 = 49,
            // then (100 + 49)/2 = 74, so "IJ".
            if (str.Length > size)
            {

                byte[] buf_proto = new byte[size];
                int y = 0;
                for (j = 0; j < str.Length; j++)
                {
                    byte data = Convert.ToByte(((byte)str[j] + buf_proto[y]) / 2);
                    buf_proto[y] = data;
                    y++;
                    if (y >= size) { y = 0; }

                }


                str = "";
                for (j = 0; j < size; j++)
                {
                    str += Convert.ToChar(buf_proto[j]);
                }

            }
            #endregion

            #region Premier traitement de chaine

            // Same sum, integer-divided logarithm and digit-to-symbol steps as the key-file hash
            // in VerrouillageDossier.
            long som_val = 0;
            for (i = 0; i < str.Length; i++)
            {
                som_val = som_val + str[i];
            }

            string hach_calcul = Convert.ToString(som_val);
            for (i = 1; i < 6; i++)
            {
                hach_calcul = hach_calcul + Convert.ToString(Math.Round(Math.Log10(som_val / i), 10));
                hach_calcul = hach_calcul + Convert.ToString(Math.Round(Math.Log(som_val / i), 10));
            }

            hach_calcul = hach_calcul.Replace(".", "");
            string hach_calcul2 = "";

            for (i = 0; i < hach_calcul.Length; i++)
            {
                if (hach_calcul[i] == '0') { hach_calcul2 = hach_calcul2 + '@'; }
                if (hach_calcul[i] == '1') { hach_calcul2 = hach_calcul2 + '+'; }
                if (hach_calcul[i] == '2') { hach_calcul2 = hach_calcul2 + 'A'; }
                if (hach_calcul[i] == '3') { hach_calcul2 = hach_calcul2 + 'h'; }
                if (hach_calcul[i] == '4') { hach_calcul2 = hach_calcul2 + '='; }
                if (hach_calcul[i] == '5') { hach_calcul2 = hach_calcul2 + 'z'; }
                if (hach_calcul[i] == '6') { hach_calcul2 = hach_calcul2 + '7'; }
                if (hach_calcul[i] == '7') { hach_calcul2 = hach_calcul2 + '$'; }
                if (hach_calcul[i] == '8') { hach_calcul2 = hach_calcul2 + '£'; }
                if (hach_calcul[i] == '9') { hach_calcul2 = hach_calcul2 + 'W'; }
            }
            hach_calcul = hach_calcul2;


            
            #endregion

            #region creation de la chaine.
            string str3 = "";
            int z = 0;
            for (j = 0; j < str.Length; j++)
            {
                if (z >= hach_calcul.Length) { z = 0; }
                // A zero XOR result becomes '_', so the output always keeps one character per
                // input character, unlike Signature.Hachage, which drops zeros.
                int xor_result = (byte)str[j] ^ Convert.ToByte(hach_calcul[z]);
                if (xor_result != 0) { str3 = str3 + Convert.ToChar(xor_result); }
                else {
					str3 = str3 + '_'; 
				}
                z++;
            }

            return str3;
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Turns a file's creation, write and access times (UTC), its length and one attribute name
    /// into a single string joined by the element marker. Dates are converted with the current
    /// culture, so the text depends on regional settings.
    /// </summary>
    public class ConvertFileStatus
    {
        public string separateur = "<784090_320825>";

        public ConvertFileStatus()
        {
            separateur = separateur.Replace("_", "");

        }

        public string GetStringFileStatus(string fileName)
        {
            string sortie_car = "";
            FileInfo fileinfo = new FileInfo(fileName);

            sortie_car = sortie_car + Convert.ToString(fileinfo.CreationTimeUtc);
            sortie_car = sortie_car + separateur;

            sortie_car = sortie_car + Convert.ToString(fileinfo.LastWriteTimeUtc);
            sortie_car = sortie_car + separateur;

            sortie_car = sortie_car + Convert.ToString(fileinfo.LastAccessTimeUtc);
            sortie_car = sortie_car + separateur;

            sortie_car = sortie_car + Convert.ToString(fileinfo.Length);
            sortie_car = sortie_car + separateur;


            // transformation des attributs de fichier : le premier attribut present dans cet ordre est garde.
            FileAttributes atr = File.GetAttributes(fileName);
            // An exact Normal value gives "normal"; otherwise the first flag found wins, so Hidden
            // | Archive gives "hidden". No listed flag also gives "normal".
            if (atr == FileAttributes.Normal)
            {
                sortie_car = sortie_car + "normal"; return sortie_car;
            }

            if ((atr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                sortie_car = sortie_car + "readOnly"; return sortie_car;
            }

            if ((atr & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                sortie_car = sortie_car + "hidden"; return sortie_car;
            }

            if ((atr & FileAttributes.System) == FileAttributes.System)
            {
                sortie_car = sortie_car + "system"; return sortie_car;
            }

            if ((atr & FileAttributes.Directory) == FileAttributes.Directory)
            {
                sortie_car = sortie_car + "directory"; return sortie_car;
            }

            if ((atr & FileAttributes.Archive) == FileAttributes.Archive)
            {
                sortie_car = sortie_car + "archive"; return sortie_car;
            }

            sortie_car = sortie_car + "normal"; return sortie_car;

        }
    }

    /// <summary>
    /// Carries the key-file characters, the symbol string derived from them, and whether a usable
    /// key remains after hashing.
    /// </summary>
    class Signature
    {
        public string str_sign;
        public string hach;
        public bool ok;


        public Signature()
        {
            str_sign = "";
            hach = "";
        }

        /// <summary>
        /// XORs each key character with the symbol string cyclically and drops zero results, so the
        /// key can come out shorter than the file. ok is true only if at least one character
        /// remains, and an empty key file gives ok false.
        /// </summary>
        public void Hachage()
        {
            // même principe que pour la parition.
            string str3 = "";
            int z = 0;
            for (int j = 0; j < str_sign.Length; j++)
            {
                if (z >= hach.Length) { z = 0; }
                int i1 = Convert.ToByte(str_sign[j]) ^ Convert.ToByte(hach[z]);
                if (i1 != 0) { str3 = str3 + Convert.ToChar(i1); }
                z++;
            }

            str_sign = str3;
            // une signature vide ne code rien
            ok = str_sign.Length > 0;
        }
    }

    /// <summary>
    /// Collects paths as text in tb_aloc; the caller sets separateur_dossiers and clears tb_aloc
    /// before scanning.
    /// </summary>
    public class ScanFich
    {
        public string separateur_dossiers;
        public string tb_aloc;

        /// <summary>
        /// Appends every file path below the folder, each preceded by 13 dots; VerrouillageDossier
        /// uses ScanRep instead.
        /// </summary>
        public void Scan(String targetDirectory)
        {
            // Process the list of files found in the directory.
            String[] fileEntries = Directory.GetFiles(targetDirectory);
            foreach (String fileName in fileEntries)
            {
                FonctionSurFichier(fileName);
            }

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (String subdirectory in subdirectoryEntries)
            {
                Scan(subdirectory);
            }
        }

        /// <summary>
        /// Adds each subdirectory before its own children. With root R holding A (which holds A1)
        /// and B, the list after the root reads R\A, R\A\A1, R\B, in the order
        /// Directory.GetDirectories returns them.
        /// </summary>
        public void ScanRep(String targetDirectory)
        {
            String[] fileEntries = Directory.GetFiles(targetDirectory);

            // Recurse into subdirectories of this directory.
            String[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (String subdirectory in subdirectoryEntries)
            {
                FonctionSurDossier(subdirectory);
                ScanRep(subdirectory);
            }
        }

        public void FonctionSurFichier(string filepath)
        {
            tb_aloc += ".............";
            tb_aloc += filepath;
        }

        /// <summary>
        /// Every folder path is followed by the folder marker, including the last one.
        /// </summary>
        public void FonctionSurDossier(string filepath)
        {
            tb_aloc += filepath;
            tb_aloc += separateur_dossiers;
        }
    }
}
