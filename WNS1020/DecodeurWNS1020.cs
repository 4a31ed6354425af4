/*
 * Opens a locked archive, decrypts it in memory and rebuilds the folders and files it holds under
 * a folder named after the archive. DeverrouillageDossier drives the whole run: it checks the
 * 13-byte header, reads the entire file into Partition__buf1, XORs everything after the header
 * with a stream derived from the password and channel (and, when sign.ok is true, with the key
 * file too), then walks marker strings in the decrypted bytes to find the folder list and the file
 * records. Every later step reads the shared buffer by position through FindSeparateur. Progress
 * counters and labels are public fields that MajVue lets the UI repaint between chunks of work,
 * and each stage reports a string status instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WNSResources;


namespace WNS1020
{
    /// <summary>
    /// One instance holds the buffer, the Signature object and the progress state across calls.
    /// Key-file characters are appended to sign.str_sign rather than replacing it, so an instance
    /// reused for a second archive still carries the earlier key data.
    /// </summary>
    public class DecodeurWNS1020
    {
        Signature sign;
        string copie_nom_fichier_signature;

       
        /// <summary>
        /// Markers that frame the folder list and split folders, file records and record fields
        /// inside the decrypted buffer. The constructor strips their underscores before any search.
        /// Once stripped, all six are the same length, and CreationDesFichiers relies on that when
        /// it skips a boundary marker by the length of the file separator.
        /// </summary>
        private string borne_liste_dossiers="<985672_904856>";
        private string separateur_dossiers = "<23443587_4983>";
        private string separateur_fichiers = "<4675912_34731>";
        private string separateur_elements_fichiers = "<784090_320825>"; 
        private string encadrement_nb_fichiers = "<875987_698760>";
        private string encadrement_taille_buffer = "<584962_834952>";

      
        /// <summary>
        /// Localised text source, recreated for each DeverrouillageDossier call with the requested
        /// language, and read by resource number for progress labels.
        /// </summary>
        private WNSRessources res;
        
        /// <summary>
        /// The whole archive in memory: the length, a count of bytes loaded so far, and the bytes
        /// themselves. The XOR pass changes them in place, and every marker search and file write
        /// afterwards reads from this array.
        /// </summary>
        private long Partition__lg_buf1;
        public long Partition__point_buf1;
        private byte[] Partition__buf1;

        /// <summary>
        /// Three progress bars, each with a maximum and a current value: stage of the run, position
        /// in the whole buffer, and position in the current read or file. Public so callers can
        /// poll them while MajVue yields to the message loop.
        /// </summary>
        public int maximum_progress1=0;
        public int progress1=0;
        public int maximum_progress2=0;
        public int progress2=0;
        public int maximun_progress3 = 0;
        public int progress3 = 0;

        public string text_progress1 = "";
        public bool affichage_progress1 = true;
        public string text_progress2 = "";
        public bool affichage_progress2 = true;
        public string text_progress3 = "";
        public bool affichage_progress3 = true;

        /// <summary>
        /// Holds the user password with the channel appended as exactly six characters. This is the
        /// key string that Partition__DecryptageBuffer expands.
        /// </summary>
        private string password;
        /// <summary>
        /// Archive path with its extension removed, for example "D:\a\docs.enc" becomes
        /// "D:\a\docs". Every extracted folder and file is rewritten to sit under this path and is
        /// checked against it.
        /// </summary>
        public string nm_dossier_extration ;

        /// <summary>
        /// Shortest folder path in the archive's folder list. ModificationNomDossier swaps it for
        /// the extraction folder so the stored tree is rebuilt under nm_dossier_extration.
        /// </summary>
        private string path_origine;
        private string memo_nom_dossier_verrouille;

        /// <summary>
        /// Empty until a successful unlock, when CreationCodeWinSesameDat fills it.
        /// GetCodeWinSesame returns it to the caller.
        /// </summary>
        private string code_winsesame_dat;


        /// <summary>
        /// Normalises the marker strings once so every later search compares against the stripped
        /// form.
        /// </summary>
        public DecodeurWNS1020(){

            this.borne_liste_dossiers=this.borne_liste_dossiers.Replace("_","");
            this.separateur_dossiers = this.separateur_dossiers.Replace("_", "");
            this.separateur_fichiers = this.separateur_fichiers.Replace("_", "");
            this.separateur_elements_fichiers = this.separateur_elements_fichiers.Replace("_", "");
            this.encadrement_nb_fichiers = this.encadrement_nb_fichiers.Replace("_", "");
            this.encadrement_taille_buffer = this.encadrement_taille_buffer.Replace("_", "");

            this.code_winsesame_dat = "";

            sign = new Signature();

        }


        /// <summary>
        /// Runs the unlock in a fixed order: optional key file, key string, header check, full
        /// read, decrypt, marker check, folders, files, optional deletion of the archive, then the
        /// code string. It returns "OK" or the first error token. Folders must exist before files
        /// are written into them. The archive is deleted only after every file was written, because
        /// each earlier failure returns before that step.
        /// </summary>
        public string DeverrouillageDossier(string name_dossier, string pass, string canal, string path_cle_num, bool effac_crypt, bool create_dat, string language)
        {
            // An empty key path skips the key-file step entirely, and the second XOR pass then
            // depends only on whatever state sign already holds.
            if (path_cle_num.Length > 0)
            {
                FileInfo fichier_cle = new FileInfo(path_cle_num);
                if (fichier_cle.Exists == true)
                {
                    byte car = 0;
                    try
                    {
                        using (FileStream fs = File.Open(path_cle_num, FileMode.Open, FileAccess.Read))
                        {
                            // Copies the key file into str_sign one byte per character. Bytes 0
                            // and 255 are remapped to 5 and 250, so every key character lies
                            // between 1 and 254.
                            for (long y = 0; y < fs.Length; y++)
                            {
                                car = Convert.ToByte(fs.ReadByte());
                                if (car == 0) car = 5;
                                if (car == 255) car = 250;
                                sign.str_sign += Convert.ToChar(car);
                            }
                            fs.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // A key file that cannot be read is reported as a wrong password rather
                        // than as a file error.
                        return "ERROR_PASSWORD";
                    }
                }

                // Sums the character codes of the key data, then appends base-10 and natural logs
                // of the sum divided by 1 to 5. The division is integer division done before the
                // log, so a sum of 1000 gives log10 of 1000, 500, 333, 250 and 200. The decimal
                // points are then removed.
                long resultat_hach = 0;
                for (int t = 0; t < sign.str_sign.Length; t++)
                {
                    resultat_hach += sign.str_sign[t];
                }
                sign.hach = Convert.ToString(resultat_hach);
                for (int t = 1; t < 6; t++)
                {
                    sign.hach += Convert.ToString(Math.Round(Math.Log10(resultat_hach / t), 10));
                    sign.hach += Convert.ToString(Math.Round(Math.Log(resultat_hach / t), 10));
                }
                sign.hach = sign.hach.Replace(".", "");
                                

                // Maps each decimal digit to a fixed symbol. Characters that are not digits, such
                // as a minus sign, match no branch and are dropped.
                string hach_sign_num = "";
                for (int t = 0; t < sign.hach.Length; t++)
                {
                    if (sign.hach[t] == '0') hach_sign_num = hach_sign_num + '@';
                    if (sign.hach[t] == '1') hach_sign_num = hach_sign_num + '+';
                    if (sign.hach[t] == '2') hach_sign_num = hach_sign_num + 'A';
                    if (sign.hach[t] == '3') hach_sign_num = hach_sign_num + 'h';
                    if (sign.hach[t] == '4') hach_sign_num = hach_sign_num + '=';
                    if (sign.hach[t] == '5') hach_sign_num = hach_sign_num + 'z';
                    if (sign.hach[t] == '6') hach_sign_num = hach_sign_num + '7';
                    if (sign.hach[t] == '7') hach_sign_num = hach_sign_num + '$';
                    if (sign.hach[t] == '8') hach_sign_num = hach_sign_num + '£';
                    if (sign.hach[t] == '9') hach_sign_num = hach_sign_num + 'W';
                }
                sign.hach = hach_sign_num;
                sign.Hachage();
                
                
            }

            

            this.copie_nom_fichier_signature = path_cle_num;


            this.res = new WNSRessources(language);

            this.password = pass;
            // Left-pads the channel with zeros to six characters, so "42" becomes "000042" and
            // password "abc" gives the key "abc000042". A channel longer than six characters is
            // appended unchanged.
            while (canal.Length < 6)
            {
                canal = "0" + canal;
            }
            this.password += canal;

            // Checks the header before anything is allocated, so a missing file, a foreign file or
            // an unreadable file returns early with its own token.
            string validite=TestValiditeFichier(name_dossier);
            if (validite != "OK")
                return validite;

            this.memo_nom_dossier_verrouille = name_dossier;

            FileInfo fi = new FileInfo(name_dossier);
            this.nm_dossier_extration = name_dossier;
            // Cuts the extension length off the end of the path. A file with no extension keeps
            // its full name, so the extraction folder would have the same path as the archive.
            this.nm_dossier_extration = this.nm_dossier_extration.Remove(this.nm_dossier_extration.Length - fi.Extension.Length);

            this.progress3 = 0;
            this.text_progress3 = this.res.GetRessource(104);
            this.text_progress1 = this.nm_dossier_extration;

            // Stage bar runs from 1 to 7. A successful run raises it once after each of the six
            // later stages, so it ends at 7.
            this.maximum_progress1 = 7;
            this.progress1 = 1;
            this.MajVue();

            Stream stream2 = File.Open(name_dossier, FileMode.Open, FileAccess.Read);
            long lg_fi = stream2.Length;
            this.maximun_progress3 = Convert.ToInt32(lg_fi);
            // The buffer must hold the whole file at once. If the allocation fails, the stream is
            // closed and the call reports "OUT_OF_MEMORY" instead of throwing.
            if (this.Partition__SetTailleBuffer(lg_fi) == false) { stream2.Close(); return "OUT_OF_MEMORY"; }
            this.Partition__point_buf1 = 0;
            this.Partition__lg_buf1 = lg_fi;
            
            long cpt1 = 0;
            // Refresh interval of one repaint per file-size-in-MB bytes. A 3,500,000-byte file
            // gives 3, so MajVue runs every 3 bytes. Files under 1,000,000 bytes give 0, so the
            // view refreshes after every byte.
            long modulo = lg_fi / 1000000;

            for (long i = 0; i < lg_fi; i++)
            {

                // Reads byte by byte for exactly Length bytes, so ReadByte never reaches its -1
                // end value here.
                this.Partition__buf1[i] = Convert.ToByte(stream2.ReadByte());
                this.Partition__point_buf1++;

                this.progress3 ++;
                cpt1++;
                if (cpt1 >= modulo)
                {
                    cpt1 = 0;
                    this.MajVue();
                }

            }
            stream2.Close();

            this.progress1++;
            this.text_progress2 = this.res.GetRessource(23);
            this.DecryptageBuffer();


            // Decrypting with the wrong key leaves no readable markers, and that is the only way
            // the check can tell a bad password.
            if (this.VerrificationPasword() == false) return "ERROR_PASSWORD";



            this.progress1++;
            // Folder creation needs the decrypted folder list and sets path_origine, which the
            // file step then uses to rewrite every file name.
            if (this.CreationDesDossiers(name_dossier) != "OK")
                return "ERROR_CREATE_DIRECTORY";
            this.progress1++;
            if (this.CreationDesFichiers() != "OK")
                return "ERROR_CREATE_FILE";
            this.progress1++;
            if (effac_crypt == true)
                SuppressionDossierVerrouille(name_dossier);
            this.progress1++;
            if (create_dat == true)
                CreationFichierDat(name_dossier);
            // Runs only after every earlier stage succeeded, so GetCodeWinSesame returns an empty
            // string after any failure.
            this.CreationCodeWinSesameDat();
            
            this.progress1++;
            return "OK";
        }

        /// <summary>
        /// Decrypts with the combined password and channel key. The second argument is overwritten
        /// inside the callee.
        /// </summary>
        private void DecryptageBuffer()
        {
            this.Partition__DecryptageBuffer(this.password, "");
        }

        /// <summary>
        /// Builds a key stream of at least 10,000 characters from the password and XORs it over
        /// every byte after the 13-byte header. When sign.ok is true, it runs a second XOR pass
        /// with the key-file characters. XOR undoes itself, so applying the same streams in the
        /// same order restores the plain bytes.
        /// </summary>
        private void Partition__DecryptageBuffer(string password, string mascage_clef)
        {
            // The value depends only on two math constants, not on the password. It is used only
            // as a length to compare against the compiled key.
            mascage_clef = this.GetHachageClef(password);
            long modulo = this.Partition__lg_buf1 / 1000000;

            string clef_compile = "";
            string clef_inverted = "";
            // Builds the password, then its reverse and forward characters interleaved, then the
            // reverse. For "abc" this gives "abccabbaccba", four times the password length.
            for (int i = password.Length - 1; i >= 0; i--)
            {
                clef_inverted = clef_inverted + password[i];
            }
            clef_compile += password;
            for (int i = 0; i < password.Length; i++)
            {
                clef_compile = clef_compile + clef_inverted[i];
                clef_compile = clef_compile + password[i];
            }
            clef_compile += clef_inverted;
            // When the compiled key happens to match the constant's length, three of its own
            // characters are appended. That requires the compiled key to have at least seven
            // characters.
            if (clef_compile.Length == mascage_clef.Length)
            {
                clef_compile = clef_compile + clef_compile[6];
                clef_compile = clef_compile + clef_compile[5];
                clef_compile = clef_compile + clef_compile[3];
            }
            int cpt = 0;
            // Doubles the key and appends one more of its characters until it reaches 10,000
            // characters. Because the length at least doubles each pass, cpt stays far below the
            // length and the reset branch does not fire.
            while (clef_compile.Length < 10000)
            {
                clef_compile += clef_compile;
                clef_compile = clef_compile + clef_compile[cpt];
                cpt++;
                if (cpt > clef_compile.Length)
                {
                    cpt = 2;
                }
            }
            // The size passed equals the key's length, so Hachage neither pads nor folds. It only
            // sums, derives the symbol string and XORs it over the key.
            string str_hach = Hachage(clef_compile, clef_compile.Length);

            byte bt_buf = 0;
            byte bt_hach = 0;

            int hach_position_est = 0;
            int lg_hach = str_hach.Length;

            this.maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);
            // Starts at 13 so the plain header bytes stay untouched. The stream index wraps to 0
            // at the end of the hash string, so long files reuse the stream cyclically.
            for (long i = 13; i < this.Partition__lg_buf1; i++)
            {
                bt_buf = this.Partition__buf1[i];
                bt_hach = Convert.ToByte(str_hach[hach_position_est]);
                this.Partition__buf1[i] = Convert.ToByte(bt_buf ^ bt_hach);
                hach_position_est++;
                if (hach_position_est >= lg_hach) hach_position_est = 0;
                // Repaints when the position has moved more than modulo bytes past the last
                // reported value stored in progress2.
                if ((i - this.progress2) > modulo)
                {
                    this.progress2 = Convert.ToInt32(i);
                    this.MajVue();
                }
                
            }

            // The key-file pass runs only after the password pass, with its own position counter
            // restarting at 0 and wrapping at the key length.
            if (this.sign.ok == true)
            {
                hach_position_est = 0;
                this.progress2 = 0;
                
                for (long i = 13; i < this.Partition__lg_buf1; i++)
                {
                    this.Partition__buf1[i] = Convert.ToByte(this.Partition__buf1[i] ^ this.sign.str_sign[hach_position_est]);
                    hach_position_est++;
                    if (hach_position_est >= this.sign.str_sign.Length) hach_position_est = 0;
                    if ((i - this.progress2) > modulo)
                    {
                        this.progress2 = Convert.ToInt32(i);
                        this.MajVue();
                    }

                }

            }


        }

        /// <summary>
        /// Processes pending window messages so the form can repaint the progress fields while the
        /// long loops run on the same thread.
        /// </summary>
        private void MajVue()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Reads the first 13 bytes as characters and compares them with the format tag. A file
        /// shorter than 13 bytes makes ReadByte return -1, Convert.ToChar throws, and the call
        /// reports "NO_READ_ACCESS_RIGHT".
        /// </summary>
        private string TestValiditeFichier(string fileName)
        {
            if (File.Exists(fileName) == false) return "NO_ENCRYPTED_FILE_FOUND";
            string entete = "";
            try
            {
                using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    for (int i = 0; i < 13; i++)
                    {
                        entete = entete + Convert.ToChar(fs.ReadByte());
                    }
                    fs.Close();
                    if (entete != "WNS1020meFile")
                    {
                        return "WRONG_HEADER";
                    }

                }
            }
            catch (Exception)
            {
                return "NO_READ_ACCESS_RIGHT";
            }
            return "OK";
        }

        /// <summary>
        /// Sets the length, resets the pointer and allocates the array. An allocation exception,
        /// such as running out of memory for a very large file, returns false instead of
        /// propagating.
        /// </summary>
        private bool Partition__SetTailleBuffer(long taille)
        {
            this.Partition__lg_buf1 = taille;
            this.Partition__point_buf1 = 0;
            
            bool reussite = false;
            try
            {
                this.Partition__buf1 = new byte[taille];
                reussite = true;

            }
            catch (Exception)
            {
                reussite = false;
            }


            return reussite;
        }

        /// <summary>
        /// Passes only if the folder-list boundary marker appears twice in the decrypted buffer.
        /// Position 0 counts as not found because FindSeparateur uses 0 for a miss.
        /// </summary>
        private bool VerrificationPasword(){

            
            long pointeur_base1;
            string chaine_debut = this.borne_liste_dossiers;

            pointeur_base1 = this.FindSeparateur(0, chaine_debut);

            if (pointeur_base1 == 0) return false;

            pointeur_base1 += chaine_debut.Length;

            // Searches again just past the first marker, so the second match must be a separate
            // occurrence that closes the folder list.
            long fin_borne = this.FindSeparateur(pointeur_base1, chaine_debut);

            if (fin_borne == 0) return false;

            return true;

        }

        /// <summary>
        /// Linear scan comparing buffer bytes with marker characters from start onward. It returns
        /// the first match position, or 0 when nothing matches, so callers cannot tell a miss from
        /// a match at offset 0.
        /// </summary>
        private long FindSeparateur(long start, string separateur)
        {

            for (long i = start; i < this.Partition__lg_buf1 - separateur.Length; i++)
            {
                bool trouve = true;
                for (int j = 0; j < separateur.Length; j++)
                {
                    if (this.Partition__buf1[i + j] != separateur[j])
                    {
                        trouve = false;
                        break;
                    }
                }

                if (trouve) return i;
            }

            return 0;
        }

        /// <summary>
        /// Returns the characters after the first sep1 found from start, up to the next sep2. If
        /// sep2 is missing, fin is 0 and the loop yields an empty string.
        /// </summary>
        private string GetStringEntreSeparateurs(long start, string sep1, string sep2)
        {
            long debut = this.FindSeparateur(start, sep1) + sep1.Length;
            long fin = this.FindSeparateur(debut, sep2);
            string chaine = "";
            for (long i = debut; i < fin; i++)
            {
                chaine = chaine + Convert.ToChar(this.Partition__buf1[i]);
            }
            return chaine;
        }

        /// <summary>
        /// Returns every byte before the first folder-list marker as characters, header included.
        /// With no marker, the result is empty.
        /// </summary>
        private string GetEnteteComplete()
        {
            
            string chaine = "";
            long fin=this.FindSeparateur(0,this.borne_liste_dossiers);
            for (long i = 0; i < fin; i++)
            {
                chaine = chaine + Convert.ToChar(this.Partition__buf1[i]);
            }
           
            return chaine;
        }

        /// <summary>
        /// The folder list sits between the first two occurrences of the same boundary marker.
        /// </summary>
        private string GetListeDossiers()
        {
            return GetStringEntreSeparateurs(0,this.borne_liste_dossiers,this.borne_liste_dossiers);
        }

        /// <summary>
        /// Rewrites a stored path by replacing the original root with the extraction folder. For
        /// example, "C:\src\proj\lib" with root "C:\src\proj" becomes "D:\a\docs\lib".
        /// </summary>
        private string ModificationNomDossier(string nm_dos)
        {
            nm_dos = nm_dos.Replace(this.path_origine, this.nm_dossier_extration);
            return nm_dos;
        }

        /// <summary>
        /// Turns each folder separator into '*' and creates one folder per segment. A segment is
        /// created only when a '*' follows it, so the list is expected to end with a separator, and
        /// any trailing text without one is ignored.
        /// </summary>
        private string CreationDesDossiers(string name_dossier)
        {
            string chaine = GetListeDossiers();
            string sep = this.separateur_dossiers;
            chaine = chaine.Replace(sep, "*");
            string ret = "";
            // Must run before the first ModificationNomDossier call, because every rewrite depends
            // on path_origine.
            this.path_origine = GetPathLePlusCourDansListeDossiers(chaine);
            string nm_dos = "";
            for (int i = 0; i < chaine.Length; i++)
            {
                if (chaine[i] != '*')
                {
                    nm_dos = nm_dos + chaine[i];
                }
                else
                {
                    ret = this.CreationRepertoire(this.ModificationNomDossier(nm_dos));
                    nm_dos="";
                    if (ret != "OK") return "ERROR_CREATE_DIRECTORY";
                }
            }
            return "OK";
        }

        /// <summary>
        /// Creates one folder after confirming it resolves inside the extraction folder. An
        /// existing folder counts as success, and any exception becomes the error token.
        /// </summary>
        private string CreationRepertoire(string path)
        {
            try
            {
                if (!this.DansDossierExtraction(path)) return "ERROR_CREATE_DIRECTORY";
                if (Directory.Exists(path))
                {
                    return "OK";
                }
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                return "ERROR_CREATE_DIRECTORY";
            }
            return "OK";
        }

        // un nom lu dans l'archive ne doit mener qu'au dossier d'extraction ou dessous
        private bool DansDossierExtraction(string path)
        {
            // Both sides go through GetFullPath, so ".." segments are resolved before comparing.
            // With root "D:\a\docs", "D:\a\docs\x" passes, while "D:\a\docs2\x" and
            // "D:\a\docs\..\y" fail. The extra separator in the prefix test is what rejects
            // sibling names.
            string racine = Path.GetFullPath(this.nm_dossier_extration);
            string chemin = Path.GetFullPath(path);
            return chemin == racine || chemin.StartsWith(racine + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Counts file separators in the buffer, starting each search one byte past the previous
        /// hit. A separator at offset 0 is never counted.
        /// </summary>
        private int GetNbFichier()
        {
            string sep = this.separateur_fichiers;
            int cpt=0;
            long pointeur = 0;
            while (true)
            {
                pointeur = this.FindSeparateur(pointeur + 1, sep);
                if (pointeur == 0) break;
                cpt++;
            }
            return cpt;
        }

        /// <summary>
        /// Locates the second folder-list boundary, then treats each span between consecutive file
        /// separators as one record. The overall bar spans the whole buffer and is advanced by each
        /// written content byte. A missing closing boundary means there are no records, and that
        /// counts as success.
        /// </summary>
        private string CreationDesFichiers()
        {
            this.text_progress2 = this.res.GetRessource(105);
            this.progress2 = 0;
            this.maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);
            this.MajVue();
            long pointeur_file = 0;
            long pointeur_fichier_base=0;
            long pointeur_fichier_fin=0;
            string borne=this.borne_liste_dossiers;
            pointeur_fichier_base = this.FindSeparateur(pointeur_file, borne);
            // Skips the first boundary by the file-separator length, which equals the boundary
            // length, so the search lands after it.
            pointeur_fichier_base = this.FindSeparateur(pointeur_fichier_base + this.separateur_fichiers.Length, borne);
            if (pointeur_fichier_base == 0) return "OK";


            while (true)
            {
                // A record is written only when another file separator follows it. When no further
                // separator is found, the loop ends with "OK", so the last record needs a closing
                // separator.
                pointeur_fichier_fin = this.FindSeparateur(pointeur_fichier_base + this.separateur_fichiers.Length, separateur_fichiers);
                if (pointeur_fichier_fin == 0) return "OK";
                if (this.CreationUnFichier(pointeur_fichier_base, pointeur_fichier_fin) != "OK") return "ERROR_CREATE_FILE";
                // The next record starts at the separator that closed this one. CreationUnFichier
                // skips that separator itself.
                pointeur_fichier_base = pointeur_fichier_fin;

            }
        }

        /// <summary>
        /// Parses one record laid out as a name, creation, modification and access times, size and
        /// attribute, each field followed by an element separator, and then the raw content up to
        /// fin. It writes the content to the rewritten path, then applies the attribute and
        /// timestamps.
        /// </summary>
        private string CreationUnFichier(long pointeur_fichier_base, long pointeur_fichier_fin)
        {
            pointeur_fichier_base += this.separateur_fichiers.Length;
            long cpt = 0;
            string nm_fich = "";
            string datecrea = "";
            string datemodif="";
            string datelecture="";
            string taille = "";
            string attribut = "";
            long pointeur1 = 0;
            long pointeur2 = 0;
            long pointeur3 = 0;
            long pointeur4 = 0;
            long pointeur5 = 0;
            long pointeur6 = 0;

            // Each search begins one byte past the previous marker, so the six separators are
            // found in order. The fields are read between them.
            pointeur1 = this.FindSeparateur(pointeur_fichier_base, this.separateur_elements_fichiers);
            pointeur2 = this.FindSeparateur(pointeur1 + 1, this.separateur_elements_fichiers);
            pointeur3 = this.FindSeparateur(pointeur2 + 1, this.separateur_elements_fichiers);
            pointeur4 = this.FindSeparateur(pointeur3 + 1, this.separateur_elements_fichiers);
            pointeur5 = this.FindSeparateur(pointeur4 + 1, this.separateur_elements_fichiers);
            pointeur6 = this.FindSeparateur(pointeur5 + 1, this.separateur_elements_fichiers);
          

            for (cpt = pointeur_fichier_base; cpt < pointeur1; cpt++)
            {
                nm_fich = nm_fich + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            // The stored name is a full original path, rewritten to the extraction folder before
            // use.
            nm_fich = this.ModificationNomDossier(nm_fich);
            this.text_progress3 = nm_fich;
            this.MajVue();
            cpt = pointeur1 + this.separateur_elements_fichiers.Length;
            for (; cpt < pointeur2; cpt++)
            {
                datecrea = datecrea + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            cpt = pointeur2 + this.separateur_elements_fichiers.Length;
            for (; cpt < pointeur3; cpt++)
            {
                datemodif = datemodif + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            cpt = pointeur3 + this.separateur_elements_fichiers.Length;
            for (; cpt < pointeur4; cpt++)
            {
                datelecture = datelecture + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            cpt = pointeur4 + this.separateur_elements_fichiers.Length;
            for (; cpt < pointeur5; cpt++)
            {
                taille = taille + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            cpt = pointeur5 + this.separateur_elements_fichiers.Length;
            for (; cpt < pointeur6; cpt++)
            {
                attribut = attribut + Convert.ToChar(this.Partition__buf1[cpt]);
            }
            


        // pour creer le fichier
            try
            {                
                // The containment check comes before any file is touched. The create, close and
                // delete sequence confirms the path can be written and reports failure as a token
                // before the content stream is opened.
                if (!this.DansDossierExtraction(nm_fich)) return "ERROR_CREATE_FILE";
                using (FileStream fs = File.Open(nm_fich, FileMode.Create, FileAccess.ReadWrite))
                {
                    fs.Close();
                    File.Delete(nm_fich);
                }
            }
            catch (Exception)
            {
                return "ERROR_CREATE_FILE";
            }

            // Opens the file and truncates it, so any existing file at that path is overwritten.
            Stream stream2 = File.Open(nm_fich, FileMode.OpenOrCreate);
            stream2.SetLength(0);
            long cpt2=0;
            const long MB = 1000000;
            
            long cpt1 = 0;

            // Per-file refresh interval, one repaint per content-size-in-MB bytes, using the same
            // scheme as the read loop. Content smaller than 1,000,000 bytes refreshes on every
            // byte.
            long modulo = (pointeur_fichier_fin - pointeur6 - this.separateur_elements_fichiers.Length) / MB;

            // Separate interval for the whole-buffer bar. progress2 is not reset per file, so it
            // accumulates across all records.
            long modulo_prog2=this.Partition__lg_buf1/MB;
            this.progress3 = 0;
            this.maximun_progress3 = Convert.ToInt32(pointeur_fichier_fin - pointeur6 - this.separateur_elements_fichiers.Length);
            this.MajVue();
            cpt = pointeur6 + this.separateur_elements_fichiers.Length;
            try
            {
            for (; cpt < pointeur_fichier_fin; cpt++)
            {
                stream2.WriteByte(this.Partition__buf1[cpt]);
                this.progress3++;
                cpt2++;
                if (cpt2 >= modulo)
                {
                    cpt2 = 0;
                    this.MajVue();
                }

                this.progress2 ++;
                cpt1++;
                if (cpt1 >= modulo_prog2)
                {
                    cpt1 = 0;
                    this.MajVue();
                }


            }
            }
            finally { stream2.Close(); }


            // Only these exact lowercase words set an attribute. Any other value leaves the file
            // as created.
            if (attribut == "normal")File.SetAttributes(nm_fich, FileAttributes.Normal);
            if (attribut == "readOnly")File.SetAttributes(nm_fich, FileAttributes.ReadOnly);
            if (attribut == "hidden")File.SetAttributes(nm_fich, FileAttributes.Hidden);
            if (attribut == "system")File.SetAttributes(nm_fich, FileAttributes.System);
            if (attribut == "directory")File.SetAttributes(nm_fich, FileAttributes.Directory);
            if (attribut == "archive")File.SetAttributes(nm_fich, FileAttributes.Archive);

            // Dates are parsed with Convert.ToDateTime and applied as UTC. A value that fails to
            // parse or apply is skipped silently, and the other two still get their chance.
            try
            {
                File.SetCreationTimeUtc(nm_fich, Convert.ToDateTime(datecrea));
            }
            catch (Exception) { }
            try
            {
                File.SetLastWriteTimeUtc(nm_fich, Convert.ToDateTime(datemodif));                
            }
            catch (Exception) { }
            try
            {
                File.SetLastAccessTimeUtc(nm_fich, Convert.ToDateTime(datelecture));
            }
            catch (Exception) { }

            return "OK";
        }

        /// <summary>
        /// Deletes the archive. Any failure is swallowed, so the unlock still reports "OK".
        /// </summary>
        private void SuppressionDossierVerrouille(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {

            }
        }

        private void CreationCodeWinSesameDat()
        {
            string txt = "WNS1020___$:rf$eagm*a($e^t*($'t'^g*zae$^gma*'($^g:*$^reag*q$^rehgl*q$re^hl*qe$r^hl";
            // Strips the six-character channel suffix to get back the entered password, then joins
            // it with the key-file path between two fixed markers before encoding.
            string cle = this.password.Remove(this.password.Length-6)+"<87689262864864865555>"+this.copie_nom_fichier_signature+"<87689262864864865555>";
            txt += this.CryptagePassword(cle);
            txt += "oitgbvj'çà_(gIU8998H\tzjchp\tz_çuàçze_cjé\t$ù!$^cez$^cx$ùd$xù$zeùcx$ze";
            this.code_winsesame_dat = txt;
        }

        /// <summary>
        /// Returns the code built by the last successful unlock, or an empty string.
        /// </summary>
        public string GetCodeWinSesame()
        {
            return this.code_winsesame_dat;
        }

        private void CreationFichierDat(string path)
        {
        }

        /// <summary>
        /// Reverses the string and adds 127 to each character's low byte, wrapping within a byte.
        /// For example 'a' (97) becomes 224, and a character coded 200 becomes 71.
        /// </summary>
        private string CryptagePassword(string pass)
        {
            string pass_inverse = "";
            string resultat = "";
            byte car = 0;
            int cpt = 0;
                        
            for (cpt = 0; cpt < pass.Length; cpt++)
            {
                pass_inverse = pass_inverse + pass[pass.Length - 1 - cpt];
            }

            for (cpt = 0; cpt < pass.Length; cpt++)
            {
                car = (byte)pass_inverse[cpt];
                car += 127;
                resultat = resultat + Convert.ToChar(car);
            }

            return resultat;
        }

        /// <summary>
        /// Only paths shaped like an uppercase drive letter, a colon and a backslash are checked.
        /// Anything else, lowercase drive letters included, returns true without a check. Three
        /// characters are read, so a shorter path throws IndexOutOfRangeException.
        /// </summary>
        private bool VerrificationEspaceDisque(string path)
        {
            this.ModificationNomDossier(path);
            if (path[0] < 'A' || path[0] > 'Z' || path[1] != ':' || path[2] != '\\')
            {
                return true;
            }
            DriveInfo di = new DriveInfo(path);
            
            // Requires free space greater than the archive size plus a 10,000-byte margin.
            if (di.TotalFreeSpace > (this.Partition__lg_buf1 + 10000) ) return true;
            
            return false;
        }

        /// <summary>
        /// Asks the user for a location through a save dialog and returns only the chosen folder.
        /// Cancelling returns the fixed "no_directory_selected" token.
        /// </summary>
        private string GetPathDeRemplacement(string path_d_origine)
        {
            SaveFileDialog filedial = new SaveFileDialog();
            filedial.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            filedial.Filter = "blank_mark (*.mkses)|*.mkses";
            filedial.FilterIndex = 2;
            filedial.DefaultExt = "mkses";
            filedial.FileName = "blank.mkses";

            if (filedial.ShowDialog() == DialogResult.OK)
            {
                    FileInfo fi = new FileInfo(filedial.FileName);

                    return fi.DirectoryName;
            }
            return "no_directory_selected";
        }

        /// <summary>
        /// Splits a '*'-separated list and keeps the shortest segment. Ties keep the earlier one
        /// because the comparison is strict, and a segment without a trailing '*' is ignored.
        /// </summary>
        private string GetPathLePlusCourDansListeDossiers(string liste_dossiers)
        {
            int lgmin = 1000000;
            string path_min="";
            string path = "";
            for (int i = 0; i < liste_dossiers.Length; i++)
            {
                if (liste_dossiers[i] != '*')
                {
                    path = path + liste_dossiers[i];
                }
                else
                {
                    if (path.Length < lgmin)
                    {
                        path_min = path;
                        lgmin = path_min.Length;
                    }
                    path = "";
                }
            }
            
            return path_min;
        }

        /// <summary>
        /// The password argument is not used, so every call returns the same string.
        /// </summary>
        private string GetHachageClef(string password)
        {
            return Convert.ToString(Math.Round(Math.PI,15)) + Convert.ToString(Math.Round(Math.E,15));
        }

        /// <summary>
        /// Fits str to size characters, then XORs it with a symbol string derived from the sum of
        /// its character codes. Zero results are replaced with '_', so the output has no NUL
        /// characters and is exactly as long as the fitted string.
        /// </summary>
        private static string Hachage(string str, long size)
        {
            int cpt = 0;
            // Pads by repeating characters from the start, so "abc" fitted to 5 becomes "abcab".
            if (str.Length < size)
            {
                cpt = 0;
                while (str.Length < size)
                {
                    str = str + str[cpt];
                    cpt++;
                    if (cpt >= str.Length) cpt = 0;
                }
            }


            // Folds a longer string into size slots by repeatedly averaging each slot with the
            // next character. "ABCD" into 2 slots gives 32 then 49, and 33 then 50, so the result
            // is "12".
            if (str.Length > size)
            {
                byte[] buf_proto = new byte[size];
                int y = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    int result = ((byte)str[i] + buf_proto[y]) / 2;
                    buf_proto[y] = Convert.ToByte(result);
                    y++;
                    if (y >= size) y = 0;
                }
                str = "";
                for (int i = 0; i < size; i++)
                {
                    str = str + Convert.ToChar(buf_proto[i]);
                }

            }
            


            // Same digest as the key-file step: a sum, then logs of the sum integer-divided by 1
            // to 5, with points removed and digits mapped to symbols.
            long hach1 = 0;
            for (int i = 0; i < str.Length; i++)
            {
                hach1 += str[i];
            }

            // creation du chaffrange
            string hach = Convert.ToString(hach1);
            for (int i = 1; i < 6; i++)
            {
                hach += Convert.ToString(Math.Round(Math.Log10(hach1 / i), 10));
                hach += Convert.ToString(Math.Round(Math.Log(hach1 / i), 10));
            }
            hach = hach.Replace(".", "");

            string hach_calcul2 = "";
            for (int i = 0; i < hach.Length; i++)
            {
                if (hach[i] == '0') hach_calcul2 = hach_calcul2 + '@';
                if (hach[i] == '1') hach_calcul2 = hach_calcul2 + '+';
                if (hach[i] == '2') hach_calcul2 = hach_calcul2 + 'A';
                if (hach[i] == '3') hach_calcul2 = hach_calcul2 + 'h';
                if (hach[i] == '4') hach_calcul2 = hach_calcul2 + '=';
                if (hach[i] == '5') hach_calcul2 = hach_calcul2 + 'z';
                if (hach[i] == '6') hach_calcul2 = hach_calcul2 + '7';
                if (hach[i] == '7') hach_calcul2 = hach_calcul2 + '$';
                if (hach[i] == '8') hach_calcul2 = hach_calcul2 + '£';
                if (hach[i] == '9') hach_calcul2 = hach_calcul2 + 'W';
            }
            hach = hach_calcul2;


            string ret = "";
            int cpt2 = 0;

            for (int i = 0; i < str.Length; i++)
            {
                if (cpt2 >= hach.Length) cpt2 = 0;
                int xor_result = (byte)str[i] ^ Convert.ToByte(hach[cpt2]);
                // A zero XOR result is stored as '_' instead of a NUL character, so a maintainer
                // cannot assume the output XORs back to the input at those positions.
                if (xor_result != 0)
                {
                    ret = ret + Convert.ToChar(xor_result);
                }
                else
                {
                    ret = ret + '_';
                }
                cpt2++;
            }


            return ret;
        }
    }
}
