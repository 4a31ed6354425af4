/*
 * Runs as a hidden Windows Forms window that backs up a list of folders, taking all of its
 * settings and commands from registry values under the "WinSauvegarde" key. Moteur_Load checks the
 * stored eng_ID value and sets up a tray icon. timer1 then hides the window after one second and
 * starts timer2, whose tick calls Veille, which re-arms timer2 when it ends. Veille reads a
 * one-shot command and the backup type, and either runs Sauvegarde at once or lets the start-up,
 * scheduled or periodic trigger decide. Sauvegarde reloads the settings and walks each protected
 * folder recursively, copying, compressing, encrypting, or both compressing and encrypting, each
 * file that needs it, while writing progress back to the registry. Quitting shows the window with
 * a message, and timer3 ends the application one second later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;
using QuaneBex;

namespace Moteur_de_Sauvegarde
{
    /// <summary>
    /// Borderless tool window whose only control is a status label; after start-up it stays hidden
    /// and does all its work from timer ticks on the UI thread.
    /// </summary>
    public class Moteur : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// Tray icon built in Moteur_Load; its menu's first item is wired to
        /// SystemTrayQuitter_Click, and Veille hides it on QUITTER.
        /// </summary>
        private SystemTray st;

        /// <summary>
        /// Registry helper created in Initialisation; EnvoiProgression and GetMotDePasse replace it
        /// with a fresh instance on each call.
        /// </summary>
        private CRegistre reg;
        /// <summary>
        /// Registry key name, set to "WinSauvegarde" in Initialisation, Sauvegarde and
        /// GetMotDePasse; GetListeDossierWSESEncoreOuverts shadows it with a local value.
        /// </summary>
        private string base_reg;
        /// <summary>
        /// Backup root read from the registry; paths are built by plain concatenation onto it, so
        /// it is expected to end with a backslash.
        /// </summary>
        private string dossier_sauvegarde;
        /// <summary>
        /// Folder list in which every name is followed by '|'; text after the last '|' is never
        /// processed.
        /// </summary>
        private string liste_dossier_proteges;
        /// <summary>
        /// Set when QUITTER or RESET arrives during a file walk, which then returns at the next
        /// file; Veille restarts the application when it sees it. Nothing here sets it back to
        /// false.
        /// </summary>
        private bool arret_urgence;
        /// <summary>
        /// Makes the start-up backup run at most once per process.
        /// </summary>
        private bool flag_sauvegarde_demarrage_effectuee;
        /// <summary>
        /// Minutes since the origin in GetTimeSpanMinute at which the last backup started;
        /// Initialisation also sets it, so periodic waits count from launch.
        /// </summary>
        private int last_sauvegarde;
        /// <summary>
        /// Pause in milliseconds before each file; 0 for MAINTENANT, otherwise 100 - tempo_boucle *
        /// 10, so tempo_boucle 10 gives 0 and 5 gives 50.
        /// </summary>
        private int repos;
        /// <summary>
        /// Files visited so far in the current protected folder, published by EnvoiProgression.
        /// </summary>
        private int nb_encours;
        /// <summary>
        /// Total files counted by GetNbFichiers for the current protected folder.
        /// </summary>
        private int nb_fichiers;
        /// <summary>
        /// True when registry value wite_list_files is "1": only listed extensions are copied.
        /// </summary>
        private bool wite_liste_file;
        /// <summary>
        /// True when registry value black_list_files is "1": listed extensions are skipped.
        /// </summary>
        private bool black_liste_file;

        /// <summary>
        /// Root of the protected folder being copied; SauvegardeLocaleDossier swaps this prefix for
        /// the backup folder name.
        /// </summary>
        string dossier_en_cours = "";
        /// <summary>
        /// Text published as the current operation: a file name during the walk, resource 79 at the
        /// end.
        /// </summary>
        string operation_en_cours = "";

        /// <summary>
        /// Per-user application-data folder holding the marker and compression or encryption
        /// temporary files.
        /// </summary>
        string dossier_temporaire = "";

        /// <summary>
        /// "oui" or "non"; with compression it picks one of four pipelines, and any other value
        /// matches none, so no file is written.
        /// </summary>
        string cryptage = "";
        string compression = "";

        private SAURessources.SAURessources res;
        /// <summary>
        /// Each character is written as one byte to the marker file before it is encrypted.
        /// </summary>
        string markeur = "546541246823418798727801624642845561561652463168726548466578615234865555568465132349846351219847646852354981456489464616526549878462621222621476916846546516148625";
        /// <summary>
        /// Upper-cased extension list; each entry is matched as ".EXT|", so every entry must be
        /// followed by '|'.
        /// </summary>
        string liste_extensions_filtre = "";
        int version;
        string release;
        /// <summary>
        /// Created in Moteur_Load from version; each file copy compares its IsLicenceOK result with
        /// a fixed value.
        /// </summary>
        PCIdentification idpc;

        #region INIT du WINDOWS FORM
        /// <summary>
        /// Stores version and release, builds the controls and creates the temporary folder so
        /// every later temporary write has somewhere to go.
        /// </summary>
        public Moteur(int _version, string _release)
        {
            version = _version;
            release = _release;
            InitializeComponent();
            dossier_temporaire = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                "\\LordeFen\\WinSauvegarde\\";
            DirectoryInfo dir_tmp = new DirectoryInfo(dossier_temporaire);
            if (!dir_tmp.Exists) dir_tmp.Create();
        }
        /// <summary>
        /// Initialisation must run first because it creates reg and res, which the ID check and
        /// tray set-up use. Application.Exit does not stop this method, so the tray is still built.
        /// </summary>
        private void Moteur_Load(object sender, EventArgs e)
        {
            idpc = new PCIdentification(version);
            Initialisation();
            timer1.Interval = 1000;
            timer1.Start();
            string id = reg.LectureUtilisateur(base_reg, "eng_ID");
            // A missing engine ID ends the application.
            if (id == "")
            {
                Application.Exit();
            }
            else if (!id.Contains("SAU-" + System.Convert.ToString(version) + "-"))
            {
                reg.EcritureUtilisateur(base_reg, "eng_ID", "");
                reg.EcritureUtilisateur(base_reg, "userkey", "");
                MessageBox.Show(res.GetRessource(141));
                Application.Exit();
            }
            // Two icon paths from the start-up folder are handed to the tray icon for its
            // animation.
            object[] objIconRange = new object[2];
            objIconRange[0] = Application.StartupPath +
                    "\\Icon1.ico";
            objIconRange[1] = Application.StartupPath +
                 "\\Icon2.ico";
           
            st = new SystemTray(res.GetRessource(145), null, true);
            st.SetIconRange(objIconRange);
            st.SetContextMenuOrStrip(contextMenuStrip1);
            // The first menu item gets this handler in addition to exitToolStripMenuItem_Click,
            // which the designer already attached.
            st.ContextMenuStrip.Items[0].Click += new EventHandler(this.SystemTrayQuitter_Click);
           
            st.StartAnimation(2000);
        }
        /// <summary>
        /// Shows the window with the closing message; timer3 exits one second later so the message
        /// can be seen.
        /// </summary>
        private void SystemTrayQuitter_Click(object sender, EventArgs e)
        {
            label1.Text = res.GetRessource(123);
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            timer3.Interval = 1000;
            timer3.Start();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(266, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "_____________________________________";
            // 
            // timer3
            // 
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 48);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // Moteur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(292, 48);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Moteur";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Moteur_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region INIT DIVERSE

        /// <summary>
        /// Creates the registry helper and the resources in the stored language, writes a default
        /// for each missing setting, and loads the flags, modes, folders and extension list.
        /// Sauvegarde calls it again, so registry edits take effect at each backup. The list flags
        /// are only ever set to true here, so a list turned off in the registry stays active until
        /// the process restarts.
        /// </summary>
        private void Initialisation()
        {
            reg = new CRegistre();
            base_reg = "WinSauvegarde";

            res = new SAURessources.SAURessources(reg.LectureUtilisateur(base_reg, "language"));

            label1.Text = res.GetRessource(121);
            this.Text = res.GetRessource(109);
            
            if (reg.LectureUtilisateur(base_reg, "verrouillage_winsesame") == "")
            {
                reg.EcritureUtilisateur(base_reg, "verrouillage_winsesame", "oui");
            }
            if (reg.LectureUtilisateur(base_reg, "wite_list_files") == "")
            {
                reg.EcritureUtilisateur(base_reg, "wite_list_files", "0");
            }
            if (reg.LectureUtilisateur(base_reg, "black_list_files") == "")
            {
                reg.EcritureUtilisateur(base_reg, "black_list_files", "0");
            }
            if (reg.LectureUtilisateur(base_reg, "wite_list_files") == "1")
            {
                wite_liste_file = true;
            }
            if (reg.LectureUtilisateur(base_reg, "black_list_files") == "1")
            {
                black_liste_file = true;
            }
            // A missing mode is stored as "non" so every later read finds a value.
            cryptage = reg.LectureUtilisateur(base_reg, "cryptage");
            if (cryptage == "")
            {
                cryptage = "non";
                reg.EcritureUtilisateur(base_reg, "cryptage", cryptage);
            }

            compression = reg.LectureUtilisateur(base_reg, "compression");
            if (compression == "")
            {
                compression = "non";
                reg.EcritureUtilisateur(base_reg, "compression", compression);
            }
            compression = reg.LectureUtilisateur(base_reg, "compression");

            dossier_sauvegarde = reg.LectureUtilisateur(base_reg, "dossier_sauvegarde");
            liste_dossier_proteges = reg.LectureUtilisateur(base_reg, "dossiers_proteges");

            // Default type "3" matches no branch in Veille, so only a MAINTENANT command starts a
            // backup.
            if (reg.LectureUtilisateur(base_reg, "type_sauvegarde") == "")
            {
                reg.EcritureUtilisateur(base_reg, "type_sauvegarde", "3");
            }
            // Resets the reference time, so a periodic backup waits a full period after each
            // reload.
            last_sauvegarde = GetTimeSpanMinute();
            if (reg.LectureUtilisateur(base_reg, "tempo_boucle") == "")
            {
                reg.EcritureUtilisateur(base_reg, "tempo_boucle", "10");
            }
            // Upper-casing, together with the upper-cased extension built in each copy method,
            // makes the match ignore case.
            liste_extensions_filtre = reg.LectureUtilisateur(base_reg, "extensions_list").ToUpper();

            exitToolStripMenuItem.Text = res.GetRessource(144);
        }

        #endregion
        #region SAUVEGARDE - CROS
        /// <summary>
        /// Reloads the settings, waits for the external folder lock when enabled, records the start
        /// time, backs up every protected folder and stores a formatted completion time in
        /// last_save. last_sauvegarde is set before the copy, so periods and the five-minute guard
        /// count from the start of a backup.
        /// </summary>
        private void Sauvegarde()
        {
            Initialisation();

            base_reg = "WinSauvegarde";
            cryptage = reg.LectureUtilisateur(base_reg, "cryptage");
            if (cryptage == "")
            {
                cryptage = "non";
                reg.EcritureUtilisateur(base_reg, "cryptage", cryptage);
            }

            compression = reg.LectureUtilisateur(base_reg, "compression");
            if (compression == "")
            {
                compression = "non";
                reg.EcritureUtilisateur(base_reg, "compression", compression);
            }

            FermetureDossiersWinSesame();
            last_sauvegarde = GetTimeSpanMinute();
            SauvegardeLocaleTotale();
            DateTime maintenant = System.DateTime.Now;

            // Each part is padded to two digits, e.g. day 5 becomes "05"; the year is used as is.
            string _j = System.Convert.ToString(maintenant.Day);
            if (_j.Length == 1) _j = "0" + _j;
            string _m = System.Convert.ToString(maintenant.Month);
            if (_m.Length == 1) _m = "0" + _m;
            string _y = System.Convert.ToString(maintenant.Year);
            string _h = System.Convert.ToString(maintenant.Hour);
            if (_h.Length == 1) _h = "0" + _h;
            string _mm = System.Convert.ToString(maintenant.Minute);
            if (_mm.Length == 1) _mm = "0" + _mm;
            // Resource 80 is a template whose letters D, M, Y, H and m are replaced by day, month,
            // year, hour and minute; Replace is case-sensitive, so "M" and "m" stay distinct.
            string texte_date = res.GetRessource(80);
            texte_date = texte_date.Replace("D", _j);
            texte_date = texte_date.Replace("M", _m);
            texte_date = texte_date.Replace("Y", _y);
            texte_date = texte_date.Replace("H", _h);
            texte_date = texte_date.Replace("m", _mm);
            reg.EcritureUtilisateur(base_reg, "last_save", texte_date);
        }

        /// <summary>
        /// Writes the marker characters to mark.tmp, encrypts that file with the stored key into
        /// the fixed marker name at the backup root, then deletes the plain file.
        /// </summary>
        private void EnregistrementFichierMarkeur()
        {
            dossier_sauvegarde = reg.LectureUtilisateur(base_reg, "dossier_sauvegarde");

            FileInfo norm = new FileInfo(
                dossier_temporaire +
                "mark.tmp");
            FileStream fw = norm.OpenWrite();
            for (int j = 0; j < markeur.Length; j++)
            {
                fw.WriteByte(System.Convert.ToByte(markeur[j]));
            }
            fw.Close();

            string nm_fichier_markeur = dossier_sauvegarde + @"do_not_delete_or_rename_this_file.aes";

            TorteMex.AES aes = new TorteMex.AES();
            aes.EncryptFileAES(norm.FullName, nm_fichier_markeur, GetMotDePasse(), "0");

            norm.Delete();
        }

        /// <summary>
        /// Splits the folder list on '|'; for example "C:\A|D:\B|" gives two folders. For each one
        /// it creates the backup folder named by GetNmSaveFile, resets the counters, counts the
        /// files, publishes progress, then copies. At the end it publishes resource 79 with a zero
        /// count.
        /// </summary>
        private void SauvegardeLocaleTotale()
        {
            dossier_sauvegarde = reg.LectureUtilisateur(base_reg, "dossier_sauvegarde");
            liste_dossier_proteges = reg.LectureUtilisateur(base_reg, "dossiers_proteges");

            // The encrypted marker is only written when encryption is on.
            if (cryptage == "oui")
            {
                EnregistrementFichierMarkeur();
            }

            string dossier_a_sauver = "";
            for (int i = 0; i < liste_dossier_proteges.Length; i++)
            {
                if (liste_dossier_proteges[i] != '|')
                {
                    dossier_a_sauver += liste_dossier_proteges[i];
                }
                else //c'est le marqueur de fin de nom de dossier
                {
                    // Each backup folder name comes from GetNmSaveFile for the source path, with
                    // the current mode flags passed to GetFile.
                    GestFile gest = new GestFile(compression, cryptage);
                    string dossier_racine_sauvegarde = dossier_sauvegarde +
                        gest.GetNmSaveFile(dossier_a_sauver);
                    dossier_racine_sauvegarde += "\\";
                    DirectoryInfo dir = new DirectoryInfo(
                        dossier_racine_sauvegarde);
                    if (!dir.Exists) dir.Create();

                    dossier_en_cours = dossier_a_sauver;
                    nb_encours = 0;
                    nb_fichiers = 0;
                    // Counting happens first so nb_fichiers holds the folder total while
                    // nb_encours rises during the copy.
                    GetNbFichiers(dossier_a_sauver);
                    EnvoiProgression();
                    SauvegardeLocaleDossier(dossier_a_sauver);
                    dossier_a_sauver = "";
                }

            }

            operation_en_cours = res.GetRessource(79);
            nb_encours = 0;
            EnvoiProgression();
        }
        /// <summary>
        /// Adds every file under dir, recursing into subfolders, to nb_fichiers; a missing folder
        /// adds nothing.
        /// </summary>
        private void GetNbFichiers(string dir)
        {

            DirectoryInfo source_dir = new DirectoryInfo(dir);
            if (!source_dir.Exists) return;

            string[] fichiers;
            // A folder that cannot be listed is passed over like a missing one.
            try { fichiers = Directory.GetFiles(dir); } catch (UnauthorizedAccessException) { return; }
            foreach (string fichier_a_sauvegarder in fichiers)
            {
                nb_fichiers++;
            }

            string[] dossiers = Directory.GetDirectories(dir);
            foreach (string nm_dossier in dossiers)
            {
                
                GetNbFichiers(nm_dossier);
            }
        }
        /// <summary>
        /// Publishes nb_encours, nb_fichiers and operation_en_cours to the registry on every call,
        /// i.e. once per file during the walk.
        /// </summary>
        private void EnvoiProgression()
        {
            reg = new CRegistre();
            reg.EcritureUtilisateur(base_reg, "nb_encours", System.Convert.ToString(nb_encours));
            reg.EcritureUtilisateur(base_reg, "nb_fichiers", System.Convert.ToString(nb_fichiers));
            reg.EcritureUtilisateur(base_reg, "operation_en_cours", operation_en_cours);
        }

        /// <summary>
        /// Copies the files of one folder, then recurses into its subfolders. Before each file it
        /// runs DoEvents so the window keeps handling messages, sleeps repos ms and polls the
        /// command, which GetCommande clears from the registry.
        /// </summary>
        private void SauvegardeLocaleDossier(string nm_dossier)
        {
            DirectoryInfo source_dir = new DirectoryInfo(nm_dossier);
            if (!source_dir.Exists) return;

            GestFile gest = new GestFile(compression, cryptage);

            string[] fichiers;
            try { fichiers = Directory.GetFiles(nm_dossier); } catch (UnauthorizedAccessException) { return; }
            foreach (string fichier_a_sauvegarder in fichiers)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(repos);
                string commande = GetCommande();
                if (commande == "QUITTER")
                {
                    arret_urgence = true;
                }
                if (commande == "RESET")
                {
                    arret_urgence = true;
                }

                // Returning here also skips the subfolders; because the flag stays true, every
                // later folder returns at its first file too.
                if (arret_urgence) return;

                // Every occurrence of dossier_en_cours is replaced by the backup folder name plus
                // '\', then the backup root is prepended; "C:\Docs\a.txt" under root R becomes R +
                // name + "\" + "\a.txt".
                string nm_fichier_de_destination = fichier_a_sauvegarder;
                nm_fichier_de_destination = nm_fichier_de_destination.Replace(dossier_en_cours,
                    gest.GetNmSaveFile(dossier_en_cours)+"\\");
                nm_fichier_de_destination = dossier_sauvegarde + nm_fichier_de_destination;

                try
                {
                    FileInfo file = new FileInfo(nm_fichier_de_destination);

                    operation_en_cours = file.Name;
                    // The count rises before NeedUpdate, so it counts files visited, not files
                    // written.
                    nb_encours++;
                    EnvoiProgression();

                    DirectoryInfo dir = file.Directory;
                    if (!dir.Exists) dir.Create();

                    // Writes only when gest.NeedUpdate reports it for the source and the
                    // destination name as GetNmFileCorrige adjusts it; the four branches cover
                    // each compression and encryption pair.
                    if (gest.NeedUpdate(fichier_a_sauvegarder,
                        gest.GetNmFileCorrige(nm_fichier_de_destination)))
                    {
                        if ((compression == "non") && (cryptage == "non"))
                        { SauvegardeFichier(
                            fichier_a_sauvegarder, nm_fichier_de_destination);
                        }
                        if ((compression == "oui") && (cryptage == "non"))
                        {
                            SauvegardeCompressFichier(
                                fichier_a_sauvegarder, nm_fichier_de_destination);
                        }
                        if ((compression == "non") && (cryptage == "oui"))
                        {
                            SauvegardeCryptFichier(
                                fichier_a_sauvegarder, nm_fichier_de_destination);
                        }
                        if ((compression == "oui") && (cryptage == "oui"))
                        {
                            SauvegardeCompressCryptFichier(
                                fichier_a_sauvegarder, nm_fichier_de_destination);
                        }
                    }
                }
                catch (Exception) { }
            }

            string[] sousdossiers = Directory.GetDirectories(nm_dossier);
            foreach (string nm_sous_dossier in sousdossiers)
            {
                SauvegardeLocaleDossier(nm_sous_dossier);
            }

        }

        /// <summary>
        /// Plain copy. Files over 100000 bytes are refused when version is below 1 or the licence
        /// result differs from the fixed value. Filtered files return true without copying, and the
        /// caller ignores the result.
        /// </summary>
        private bool SauvegardeFichier(string nm_fichier_a_sauvegarder, string nm_fichier_de_sauvegarde)
        {
            FileInfo fn_fichier_source = new FileInfo(nm_fichier_a_sauvegarder);

            if ((version < 1) && ((fn_fichier_source.Length > 100000))) return false;
            if ((idpc.IsLicenceOK() != Math.Round(3.141592653589793e5) * 5) &&
                (fn_fichier_source.Length > 100000)) return false;

            // The extension gets a trailing '|' and is upper-cased, so ".txt" is tested as
            // ".TXT|". A file with no extension tests as "|", which any non-empty list contains.
            string extension = fn_fichier_source.Extension;
            extension += "|";
            extension = extension.ToUpper();

            // With both lists on, only extensions found by the white test and not by the black
            // test would pass, and both test the same list.
            if (black_liste_file)
            {
                if (liste_extensions_filtre.Contains(extension)) return true;
            }

            if (wite_liste_file)
            {
                if (!liste_extensions_filtre.Contains(extension)) return true;
            }

            GestFile gest = new GestFile(compression, cryptage);

            return gest.Copie(nm_fichier_a_sauvegarder, nm_fichier_de_sauvegarde);
        }

        /// <summary>
        /// Compressed copy, which needs version 2 or more and the licence value. The file is
        /// compressed to a fixed temporary name, copied to the GetNmFileCorrige name, the temporary
        /// file is deleted, then the source attributes and times are put back on the copy.
        /// </summary>
        private bool SauvegardeCompressFichier(string nm_fichier_a_sauvegarder, string nm_fichier_de_sauvegarde)
        {
            if (version < 2) return false;
            if (idpc.IsLicenceOK() != Math.Round(3.141592653589793e5) * 5) return false;

            FileInfo fn_fichier_source = new FileInfo(nm_fichier_a_sauvegarder);

            System.IO.FileAttributes fa = fn_fichier_source.Attributes;
            System.DateTime dt_creation = fn_fichier_source.CreationTime;
            System.DateTime dt_access = fn_fichier_source.LastAccessTime;
            System.DateTime dt_write = fn_fichier_source.LastWriteTime;

            string extension = fn_fichier_source.Extension;
            extension += "|";
            extension = extension.ToUpper();

            if (black_liste_file)
            {
                if (liste_extensions_filtre.Contains(extension)) return true;
            }

            if (wite_liste_file)
            {
                if (!liste_extensions_filtre.Contains(extension)) return true;
            }

            // The fixed temporary name means only one file can be in progress at a time.
            DirectoryInfo dir_tmp = new DirectoryInfo(dossier_temporaire);
            if (!dir_tmp.Exists) dir_tmp.Create();
            DorsaNor.Zip zip = new DorsaNor.Zip();
            zip.Compress(nm_fichier_a_sauvegarder, dossier_temporaire + "zip_temp.gz");

            GestFile gest = new GestFile(compression, cryptage);
            bool is_ok = gest.Copie(dossier_temporaire + "zip_temp.gz",
                gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            FileInfo tmp2 = new FileInfo(dossier_temporaire + "zip_temp.gz");
            try
            {
                tmp2.Delete();
            }
            catch (Exception) { }

            // Attributes and times are read from the source before processing and set on the
            // backup copy afterwards, because the copy itself gets fresh times. The attributes
            // come last: a read-only copy would refuse the times.
            FileInfo fn_fichier_sauvegarde =
                new FileInfo(gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            fn_fichier_sauvegarde.CreationTime = dt_creation;
            fn_fichier_sauvegarde.LastAccessTime = dt_access;
            fn_fichier_sauvegarde.LastWriteTime = dt_write;
            fn_fichier_sauvegarde.Attributes = fa;

            return is_ok;
        }
        /// <summary>
        /// Reads the encryption key from the registry on every call, so a changed key applies to
        /// the next file.
        /// </summary>
        private string GetMotDePasse()
        {
            reg = new CRegistre();
            base_reg = "WinSauvegarde";
            return reg.LectureUtilisateur(base_reg, "clef_cryptage");
        }
        /// <summary>
        /// Encrypted copy: the source is encrypted with the stored key to a fixed temporary file,
        /// which is copied to the GetNmFileCorrige name and deleted, and the source attributes and
        /// times are restored on the copy.
        /// </summary>
        private bool SauvegardeCryptFichier(string nm_fichier_a_sauvegarder, string nm_fichier_de_sauvegarde)
        {
            if (version < 2) return false;
            if (idpc.IsLicenceOK() != Math.Round(3.141592653589793e5) * 5) return false;

            FileInfo fn_fichier_source = new FileInfo(nm_fichier_a_sauvegarder);

            System.IO.FileAttributes fa = fn_fichier_source.Attributes;
            System.DateTime dt_creation = fn_fichier_source.CreationTime;
            System.DateTime dt_access = fn_fichier_source.LastAccessTime;
            System.DateTime dt_write = fn_fichier_source.LastWriteTime;

            string extension = fn_fichier_source.Extension;
            extension += "|";
            extension = extension.ToUpper();

            if (black_liste_file)
            {
                if (liste_extensions_filtre.Contains(extension)) return true;
            }

            if (wite_liste_file)
            {
                if (!liste_extensions_filtre.Contains(extension)) return true;
            }

            DirectoryInfo dir_tmp = new DirectoryInfo(dossier_temporaire);
            if (!dir_tmp.Exists) dir_tmp.Create();
            TorteMex.AES aes = new TorteMex.AES();
            GestFile gest = new GestFile(compression, cryptage);

            aes.EncryptFileAES(nm_fichier_a_sauvegarder,
                dossier_temporaire + "aes_temp.aes",
                GetMotDePasse(), "0");
            bool is_ok = gest.Copie(dossier_temporaire + "aes_temp.aes",
                gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            FileInfo tmp2 = new FileInfo(dossier_temporaire + "aes_temp.aes");
            try
            {
                tmp2.Delete();
            }
            catch (Exception) { }

            FileInfo fn_fichier_sauvegarde =
                new FileInfo(gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            fn_fichier_sauvegarde.CreationTime = dt_creation;
            fn_fichier_sauvegarde.LastAccessTime = dt_access;
            fn_fichier_sauvegarde.LastWriteTime = dt_write;
            fn_fichier_sauvegarde.Attributes = fa;

            return is_ok;
        }
        /// <summary>
        /// Compressed then encrypted copy: compression writes tmp.gz, encryption turns it into
        /// temp.aes, that file is copied to the GetNmFileCorrige name, both temporary files are
        /// deleted and the source metadata is restored.
        /// </summary>
        private bool SauvegardeCompressCryptFichier(string nm_fichier_a_sauvegarder, string nm_fichier_de_sauvegarde)
        {
            if (version < 2) return false;
            if (idpc.IsLicenceOK() != Math.Round(3.141592653589793e5) * 5) return false;

            FileInfo fn_fichier_source = new FileInfo(nm_fichier_a_sauvegarder);

            System.IO.FileAttributes fa = fn_fichier_source.Attributes;
            System.DateTime dt_creation = fn_fichier_source.CreationTime;
            System.DateTime dt_access = fn_fichier_source.LastAccessTime;
            System.DateTime dt_write = fn_fichier_source.LastWriteTime;

            string extension = fn_fichier_source.Extension;
            extension += "|";
            extension = extension.ToUpper();

            if (black_liste_file)
            {
                if (liste_extensions_filtre.Contains(extension)) return true;
            }

            if (wite_liste_file)
            {
                if (!liste_extensions_filtre.Contains(extension)) return true;
            }

            DirectoryInfo dir_tmp = new DirectoryInfo(dossier_temporaire);
            if (!dir_tmp.Exists) dir_tmp.Create();
            DorsaNor.Zip zip = new DorsaNor.Zip();
            TorteMex.AES aes = new TorteMex.AES();

            // Compression must come first; the encrypted file is what gets copied.
            zip.Compress(nm_fichier_a_sauvegarder, dossier_temporaire + "tmp.gz");

            aes.EncryptFileAES(dossier_temporaire + "tmp.gz",
                dossier_temporaire + "temp.aes",
                GetMotDePasse(), "0");

            GestFile gest = new GestFile(compression, cryptage);
            bool is_ok = gest.Copie(dossier_temporaire + "temp.aes",
                gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            FileInfo tmp2 = new FileInfo(dossier_temporaire + "tmp.gz");
            try
            {
                tmp2.Delete();
            }
            catch (Exception) { }

            FileInfo tmp3 = new FileInfo(dossier_temporaire + "temp.aes");
            try
            {
                tmp3.Delete();
            }
            catch (Exception) { }

            FileInfo fn_fichier_sauvegarde =
                new FileInfo(gest.GetNmFileCorrige(nm_fichier_de_sauvegarde));

            fn_fichier_sauvegarde.CreationTime = dt_creation;
            fn_fichier_sauvegarde.LastAccessTime = dt_access;
            fn_fichier_sauvegarde.LastWriteTime = dt_write;
            fn_fichier_sauvegarde.Attributes = fa;

            return is_ok;
        }

        #endregion

        #region TIMERS

        /// <summary>
        /// Reads the command and clears it, so each command acts once, whether Veille or the file
        /// walk reads it first.
        /// </summary>
        string GetCommande()
        {
            CRegistre reg = new CRegistre();
            string commande = reg.LectureUtilisateur(base_reg, "commande");
            reg.EcritureUtilisateur(base_reg, "commande", "");
            return commande;
        }
        /// <summary>
        /// Runs on each timer2 tick. Stopping timer2 first keeps ticks from piling up during a long
        /// backup, and it is restarted at the end. QUITTER starts the delayed exit, RESET restarts
        /// the process, MAINTENANT backs up at once with no pause, then the stored backup type may
        /// start another backup.
        /// </summary>
        private void Veille()
        {
            timer2.Stop();

            string commande = GetCommande();
            if (commande == "QUITTER")
            {
                label1.Text = res.GetRessource(123);
                this.Visible = true;
                this.WindowState = FormWindowState.Normal;
                timer3.Interval = 1000;
                timer3.Start();
                this.st.Visible = false;
                
            }
            if (commande == "RESET")
            {
                Application.Restart();
            }
            if (commande == "MAINTENANT")
            {
                repos = 0;
                Sauvegarde();
            }

            // An interrupted walk leaves this flag true, and the process is restarted.
            if (arret_urgence)
            {
                Application.Restart();
            }

            string type_sauvegarde = reg.LectureUtilisateur(base_reg, "type_sauvegarde");
            if (type_sauvegarde == "2") //Demarrage de windows
            {
                // e.g. tempo_boucle 7 gives a 30 ms pause between files.
                repos = 100 - System.Convert.ToInt32(
                                            reg.LectureUtilisateur(base_reg, "tempo_boucle")) * 10;
                DeclenchementConditionnelSauvegardeDemarrage();

            }
            if (type_sauvegarde == "1") //Planifiee
            {
                repos = 100 - System.Convert.ToInt32(
                                            reg.LectureUtilisateur(base_reg, "tempo_boucle")) * 10;
                DeclenchementConditionnelSauvegardePlannifiee();
            }

            if (type_sauvegarde == "0") //Periodique
            {
                repos = 100 - System.Convert.ToInt32(
                                            reg.LectureUtilisateur(base_reg, "tempo_boucle")) * 10;
                DeclenchementConditionnelSauvegardePerriodique();
            }

            timer2.Start();
        }

        #endregion

        #region STATUT SAUVEGARDE
        /// <summary>
        /// The first tick with type "2" backs up; later ticks return at once.
        /// </summary>
        private void DeclenchementConditionnelSauvegardeDemarrage()
        {
            if (flag_sauvegarde_demarrage_effectuee) return;
            flag_sauvegarde_demarrage_effectuee = true;
            Sauvegarde();
        }
        /// <summary>
        /// periodicite is in minutes and a value below 1 turns it off. With last_sauvegarde 1000
        /// and periodicite 60, the backup runs once the minute count exceeds 1060.
        /// </summary>
        private void DeclenchementConditionnelSauvegardePerriodique()
        {
            string periodicite = reg.LectureUtilisateur(base_reg, "periodicite");
            if (periodicite == "") periodicite = "0";
            int iperio_min = System.Convert.ToInt32(periodicite);

            if (iperio_min < 1) return;
            if (GetTimeSpanMinute() > last_sauvegarde + iperio_min)
            {
                Sauvegarde();
            }
        }
        /// <summary>
        /// Returns unless the flag for today (dim to sam) is "1", then splits horaires on '|' into
        /// entries and backs up if any entry matches now. Counting the pipes first sizes the array;
        /// text after the last '|' is dropped.
        /// </summary>
        private void DeclenchementConditionnelSauvegardePlannifiee()
        {
            DateTime maintenant = System.DateTime.Now;

            if ((maintenant.DayOfWeek == DayOfWeek.Sunday) &&
                (reg.LectureUtilisateur(base_reg, "dim") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Monday) &&
                (reg.LectureUtilisateur(base_reg, "lun") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Tuesday) &&
                (reg.LectureUtilisateur(base_reg, "mar") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Wednesday) &&
                (reg.LectureUtilisateur(base_reg, "mer") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Thursday) &&
                (reg.LectureUtilisateur(base_reg, "jeu") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Friday) &&
                (reg.LectureUtilisateur(base_reg, "ven") != "1")) return;
            if ((maintenant.DayOfWeek == DayOfWeek.Saturday) &&
                (reg.LectureUtilisateur(base_reg, "sam") != "1")) return;

            string horaires = reg.LectureUtilisateur(base_reg, "horaires");
            if (horaires == "") return;

            int nb_boucle = 0;
            string hh = "";
            int i = 0;
            for (i = 0; i < horaires.Length; i++)
            {
                if (horaires[i] == '|') nb_boucle++;

            }
            string[] list_horaires = new string[nb_boucle];
            nb_boucle = 0;
            for (i = 0; i < horaires.Length; i++)
            {
                if (horaires[i] != '|') hh += horaires[i];
                else
                {
                    list_horaires[nb_boucle] = hh;
                    nb_boucle++;
                    hh = "";
                }
            }

            bool is_besoin = false;
            for (i = 0; i < nb_boucle; i++)
            {
                if (NeedSauvegardePlanifiee(list_horaires[i])) is_besoin = true;
            }
            if (is_besoin)
            {
                Sauvegarde();
            }
        }
        /// <summary>
        /// True when entry horaire is due now. An entry is "HH:MM" with optional day tags: "(*)"
        /// means every day, "(0)" to "(6)" mean Sunday to Saturday, and no '(' means every day. It
        /// matches from the planned minute through five minutes after, unless a backup started five
        /// minutes or less ago.
        /// </summary>
        private bool NeedSauvegardePlanifiee(string horaire)
        {
            // Since last_sauvegarde is set when a backup starts, this keeps one window from
            // starting a second backup: a start at 08:30 blocks 08:31 to 08:35, and 08:36 is past
            // the window.
            if (GetTimeSpanMinute() - last_sauvegarde <= 5) return false;

            bool[] tab_jour = new bool[8];
            // Index 7 stands for any day; indexes 0 to 6 follow DayOfWeek from Sunday.
            if (!horaire.Contains("(")) tab_jour[7] = true;

            if (horaire.Contains("(*)"))
            {
                tab_jour[7] = true;
                horaire = horaire.Replace("(*)", "");
            }
            if (horaire.Contains("(0)"))
            {
                tab_jour[0] = true;
                horaire = horaire.Replace("(0)", "");
            }
            if (horaire.Contains("(1)"))
            {
                tab_jour[1] = true;
                horaire = horaire.Replace("(1)", "");
            }
            if (horaire.Contains("(2)"))
            {
                tab_jour[2] = true;
                horaire = horaire.Replace("(2)", "");
            }
            if (horaire.Contains("(3)"))
            {
                tab_jour[3] = true;
                horaire = horaire.Replace("(3)", "");
            }
            if (horaire.Contains("(4)"))
            {
                tab_jour[4] = true;
                horaire = horaire.Replace("(4)", "");
            }
            if (horaire.Contains("(5)"))
            {
                tab_jour[5] = true;
                horaire = horaire.Replace("(5)", "");
            }
            if (horaire.Contains("(6)"))
            {
                tab_jour[6] = true;
                horaire = horaire.Replace("(6)", "");
            }

            DateTime maintenant = System.DateTime.Now;

            int j = 0;
            if (maintenant.DayOfWeek == DayOfWeek.Sunday) j = 0;
            if (maintenant.DayOfWeek == DayOfWeek.Monday) j = 1;
            if (maintenant.DayOfWeek == DayOfWeek.Tuesday) j = 2;
            if (maintenant.DayOfWeek == DayOfWeek.Wednesday) j = 3;
            if (maintenant.DayOfWeek == DayOfWeek.Thursday) j = 4;
            if (maintenant.DayOfWeek == DayOfWeek.Friday) j = 5;
            if (maintenant.DayOfWeek == DayOfWeek.Saturday) j = 6;

            // Both the day flag in the caller and this tag must allow today.
            if (!tab_jour[j])
            {
                if (!tab_jour[7]) return false;
            }

            // After the tags are removed exactly five characters must remain; characters 0-1 are
            // the hour and 3-4 the minutes.
            if (horaire.Length != 5) return false;
            string hh = "";
            hh += horaire[0];
            hh += horaire[1];
            string mm = "";
            mm += horaire[3];
            mm += horaire[4];

            // e.g. "08:30" gives 8 * 60 + 30 = 510, so the window is minutes 510 to 515 of the
            // day.
            int heure_plani_min = (System.Convert.ToInt32(hh) * 60) + System.Convert.ToInt32(mm);

            DateTime minuit = new DateTime(maintenant.Year, maintenant.Month, maintenant.Day, 0, 0, 0);

            TimeSpan t = maintenant - minuit;
            // Convert.ToInt32 rounds the minutes to the nearest whole, so 8:33:40 counts as 514.
            int heure_maintenant = System.Convert.ToInt32(t.TotalMinutes);
            if ((heure_maintenant >= heure_plani_min) && (heure_maintenant <= heure_plani_min + 5))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Minutes from the fixed origin to now in local time, rounded to the nearest minute; all
        /// backup timing compares these values.
        /// </summary>
        private int GetTimeSpanMinute()
        {
            DateTime origine = new DateTime(2000, 1, 1, 0, 0, 0);
            DateTime maintenant = System.DateTime.Now;
            return System.Convert.ToInt32((maintenant - origine).TotalMinutes);
        }
        #endregion

        /// <summary>
        /// Fires once, a second after start-up: starts the one-second polling of timer2 and hides
        /// the window.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            timer2.Interval = 1000;
            timer2.Start();
            WindowState = FormWindowState.Minimized;
            this.Visible = false;
        }
        private void timer2_Tick(object sender, EventArgs e)
        {
            Veille();
        }
        /// <summary>
        /// When locking is enabled ("oui" or "OUI") and the other program's registry value lists
        /// unlocked folders, starts its executable from Program Files with "|auto_lock|". Nothing
        /// happens if the executable is absent or the list is empty.
        /// </summary>
        private void FermetureDossiersWinSesame()
        {
            if ((reg.LectureUtilisateur(base_reg, "verrouillage_winsesame") == "oui") ||
                (reg.LectureUtilisateur(base_reg, "verrouillage_winsesame") == "OUI"))
            {

                string dossiers_ouverts = GetListeDossierWSESEncoreOuverts();
                if (dossiers_ouverts != "")
                {
                    string winsesame = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ProgramFiles) +
                        "\\WinSesame\\winsesame.exe";
                    FileInfo fi = new FileInfo(winsesame);
                    if (fi.Exists)
                    {
                        System.Diagnostics.Process verrouillage = null;
                        try
                        {
                            verrouillage = System.Diagnostics.Process.Start(winsesame, "|auto_lock|");
                        }
                        catch (Exception) { }
                        // The pause gives the started process time to begin before its state is
                        // polled.
                        System.Threading.Thread.Sleep(300);
                        // Locking is requested once, then the loop waits until WinSesame reports
                        // no unlocked folders, for as long as WinSesame runs.
                        while ((GetListeDossierWSESEncoreOuverts() != "") && (verrouillage != null) && !verrouillage.HasExited)
                        {
                            System.Threading.Thread.Sleep(300);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the unlocked-folder list from the other program's own registry key, with a local
        /// helper and key name so the fields are left unchanged.
        /// </summary>
        private string GetListeDossierWSESEncoreOuverts()
        {
            CRegistre reg = new CRegistre();
            string base_reg = "WinSesame10";
            return reg.LectureUtilisateur(base_reg, "memo_unlocked");
        }

        /// <summary>
        /// Fires once, a second after the closing message is shown; DoEvents lets the minimise be
        /// processed before the exit.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Stop();
            WindowState = FormWindowState.Minimized;
            Application.DoEvents();
            Application.Exit();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This only hides the tray icon. Exiting is done through the Click handler added in
            // Moteur_Load.
            this.st.Visible = false;
        }
    }
    
}
