/*
 * Locks a folder into one encrypted .wses file and then, unless archive is set, overwrites and
 * deletes the originals. VerrouillageDossier runs the steps in a fixed order:
 * CalculTaillePartition walks the tree to total the exact archive size, Partition__SetTailleBuffer
 * allocates one byte array of that size, and ChargementFichiersDansBuffer fills it through
 * Partition__AddData with each file's name, status string and contents between marker strings.
 * These records follow a 13-character protocol tag and the text ScanFich leaves in tb_aloc.
 * Partition__CryptageBuffer writes everything after the tag to a temporary file and encrypts it
 * with DES, TripleDES or AES using keys derived by Hachage, and Partition__EnregistrementFichier
 * assembles the tag, the ciphertext and a clear trailer into the output file. Progress is exposed
 * through public fields that the calling form reads whenever MajVue lets queued window messages
 * run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WNSResources;
using WNS1020;

namespace WNS00000
{
    /// <summary>
    /// Totals, counters and flags are only ever added to or set to true by these methods, so each
    /// call on an instance starts from whatever earlier calls on the same instance left behind.
    /// </summary>
    public class CodeurWN00000
    {
        //variables externes

        #region definitions
        WNSRessources res;
        /// <summary>
        /// Marker strings that frame the parts of the archive: borne_liste_dossiers brackets the
        /// folder list, separateur_elements_fichiers sits between a file's name, status and data,
        /// separateur_fichiers closes each file record, and the two encadrement markers bracket the
        /// clear trailer fields. separateur_dossiers is handed to ScanFich.
        /// </summary>
        string borne_liste_dossiers = "<985672_904856>";
        string separateur_dossiers = "<23443587_4983>";
        string separateur_fichiers = "<4675912_34731>";
        string separateur_elements_fichiers = "<784090_320825>";
        string encadrement_nb_fichiers = "<875987_698760>";
        string encadrement_taille_buffer = "<584962_834952>";
        string memo_password = "";
        /// <summary>
        /// Progress values polled by the calling form; index 1 counts the main steps, index 2 the
        /// current phase and index 3 the current file or write. Every maximum is set through
        /// Convert.ToInt32, so a value above int.MaxValue throws.
        /// </summary>
        public int maximum_progress1 = 0;
        public int progress1 = 0;
        public int maximum_progress2 = 0;
        public int progress2 = 0;
        public int maximun_progress3 = 0;
        public int progress3 = 0;
        /// <summary>
        /// Built by the same additions in CalculTaillePartition; the first sizes the buffer and the
        /// second is compared against it and against the 2 GB limit.
        /// </summary>
        long resultat_calcul_taille_partition;
        long resultat_calcul_taille_partition_verification;
        /// <summary>
        /// Partition__buf1 holds the whole plain archive, Partition__lg_buf1 its allocated length
        /// and Partition__point_buf1 the next index to write; the index is reset only by
        /// Partition__SetTailleBuffer and advanced only by Partition__AddData.
        /// </summary>
        long Partition__lg_buf1;
        public long Partition__point_buf1;
        byte[] Partition__buf1;
        /// <summary>
        /// Raw password text; Hachage turns it into the cipher key inside each Encrypt method.
        /// </summary>
        private string password = "";
        long total_volume_fichiers;
        /// <summary>
        /// Incremented once per file copied into the buffer and written as the file-count field of
        /// the archive trailer.
        /// </summary>
        long nb_fichier_dans_archive;
        long nb_fichier_pour_progress;
        /// <summary>
        /// Set by VerrificationAccesFichier when a file already carrying the archive extension is
        /// found; locking then stops with PROTECTED_FOLDER_FOUND.
        /// </summary>
        bool presence_fichier_wses_dans_dossier = false;
        /// <summary>
        /// True when the originals are kept (sup_clair false) or when the file cannot be written
        /// beside the folder; it makes Partition__EnregistrementFichier ask for a location and
        /// makes VerrouillageDossier skip wiping and deletion.
        /// </summary>
        bool archive = false;
        /// <summary>
        /// Plain payload is written to path_temp1 and the cipher output to path_temp2, both in a
        /// fixed folder under the roaming application-data folder.
        /// </summary>
        string path_temp1;
        string path_temp2;
        /// <summary>
        /// Set when a name holds a character above 255 or a file cannot be opened for reading and
        /// writing.
        /// </summary>
        bool memo_fichier_non_accessible;
        ConvertFileStatus conv_fil_stat;
        /// <summary>
        /// Channel digits padded to at least six characters; Hachage turns them into the cipher IV.
        /// </summary>
        string crypt_canal = "";
        ScanFich scan;
        /// <summary>
        /// Header copied first into the buffer: protocol tag, borne_liste_dossiers, the ScanFich
        /// text, borne_liste_dossiers again.
        /// </summary>
        string string_dossiers = "";
        public string text_progress1 = "";
        public bool affichage_progress1 = true;
        public string text_progress2 = "";
        public bool affichage_progress2 = true;
        public string text_progress3 = "";
        public bool affichage_progress3 = true;
        private string protocole_name = "WNS915";

        #endregion
        /// <summary>
        /// Directory.CreateDirectory does nothing when the folder already exists, so constructing
        /// more than one instance is harmless for the temporary folder.
        /// </summary>
        public CodeurWN00000()
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WinSesame");
            path_temp1 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WinSesame\\tmp1.tmp";
            path_temp2 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WinSesame\\tmp2.tmp";
            // Every marker literal has its underscores stripped here, so only the remaining
            // characters are ever written into the buffer or searched for; the size calculation
            // uses these stripped lengths.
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
        }
        /// <summary>
        /// Returns "OK" or a status string naming the step that stopped it. Steps run in this order
        /// so that the archive is written before any original is overwritten: size, allocate, fill,
        /// encrypt, write the archive, wipe and delete originals, wipe the buffer. mem_vip and
        /// disk_vip are pass counts for memory and disk overwriting.
        /// </summary>
        public string VerrouillageDossier(string path, string pass, string canal, string path_cle_num, bool sup_clair, int mem_vip, int disk_vip, int valid, string language, string protocole)
        {
            res = new WNSRessources(language);
            long code_autorisation = 1139030826;
            #region test validite de la chaine
            // Keeping the plaintext means writing the archive elsewhere: archive also routes
            // Partition__EnregistrementFichier through the save dialog.
            if (sup_clair == false)
            {
                archive = true;
            }
            string resultat = "";
            // The call is refused unless the caller passes the expected constant in valid.
            if (valid != code_autorisation)
            {
                resultat = "NOT_ALLOWED";
                return resultat;
            }
            #endregion
            // Removing one trailing separator makes the archive name sit beside the folder:
            // "C:\data\" becomes "C:\data", giving "C:\data.wses" instead of a file inside the
            // folder.
            if (path.EndsWith("\\") == true)
            {
                path = path.Remove(path.Length - 1);
            }
            if (Directory.Exists(path) == false)
            {
                resultat = "DIRECTORY_NO_EXIST";
                return resultat;
            }
            #region declarations
            // progress1 climbs through the fixed steps against a maximum of 10.
            text_progress1 = path;
            maximum_progress1 = 10;
            progress1 = 1;
            text_progress2 = res.GetRessource(100);
            text_progress3 = res.GetRessource(101);
            MajVue();
            password = pass;
            // Left-pads with zeros to six characters: "42" becomes "000042"; longer values are
            // kept as they are.
            while (canal.Length < 6)
            {
                canal = "0" + canal;
            }
            crypt_canal = canal;
            scan.separateur_dossiers = separateur_dossiers;
            scan.tb_aloc = "";
            #endregion
            #region calcul de la taille de l'archive
            #region codage de la liste des dossiers
            // Each tag is exactly 13 characters, which is why Partition__CryptageBuffer skips the
            // first 13 buffer bytes and Partition__EnregistrementFichier writes those 13 bytes in
            // clear. For any other protocole string the header starts with whatever
            // string_dossiers already held.
            if (protocole == "TripleDES")
            {
                string_dossiers = "WNSTriDESFile";
            }
            if (protocole == "DES")
            {
                string_dossiers = "WNSDESameFile";
            }
            if (protocole == "AES")
            {
                string_dossiers = "WNSAESameFile";
            }
           
            string_dossiers += borne_liste_dossiers;
            // Whatever ScanRep leaves in tb_aloc (cleared above) becomes part of the header
            // between the two bounds.
            scan.FonctionSurDossier(path);
            scan.ScanRep(path);
            string_dossiers += scan.tb_aloc;
            string_dossiers += borne_liste_dossiers;
            #endregion
            // Must run before the buffer is allocated; it also sets the wses and access flags
            // checked below.
            CalculTaillePartition(path);
            progress1++;
            MajVue();
            #endregion
            #region test la taille totale de l'archive <= 2Go
            // 2147483647 is int.MaxValue; buffer lengths and positions are later converted with
            // Convert.ToInt32 for the progress bars, and the archive must fit in a single byte
            // array.
            if ((resultat_calcul_taille_partition_verification > 2147483647) || (resultat_calcul_taille_partition != resultat_calcul_taille_partition_verification))
            {
                resultat = "OVERSIZE_2GO";
                return resultat;
            }
            #endregion
            #region test de la présence de fichiers .wses ou de fichiers inaccessibles
            // Checked only after the whole tree has been sized, so every read-only attribute in
            // the tree has already been cleared even when locking stops here.
            if (presence_fichier_wses_dans_dossier == true)
            {
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15); //Accès impossible aux fichiers
                text_progress2 = res.GetRessource(15); //Accès impossible aux fichiers
                MajVue();
                resultat = "PROTECTED_FOLDER_FOUND";
                return resultat;
            }
            // le format garde un octet par caractere : un nom de dossier qui en sort ne peut etre enferme
            foreach (char car in string_dossiers) { if (car > 255) { memo_fichier_non_accessible = true; } }
            if (memo_fichier_non_accessible == true)
            {
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15); //Accès impossible aux fichiers
                text_progress2 = "ERROR_NO_ACCESS_FILE";
                MajVue();
                resultat = "ERROR_NO_ACCESS_FILE";
                return resultat;
            }
            #endregion
            // Exact byte count: per-file records plus the header, one byte per character. If
            // allocation fails, nothing has been written yet.
            if (Partition__SetTailleBuffer(resultat_calcul_taille_partition + string_dossiers.Length) == false)
            {
                maximun_progress3 = 100;
                progress3 = 0;
                maximum_progress2 = 100;
                progress2 = 0;
                maximum_progress1 = 100;
                progress1 = 0;
                text_progress3 = res.GetRessource(15); //Accès impossible aux fichiers
                text_progress2 = "MEMORY_ALLOCATION_ERROR";
                resultat = "MEMORY_ALLOCATION_ERROR";
                return resultat;
            }
            progress1++;
            MajVue();
            // Convert.ToByte(char) throws for values above 255; the checks above stop before that
            // can happen.
            for (int i = 0; i < string_dossiers.Length; i++)
            {
                Partition__AddData(Convert.ToByte(string_dossiers[i]));
            }
            progress1++;
            MajVue();
            // Fills the buffer right after the header; it must add exactly the bytes counted by
            // CalculTaillePartition or Partition__AddData runs past the array end.
            ChargementFichiersDansBuffer(path);
            progress1++;
            maximun_progress3 = 100;
            progress3 = 0;
            maximum_progress2 = 100;
            progress2 = 100;
            maximum_progress2 = 100;
            progress2 = 0;
            text_progress2 = res.GetRessource(13);
            text_progress3 = "";
            MajVue();
            // The short sleeps between two MajVue calls give the form time to repaint the reset
            // progress before encryption blocks the thread.
            System.Threading.Thread.Sleep(100);
            MajVue();
            System.Threading.Thread.Sleep(100);

            // Produces path_temp2, which Partition__EnregistrementFichier reads below.
            CryptageBuffer(protocole);
            // le fichier temporaire en clair est masque puis supprime des qu'il est code
            MascageFichier(disk_vip, path_temp1);
            File.Delete(path_temp1);
            progress1++;
            text_progress2 = "";
            maximun_progress3 = 100;
            progress3 = 0;
            maximum_progress2 = 100;
            progress2 = 0;
            MajVue();
            // Returning here leaves the original files untouched, since wiping and deletion come
            // only after a successful write.
            if (Partition__EnregistrementFichier(path, encadrement_nb_fichiers, encadrement_taille_buffer, nb_fichier_dans_archive) == false)
            {
                return "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES";
            }
            maximun_progress3 = 100;
            progress3 = 0;

            progress1 ++;
            text_progress2 = res.GetRessource(89);
            MajVue();
            // Originals are overwritten only after the archive exists and only when they are not
            // being kept.
            if (archive == false)
            {
                DiskVipper(disk_vip, path);
            }

            progress1++;
            text_progress2 = res.GetRessource(90);
            MajVue();
            // The buffer is overwritten last because Partition__EnregistrementFichier still reads
            // its first 13 bytes; with mem_vip 0 it keeps the plaintext.
            MascageMemoire(mem_vip);
            maximum_progress2 = 100;
            progress2 = 0;
            text_progress2 = "";
            progress1++;
            #region suppression du repertoire
            // Files are deleted one by one first, then the emptied tree is removed recursively.
            if (archive == false)
            {
                text_progress3 = res.GetRessource(17);
                SuppressionRepertoire(path);
                SuppressionRepertoiresVide(path);
            }
            #endregion
            progress1++;
            text_progress3 = res.GetRessource(18); //Fin du verrouillage
            maximun_progress3 = 2;
            progress3 = 0;
            MajVue();
            text_progress3 = res.GetRessource(18); //Fin du verrouillage
            MajVue();
            return "OK";
        }
        /// <summary>
        /// Adds, for each file, its length, its status string, its full path and three markers,
        /// exactly mirroring the record ChargementFichiersDansBuffer writes: name, element marker,
        /// status, element marker, data, file marker. Files are visited before subdirectories,
        /// recursively.
        /// </summary>
        private void CalculTaillePartition(string targetDirectory)
        {
            string[] fileEntries = Directory.GetFiles(targetDirectory);
            FileInfo leFileInfo;
            foreach (string fileName in fileEntries)
            {
                leFileInfo = new FileInfo(fileName);
                #region calcul des tailles
                resultat_calcul_taille_partition += leFileInfo.Length;
                total_volume_fichiers += leFileInfo.Length;
                resultat_calcul_taille_partition_verification += leFileInfo.Length;
                // Each marker is counted by its character length because it is later stored one
                // byte per character.
                resultat_calcul_taille_partition += separateur_elements_fichiers.Length; //nombre de caracteres du séparateur
                resultat_calcul_taille_partition_verification += separateur_elements_fichiers.Length;
                // The size is only right if GetStringFileStatus returns a string of the same
                // length here and again during loading, and if no file changes size in between.
                string file_status = GetFileStatus(fileName);
                resultat_calcul_taille_partition += file_status.Length;
                resultat_calcul_taille_partition_verification += file_status.Length;
                resultat_calcul_taille_partition += separateur_elements_fichiers.Length; //nombre de caracteres du séparateur
                resultat_calcul_taille_partition_verification += separateur_elements_fichiers.Length;
                resultat_calcul_taille_partition += fileName.Length;
                resultat_calcul_taille_partition_verification += fileName.Length;
                resultat_calcul_taille_partition += separateur_fichiers.Length; //nombre de caracteres du séparateur
                resultat_calcul_taille_partition_verification += separateur_fichiers.Length;
                #endregion
                // Runs for each file during sizing, so its side effects (attribute changes, flags)
                // happen before any decision to proceed.
                VerrificationAccesFichier(fileName);
                nb_fichier_pour_progress += 1;
            }
            string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (string subdirectory in subdirectoryEntries)
            {
                CalculTaillePartition(subdirectory);
            }
        }
        /// <summary>
        /// Separate instance per call; ChargementFichiersDansBuffer calls the same method so both
        /// passes see the same status format.
        /// </summary>
        string GetFileStatus(string path)
        {
            ConvertFileStatus cv_fs = new ConvertFileStatus();
            return cv_fs.GetStringFileStatus(path);
        }
        /// <summary>
        /// Sets presence_fichier_wses_dans_dossier or memo_fichier_non_accessible; it never clears
        /// them.
        /// </summary>
        private void VerrificationAccesFichier(string fileName)
        {
            // Matches only all-lowercase or all-uppercase extensions: "a.WSES" is flagged,
            // "a.Wses" is not.
            if (fileName.EndsWith(".wses") || fileName.EndsWith(".WSES"))
            {
                presence_fichier_wses_dans_dossier = true;
            }
            // de meme pour un nom de fichier
            foreach (char car in fileName) { if (car > 255) { memo_fichier_non_accessible = true; } }
            #region gestion de la protection ecriture
            FileAttributes attributes;
            attributes = File.GetAttributes(fileName);
            string valeur_attribut;
            valeur_attribut = Convert.ToString(attributes);
            // The enum text of a flags value lists every set flag, such as "ReadOnly, Archive".
            // FileAttributes.Normal replaces all attributes, so hidden or system flags are dropped
            // along with read-only.
            if (valeur_attribut.Contains("ReadOnly") == true)
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
            }
            #endregion
            // Opening for read and write and closing at once proves the file can be read,
            // overwritten and deleted later; any exception, such as a sharing lock or denied
            // access, only sets the flag.
            try
            {
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
                {}
            }
            catch (Exception)
            {
                memo_fichier_non_accessible = true;
            }
        }
        /// <summary>
        /// Appends one record per file in the same order CalculTaillePartition counted them, then
        /// recurses into subdirectories.
        /// </summary>
        private void ChargementFichiersDansBuffer(string path)
        {
            string[] fileEntries = Directory.GetFiles(path);
            #region progress de mise en sommes des octets
            // Progress refresh threshold: a 50,000,000-byte buffer gives 50, so the bar updates
            // roughly every 50 bytes; under 1,000,000 bytes it is 0 and updates on every byte.
            long incremente_progress_partition = Partition__lg_buf1 / 1000000;
            #endregion
            foreach (string fileName in fileEntries)
            {
                string nom_fichier_en_cours = fileName;
                #region envoi de données pour l'ihm
                // Shows only the file name: with path "C:\data\sub" and file "C:\data\sub\a.txt"
                // the replace leaves "\a.txt" and the second replace gives "a.txt".
                text_progress3 = nom_fichier_en_cours.Replace(path, "");
                text_progress3 = text_progress3.Replace("\\", "");
                MajVue();
                // The whole buffer length is the maximum, so progress2 shows the overall fill
                // position, not the current file.
                maximum_progress2 = Convert.ToInt32(Partition__lg_buf1);
                text_progress2 = res.GetRessource(12);
                #endregion
                // The full path is stored, one byte per character, matching fileName.Length in the
                // size calculation.
                for (int i = 0; i < fileName.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(fileName[i]));
                }
                #region envoi de données pour l'ihm
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();
                #endregion
                for (int i = 0; i < separateur_elements_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_elements_fichiers[i]));
                }
                #region envoi de données pour l'ihm
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();
                #endregion
                ConvertFileStatus conv_fil_stat = new ConvertFileStatus();
                string file_status = conv_fil_stat.GetStringFileStatus(fileName);
                for (int i = 0; i < file_status.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(file_status[i]));
                }
                #region envoi de données pour l'ihm
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();
                #endregion
                for (int i = 0; i < separateur_elements_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_elements_fichiers[i]));
                }
                #region envoi de données pour l'ihm
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();
                #endregion
                #region mise en memoire du fichier tampon
                // Reads full 1000-byte chunks only while more than 1000 bytes remain: a 2500-byte
                // file gives chunks of 1000 and 1000, then 500 in the remainder step; an exact
                // 1000-byte file skips the loop entirely.
                int taille_lecture_buffer = 1000;
                byte[] buffer = new byte[taille_lecture_buffer];
                Stream file;
                file = File.Open(fileName, FileMode.Open, FileAccess.Read);
                long long_file = file.Length;
                long nb_lu = 0;
                progress3 = 0;
                maximun_progress3 = Convert.ToInt32(long_file);
                while ((long_file - nb_lu) > taille_lecture_buffer)
                {
                    #region lecture du buffer
                    file.Read(buffer, 0, taille_lecture_buffer);
                    for (int i = 0; i < taille_lecture_buffer; i++)
                    {
                        Partition__AddData(buffer[i]);
                        // Refreshes only when the write position has moved past the threshold
                        // since the last shown progress value.
                        if ((Partition__point_buf1 - progress2) > incremente_progress_partition)
                        {
                            progress2 = Convert.ToInt32(Partition__point_buf1);
                            MajVue();
                        }
                    }
                    #endregion
                    nb_lu += taille_lecture_buffer;
                    progress3 = Convert.ToInt32(nb_lu);
                    MajVue();
                }
                #region lecture du buffer du reste du fichier
                // Reads the last 0 to 1000 bytes into the same buffer; an empty file adds no data
                // bytes.
                file.Read(buffer, 0, Convert.ToInt32(long_file - nb_lu));
                for (int i = 0; i < Convert.ToInt32(long_file - nb_lu); i++)
                {
                    Partition__AddData(buffer[i]);
                    if ((Partition__point_buf1 - progress2) > incremente_progress_partition)
                    {
                        progress2 = Convert.ToInt32(Partition__point_buf1);
                        MajVue();
                    }
                }
                #endregion
                file.Close();
                #endregion
                #region separation de fichier
                // Closing marker of the record; counted as separateur_fichiers.Length in the size
                // calculation.
                for (int i = 0; i < separateur_fichiers.Length; i++)
                {
                    Partition__AddData(Convert.ToByte(separateur_fichiers[i]));
                }
                #region envoi de données pour l'ihm
                progress2 = Convert.ToInt32(Partition__point_buf1);
                MajVue();
                #endregion
                #endregion
                // One per file record, used for the trailer's file-count field.
                nb_fichier_dans_archive++;
            }
            string[] subdirectoryEntries = Directory.GetDirectories(path);
            foreach (string subdirectory in subdirectoryEntries)
            {
                ChargementFichiersDansBuffer(subdirectory);
            }
        }
        /// <summary>
        /// Sets the encryption status text and passes the stored password to
        /// Partition__CryptageBuffer with an empty second argument.
        /// </summary>
        private void CryptageBuffer(string protocole)
        {
            #region declarations
            text_progress2 = res.GetRessource(13);//"Codage en cours...";
            text_progress3 = "";
            MajVue();
            #endregion
            #region ecriture du fichier tampon
            Partition__CryptageBuffer(password, "", protocole);
            #endregion
        }
        /// <summary>
        /// Application.DoEvents processes queued window messages on the calling thread, which lets
        /// the form repaint and read the public progress fields while the work runs; other UI
        /// events can also run at these points.
        /// </summary>
        private void MajVue()
        {
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Overwrites the whole buffer with alternating 255 and 0 once per pass. The bit is flipped
        /// before each write, so pass 1 starts 255, 0, 255 and pass 2, starting from the flipped
        /// mascage_passe, starts 0, 255, 0. With 0 passes the buffer is left as is.
        /// </summary>
        private void MascageMemoire(int nb_passes)
        {
            bool mascage_passe = false;
            #region mascage mémoire
            for (int j = 0; j < nb_passes; j++)
            {
                #region progress
                int bas_ihm = j + 1;
                text_progress2 = res.GetRessource(90);
                text_progress2 = text_progress2 + " ";
                text_progress2 = text_progress2 + bas_ihm.ToString();
                text_progress2 = text_progress2 + "/";
                text_progress2 = text_progress2 + nb_passes.ToString();
                #endregion
                #region execution mascage
                bool mascage_bit = mascage_passe;
                maximum_progress2 = Convert.ToInt32(Partition__lg_buf1);
                // Same one-per-million refresh threshold as during loading.
                long incremente_progress = Partition__lg_buf1 / 1000000;
                long point_controle_progress = 0;
                for (long i = 0; i < Partition__lg_buf1; i++)
                {
                    mascage_bit = !mascage_bit;
                    point_controle_progress++;
                    if (mascage_bit == true)
                    {
                        Partition__buf1[i] = 255;
                    }
                    else
                    {
                        Partition__buf1[i] = 0;
                    }
                    if ((point_controle_progress > incremente_progress))
                    {
                        progress2 = Convert.ToInt32(i);
                        MajVue();
                        point_controle_progress = 0;
                    }
                }
                #endregion
                mascage_passe = !mascage_passe;
            }
            #endregion
        }
        /// <summary>
        /// Overwrites every file under the folder with MascageFichier, files before subdirectories,
        /// recursively.
        /// </summary>
        private void DiskVipper(int nb_passes, string targetDirectory)
        {
            string dos_string = "";
            dos_string = dos_string + char.ToUpper(targetDirectory[0]);
            // Only a path starting with a drive letter A to Z, in either case, is processed; a
            // network path such as one starting with a backslash is left untouched.
            if ((dos_string == "A") || (dos_string == "B") || (dos_string == "C") || (dos_string == "D") || (dos_string == "E") || (dos_string == "F") || (dos_string == "G") || (dos_string == "H") || (dos_string == "I") || (dos_string == "J") || (dos_string == "K") || (dos_string == "L") || (dos_string == "M") || (dos_string == "N") || (dos_string == "O") || (dos_string == "P") || (dos_string == "Q") || (dos_string == "R") || (dos_string == "S") || (dos_string == "T") || (dos_string == "U") || (dos_string == "V") || (dos_string == "W") || (dos_string == "X") || (dos_string == "Y") || (dos_string == "Z"))
            {
                #region vipper les fichiers du répertoire
                string[] fileEntries = Directory.GetFiles(targetDirectory);
                foreach (string fileName in fileEntries)
                {
                    MascageFichier(nb_passes, fileName);
                }
                #endregion
                #region vipper les sous-dossiers
                string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
                foreach (string subdirectory in subdirectoryEntries)
                {
                    DiskVipper(nb_passes, subdirectory);
                }
                #endregion
            }
        }
        /// <summary>
        /// Removes files only; the folders themselves are removed by SuppressionRepertoiresVide
        /// afterwards.
        /// </summary>
        private void SuppressionRepertoire(string path)
        {
            string[] fileEntries = Directory.GetFiles(path);
            foreach (string fileName in fileEntries)
            {
                SuppressionFichier(fileName);
            }
            string[] subdirectoryEntries = Directory.GetDirectories(path);
            foreach (string subdirectory in subdirectoryEntries)
            {
                SuppressionRepertoire(subdirectory);
            }
        }
        private void SuppressionFichier(string path)
        {
            File.Delete(path);
        }
        /// <summary>
        /// Recursive delete of the folder and anything left in it.
        /// </summary>
        private void SuppressionRepertoiresVide(string path)
        {
            Directory.Delete(path, true);
        }
        /// <summary>
        /// Overwrites a file in place with alternating bytes once per pass; the length is read
        /// once, so the file keeps its size. Pass 1 writes 0, 255, 0 and pass 2 writes 255, 0, 255,
        /// because the starting bit flips after each pass.
        /// </summary>
        private void MascageFichier(int nb_passes, string path)
        {
            #region déclarations
            FileInfo fich = new FileInfo(path);
            long lg_fich = fich.Length;
            bool mascage_passe = false;
            bool mascage_bit = false;
            long point_controle_progress;
            #endregion
            #region mascage mémoire
            for (int j = 0; j < nb_passes; j++)
            {
                #region progress
                text_progress2 = res.GetRessource(89);//"Mascage du disque dur passe ";
                text_progress2 = text_progress2 + fich.Name;
                text_progress2 = text_progress2 + " ";
                text_progress2 = text_progress2 + (j + 1).ToString();
                text_progress2 = text_progress2 + "/";
                text_progress2 = text_progress2 + nb_passes.ToString();
                #endregion
                #region execution mascage
                // Convert.ToInt32 throws for files over int.MaxValue bytes, which the 2 GB check
                // above rules out for locked folders.
                maximum_progress2 = Convert.ToInt32(fich.Length);
                long incremente_progress = maximum_progress2 / 1000000;
                point_controle_progress = 0;
                MajVue();
                mascage_bit = mascage_passe;
                // OpenOrCreate without truncation starts at position 0, so each pass writes over
                // the existing bytes rather than appending.
                Stream file_sup = File.Open(path, FileMode.OpenOrCreate);
                for (long i = 0; i < lg_fich; i++)
                {
                    if (mascage_bit == false)
                    {
                        file_sup.WriteByte(0);
                    }
                    else
                    {
                        file_sup.WriteByte(255);
                    }
                    mascage_bit = !mascage_bit;
                    point_controle_progress++;
                    if ((point_controle_progress > incremente_progress))
                    {
                        progress2 = Convert.ToInt32(i);
                        MajVue();
                        point_controle_progress = 0;
                    }
                }
                file_sup.Close();
                #endregion
                mascage_passe = !mascage_passe;
            }
            #endregion
        }
        /// <summary>
        /// No bounds check of its own: writing past Partition__lg_buf1 raises
        /// IndexOutOfRangeException from the array.
        /// </summary>
        private void Partition__AddData(byte data)
        {
            Partition__buf1[Partition__point_buf1] = data;
            Partition__point_buf1 += 1;
        }
        /// <summary>
        /// Writes buffer bytes from index 13 to the end into path_temp1, deleting any earlier copy,
        /// then encrypts path_temp1 into path_temp2. For any other protocol name no cipher runs and
        /// path_temp2 stays absent after its deletion.
        /// </summary>
        private void Partition__CryptageBuffer(string password, string mascage_clef, string protocole)
        {
            #region code
            text_progress2 = res.GetRessource(13);//"Codage en cours...";
            text_progress3 = "";
            MajVue();
            #region Ecriture du fichier temporaire
            FileInfo fi1 = new FileInfo(path_temp1);
            if (fi1.Exists == true)
            {
                fi1.Delete();
            }
            Stream file_ecrite1 = File.Open(path_temp1, FileMode.OpenOrCreate);
            // Index 13 skips the protocol tag, which is stored in clear so a reader can tell which
            // cipher to use.
            for (long i = 13; i < Partition__lg_buf1; i++)
            {
                file_ecrite1.WriteByte(Partition__buf1[i]);
            }
            file_ecrite1.Close();
            #endregion
            #region cryptage
            FileInfo fi2 = new FileInfo(path_temp2);
            if (fi2.Exists == true)
            {
                fi2.Delete();
            }
            if (protocole == "TripleDES")
            {
                EncryptFileTripleDES(path_temp1, path_temp2, password, crypt_canal);
            }
            if (protocole == "DES")
            {
                EncryptFileDES(path_temp1, path_temp2, password, crypt_canal);
            }
            if (protocole == "AES")
            {
                EncryptFileAES(path_temp1, path_temp2, password, crypt_canal);
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Chooses a writable location, then writes the 13 tag bytes, the ciphertext, the
        /// file-count field, the buffer-length field and 45 filler bytes. Returns false only when
        /// the save dialog is cancelled.
        /// </summary>
        private bool Partition__EnregistrementFichier(string path, string encadrement_nb_fichiers, string encadrement_taille_buffer, long nb_fichiers)
        {
            #region choix de l'emplacement de l'enregistrement
            progress3 = 0;
            text_progress3 = res.GetRessource(16); //ecriture du fichier de destination
            MajVue();
            // With 3 files this is the count marker, then "3", then the count marker again; the
            // length field holds the plain buffer length, not the ciphertext length.
            string buffer_controle_nb_fichiers = encadrement_nb_fichiers + nb_fichiers + encadrement_nb_fichiers;
            string buffer_controle_taille_bufferr = encadrement_taille_buffer + Convert.ToString(Partition__lg_buf1) + encadrement_taille_buffer;
            maximun_progress3 = Convert.ToInt32(Partition__lg_buf1) + buffer_controle_nb_fichiers.Length + buffer_controle_taille_bufferr.Length;
            long incremente_progress_partition = maximun_progress3 / 1000000;
            // The archive is first placed beside the folder: "C:\data" becomes "C:\data.wses".
            path = path + ".wses";
            // Repeats until a location passes both the write test and the free-space check; each
            // failure sets archive, so the next turn opens the save dialog.
            while (true)
            {
                if (archive == true) // si on enregistre ailleurs
                {
                    path = GetPathDeRemplacement(path);
                    if (path == "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES")
                    {
                        return false;
                    }
                }
                #region test faisabilité enregistrement du fichier
                // Creates and deletes an empty file to prove the location is writable; any
                // exception sends the loop back to the dialog.
                Stream file_test;
                try
                {
                    file_test = File.Open(path, FileMode.Create, FileAccess.ReadWrite);
                    file_test.Close();
                    File.Delete(path);
                }
                catch (Exception)
                {
                    archive = true;
                    continue;
                }
                #endregion
                // Only an uppercase drive letter at path[0] triggers the check, which demands the
                // buffer length plus 10000 bytes free; any other first character leaves the loop
                // directly.
                DriveInfo Drive;
                string dos_string = "";
                dos_string = dos_string + path[0];
                if ((dos_string == "A") || (dos_string == "B") || (dos_string == "C") || (dos_string == "D") || (dos_string == "E") || (dos_string == "F") || (dos_string == "G") || (dos_string == "H") || (dos_string == "I") || (dos_string == "J") || (dos_string == "K") || (dos_string == "L") || (dos_string == "M") || (dos_string == "N") || (dos_string == "O") || (dos_string == "P") || (dos_string == "Q") || (dos_string == "R") || (dos_string == "S") || (dos_string == "T") || (dos_string == "U") || (dos_string == "V") || (dos_string == "W") || (dos_string == "X") || (dos_string == "Y") || (dos_string == "Z"))
                {
                    Drive = new DriveInfo(dos_string);
                    long resul;
                    resul = Drive.TotalFreeSpace;
                    if (resul < (Partition__lg_buf1 + 10000))
                    {
                        archive = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            #endregion
            #region ecriture du buffer dans le fichier "path"
            // SetLength(0) clears any previous content at this path before writing.
            Stream file = File.Open(path, FileMode.OpenOrCreate);
            file.SetLength(0);
            long increment_progress = 0;
            // The first 13 buffer bytes are the protocol tag.
            for (long i = 0; i < 13; i++)
            {
                file.WriteByte(Partition__buf1[i]);
                progress3++;
                increment_progress++;
                if ((increment_progress >= incremente_progress_partition))
                {
                    increment_progress = 0;
                    MajVue();
                }
            }
            // Copies path_temp2 byte by byte; ReadByte returns -1 only at end of stream, which the
            // length-bounded loop never reaches.
            FileInfo file_lu = new FileInfo(path_temp2);
            {
                Stream file_entree = File.Open(path_temp2, FileMode.Open);
                for (long i = 0; i < file_lu.Length; i++)
                {
                    file.WriteByte(Convert.ToByte(file_entree.ReadByte()));
                    progress3++;
                    increment_progress++;
                    if ((increment_progress >= incremente_progress_partition))
                    {
                        increment_progress = 0;
                        MajVue();
                    }
                }
                file_entree.Close();
                // Trailer fields are written one byte per character after the ciphertext, in
                // clear.
                for (int i = 0; i < buffer_controle_nb_fichiers.Length; i++)
                {
                    file.WriteByte(Convert.ToByte(buffer_controle_nb_fichiers[i]));
                    progress3++;
                    increment_progress++;
                    if ((increment_progress >= incremente_progress_partition))
                    {
                        increment_progress = 0;
                        MajVue();
                    }
                }
                for (int i = 0; i < buffer_controle_taille_bufferr.Length; i++)
                {
                    file.WriteByte(Convert.ToByte(buffer_controle_taille_bufferr[i]));
                    progress3++;
                    increment_progress++;
                    if ((increment_progress >= incremente_progress_partition))
                    {
                        increment_progress = 0;
                        MajVue();
                    }
                }
                // A fixed run of 45 '%' bytes closes the file.
                char car_remplissage = '%';
                for (int i = 0; i < 45; i++)
                {
                    #region codage de la boucle
                    file.WriteByte(Convert.ToByte(car_remplissage));
                    progress3++;
                    increment_progress++;
                    if ((increment_progress >= incremente_progress_partition))
                    {
                        increment_progress = 0;
                        MajVue();
                    }
                    #endregion
                }
                file.Close();
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Linear scan comparing the marker at each start position below Partition__lg_buf1 minus
        /// the marker length; returns the index of the first match at or after start, or 0 when
        /// none is found.
        /// </summary>
        private long Partition__FindSeparateur(long start, string separateur)
        {
            string buf1_string;
            for (long cpt1 = start; cpt1 < Partition__lg_buf1 - separateur.Length; cpt1++)
            {
                buf1_string = "";
                for (long j = 0; j < separateur.Length; j++)
                {
                    buf1_string += Convert.ToChar(Partition__buf1[cpt1 +j]);
                }

                if (buf1_string == separateur)
                {
                    return (cpt1 );
                }
            }
            return 0;
        }
        /// <summary>
        /// Plain indexed read with no bounds check.
        /// </summary>
        private byte Partition__GetData(long index)
        {
            return Partition__buf1[index];
        }
        /// <summary>
        /// Takes the bytes after the first sep1 found from start up to the next sep2. Appending a
        /// byte to a string uses its decimal text, so bytes 65 and 66 give "6566".
        /// </summary>
        private string Partition__GetStringEntreSeparateurs(long start, string sep1, string sep2)
        {
            string resultat;
            long index_debut;
            long index_fin;

            resultat = "";
            index_debut = Partition__FindSeparateur(start, sep1) + sep1.Length;
            index_fin = Partition__FindSeparateur(index_debut, sep2);

            for (long i = index_debut; i < index_fin; i++)
            {
                resultat = resultat + Partition__buf1[i];

            }
            return resultat;
        }
        /// <summary>
        /// Sets the length and resets the write position before allocating; when the allocation
        /// throws, for example for lack of memory, it returns false and the length still holds the
        /// requested size.
        /// </summary>
        private bool Partition__SetTailleBuffer(long taille)
        {
            Partition__lg_buf1 = taille;
            Partition__point_buf1 = 0;
            bool memoire_dispo;
            try
            {
                Partition__buf1 = new byte[taille];
                memoire_dispo = true;
            }
            catch (Exception)
            {
                memoire_dispo = false;
            }
            return memoire_dispo;
        }
        /// <summary>
        /// Offers the archive name in the user's Documents folder; returns the chosen path, or the
        /// sentinel string that Partition__EnregistrementFichier treats as cancellation.
        /// </summary>
        private string GetPathDeRemplacement(string path_d_origine)
        {
            SaveFileDialog SD = new SaveFileDialog();
            FileInfo file = new FileInfo(path_d_origine);
            SD.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string file_type1 = res.GetRessource(103);//"Fichier de crypto";
            file_type1 += " (*.wses)|*.wses";
            SD.Filter = file_type1;
            SD.FilterIndex = 2;
            SD.RestoreDirectory = true;
            SD.DefaultExt = "wses";
            SD.FileName = file.Name;
            if (SD.ShowDialog() == DialogResult.OK)
            {
                return SD.FileName;
            }
            return "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES";
        }
        /// <summary>
        /// Encrypts the whole input file in one write; the stepped progress values from 10 to 90
        /// are read against a maximum of 100 set just before encryption, with short sleeps so each
        /// step can be drawn.
        /// </summary>
        private void EncryptFileTripleDES(string sInputFilename, string sOutputFilename, string sKey, string canal)
        {
            #region progress
            int temps_sleep = 10;
            progress2 = 10;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region calcul de hachage des clés
            // Hachage returns exactly as many characters as requested: 16 for the key, a length
            // TripleDES accepts as a key, and 8 for the 64-bit block IV.
            sKey = Hachage(sKey, 16);
            canal = Hachage(canal, 8);
            #endregion
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
            System.Security.Cryptography.TripleDESCryptoServiceProvider DES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            #region progress
            progress2 = 20;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            DES.BlockSize = 64;
            DES.KeySize = 192;
            #region calcul de la clé de bloc de cryptage
            // Encoding.ASCII writes one byte per character and replaces any character above 127
            // with '?', so the byte count always matches the hashed length.
            DES.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            DES.IV = System.Text.Encoding.ASCII.GetBytes(canal);
            #endregion
            #region progress
            progress2 = 30;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            System.Security.Cryptography.ICryptoTransform desencrypt = DES.CreateEncryptor();
            System.Security.Cryptography.CryptoStream cryptostream = new System.Security.Cryptography.CryptoStream(fsEncrypted, desencrypt, System.Security.Cryptography.CryptoStreamMode.Write);
            #region progress
            progress2 = 40;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region recupération du fichier
            // The whole plain payload is read into memory at once, in addition to the archive
            // buffer still held by the instance.
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 50;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region codage en cours
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 60;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            // Closing the CryptoStream writes the final padded block; with the default PKCS7
            // padding and 8-byte blocks, 100 bytes become 104 and 96 become 104.
            cryptostream.Close();
            #region progress
            progress2 = 70;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region fermeture des fichiers
            fsInput.Close();
            #region progress
            progress2 = 80;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            fsEncrypted.Close();
            #endregion
            #region progress
            progress2 = 90;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
        }
        /// <summary>
        /// Same steps as EncryptFileTripleDES with single DES and an 8-character key.
        /// </summary>
        private void EncryptFileDES(string sInputFilename, string sOutputFilename, string sKey, string canal)
        {
            #region progress
            int temps_sleep = 10;
            progress2 = 10;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region calcul de hachage des clés
            // 8 characters give the 64-bit DES key; the IV is also 8 bytes for the 64-bit block.
            sKey = Hachage(sKey,8);
            canal = Hachage(canal, 8);
            #endregion
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
            System.Security.Cryptography.DESCryptoServiceProvider DES = new System.Security.Cryptography.DESCryptoServiceProvider();
            #region progress
            progress2 = 20;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            DES.BlockSize = 64;
            DES.KeySize = 64;
            #region calcul de la clé de bloc de cryptage
            DES.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            DES.IV = System.Text.Encoding.ASCII.GetBytes(canal);
            #endregion
            #region progress
            progress2 = 30;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            System.Security.Cryptography.ICryptoTransform desencrypt = DES.CreateEncryptor();
            System.Security.Cryptography.CryptoStream cryptostream = new System.Security.Cryptography.CryptoStream(fsEncrypted, desencrypt, System.Security.Cryptography.CryptoStreamMode.Write);
            #region progress
            progress2 = 40;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region recupération du fichier
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 50;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region codage en cours
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 60;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            cryptostream.Close();
            #region progress
            progress2 = 70;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region fermeture des fichiers
            fsInput.Close();
            #region progress
            progress2 = 80;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            fsEncrypted.Close();
            #endregion
            #region progress
            progress2 = 90;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
        }
        /// <summary>
        /// Maps any text to exactly size characters: shorter text is extended by repeating itself,
        /// longer text is folded into size slots, then each character is XORed with a digit string
        /// derived from the character sum.
        /// </summary>
        private static string Hachage(string str, long size)
        {
            int cpt; //variable de boucle
            // Requires a non-empty input, since the first appended character is str[0]. For "abc"
            // and size 8 it appends a, b, c, a, b in turn, giving "abcabcab".
            if (str.Length < size)
            {
                cpt = 0;
                while (str.Length < size)
                {
                    str = str + str[cpt];
                    cpt++;
                    if (cpt >= str.Length)
                    {
                        cpt = 0;
                    }
                }
            }
            // Each character is averaged into slot i modulo size, starting from 0; with size 8 and
            // 10 characters, slots 0 and 1 each take two successive averages.
            if (str.Length > size)
            {
                //calcul de hash
                byte[] str2 = new byte[size];
                cpt = 0;
                //remplissage du tableau de hachage 
                for (int i = 0; i < str.Length; i++)
                {
                    //traitement des caracteres
                    int octet_calc = ((byte)str[i] + str2[cpt]) / 2;
                    // The average of two values up to 255 stays within a byte, so this conversion
                    // never overflows.
                    str2[cpt] = (Convert.ToByte(octet_calc));
                    cpt++;
                    if (cpt >= size)
                    {
                        cpt = 0;
                    }
                }
                //affectation de la nouvelle chaine
                str = "";
                for (int i = 0; i < size; i++)
                {
                    str = str + Convert.ToChar(str2[i]);
                }
            }
            //calcul de la chaine de hachage
            long somme = 0;
            // Sums the character codes; for eight 'a' characters the sum is 776.
            for (int i = 0; i < str.Length; i++)
            {
                somme = somme + str[i];
            }
            string hach_calcul = Convert.ToString(somme);
            // somme / i is integer division, so with 776 the divisors give 776, 388, 258, 194 and
            // 155 before the base-10 and natural logarithms are taken.
            for (int i = 1; i < 6; i++)
            {
                hach_calcul += Convert.ToString(Math.Round(Math.Log10(somme / i), 10));
                hach_calcul += Convert.ToString(Math.Round(Math.Log(somme / i), 10));
            }
            //changement de base
            hach_calcul = hach_calcul.Replace(".", "");
            string hach_calcul2 = "";
            // Only digits are substituted; anything else, such as a minus sign or a decimal comma
            // left by the current culture, adds nothing to hach_calcul2.
            for (int i = 0; i < hach_calcul.Length; i++)
            {
                //changement de base - traitement des caracteres
                if (hach_calcul[i] == '0')
                {
                    hach_calcul2 += '@';
                }
                if (hach_calcul[i] == '1')
                {
                    hach_calcul2 += '+';
                }
                if (hach_calcul[i] == '2')
                {
                    hach_calcul2 += 'A';
                }
                if (hach_calcul[i] == '3')
                {
                    hach_calcul2 += 'h';
                }
                if (hach_calcul[i] == '4')
                {
                    hach_calcul2 += '=';
                }
                if (hach_calcul[i] == '5')
                {
                    hach_calcul2 += 'z';
                }
                if (hach_calcul[i] == '6')
                {
                    hach_calcul2 += '7';
                }
                if (hach_calcul[i] == '7')
                {
                    hach_calcul2 += '$';
                }
                if (hach_calcul[i] == '8')
                {
                    hach_calcul2 += '£';
                }
                if (hach_calcul[i] == '9')
                {
                    hach_calcul2 += 'W';
                }
            }
            hach_calcul = hach_calcul2;
            string resul = "";
            int cpt2 = 0;
            //mise à 1 des bits
            for (int i = 0; i < str.Length; i++)
            {
                // The substitution string is reused cyclically when it is shorter than the text.
                if (cpt2 >= hach_calcul.Length)
                {
                    cpt2 = 0;
                }
                // A zero XOR result is replaced by '_', so the key and IV text never contain a NUL
                // character.
                int result1 = (byte)str[i] ^ Convert.ToByte(hach_calcul[cpt2]);
                if (result1 != 0)
                {
                    resul += Convert.ToChar(result1);
                }
                else
                {
                    resul += '_';
                }
                cpt2++;
            }
            return resul;
        }
        /// <summary>
        /// Same steps as the other Encrypt methods with Rijndael set to 128-bit blocks, which
        /// matches AES.
        /// </summary>
        private void EncryptFileAES(string sInputFilename, string sOutputFilename, string sKey, string canal)
        {
            #region progress
            int temps_sleep = 10;
            progress2 = 10;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region calcul de hachage des clés
            // 32 characters give the 256-bit key and 16 characters the 128-bit IV.
            sKey = Hachage(sKey,32);
            canal = Hachage(canal,16);
            #endregion
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
            System.Security.Cryptography.Rijndael AES = System.Security.Cryptography.Rijndael.Create();
            #region progress
            progress2 = 20;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            AES.BlockSize = 128;
            AES.KeySize = 256;
            #region calcul de la clé de bloc de cryptage
            AES.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            AES.IV = System.Text.Encoding.ASCII.GetBytes(canal);
            #endregion
            #region progress
            progress2 = 30;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            System.Security.Cryptography.ICryptoTransform desencrypt = AES.CreateEncryptor();
            System.Security.Cryptography.CryptoStream cryptostream = new System.Security.Cryptography.CryptoStream(fsEncrypted, desencrypt, System.Security.Cryptography.CryptoStreamMode.Write);
            #region progress
            progress2 = 40;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region recupération du fichier
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 50;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region codage en cours
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            #endregion
            #region progress
            progress2 = 60;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            // With 16-byte blocks and default PKCS7 padding, 100 bytes of payload become 112 bytes
            // of output.
            cryptostream.Close();
            #region progress
            progress2 = 70;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            #region fermeture des fichiers
            fsInput.Close();
            #region progress
            progress2 = 80;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
            fsEncrypted.Close();
            #endregion
            #region progress
            progress2 = 90;
            MajVue();
            Thread.Sleep(temps_sleep);
            MajVue();
            Thread.Sleep(temps_sleep);
            #endregion
        }
    }
}
