/*
 * Tests the backup engine in two ways. One launches the built executable and drives it through
 * WinSauvegarde registry values: commande in, and last_save, counters and written defaults out.
 * The other calls private methods on a Moteur instance through Outils.Appel and Outils.Champ. The
 * constructor rewrites every setting the engine reads and starts a trayer panel so that a
 * notification area exists. Dispose kills the engines started from this copy's executable, then
 * the panel. Because the registry is shared, each test starts from the values the constructor
 * writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Moteur_de_Sauvegarde;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le moteur de sauvegarde : le programme lance tel quel pour ses travaux, et ses regles
    /// appelees sur une instance de Moteur.
    /// </summary>
    public class MoteurTests : IDisposable
    {
        /// <summary>
        /// A project-relative path, resolved by Outils.Programme and Outils.Lancer.
        /// </summary>
        const string exe = "Moteur_de_Sauvegarde/bin/Debug/net48/MoteurdeSauvegarde.exe";
        /// <summary>
        /// Day-flag registry names indexed by DayOfWeek, where 0 is Sunday, so jours[j] is today's
        /// key.
        /// </summary>
        static readonly string[] jours = { "dim", "lun", "mar", "mer", "jeu", "ven", "sam" };
        /// <summary>
        /// Each test instance gets fresh folders: source is the protected folder and sauvegarde the
        /// destination.
        /// </summary>
        readonly string source = Outils.Dossier();
        readonly string sauvegarde = Outils.Dossier();
        // Une zone de notification sur l'affichage des tests, comme sur le bureau d'un utilisateur.
        readonly Process zone = Process.Start(new ProcessStartInfo("trayer") { UseShellExecute = false });

        static void Reg(string nom, string valeur) { Outils.Reg("WinSauvegarde", nom, valeur); }
        static string Reg(string nom) { return Outils.Reg("WinSauvegarde", nom); }

        /// <summary>
        /// Protected folders form a list ended by "|", and the destination ends with "/". The
        /// engine identifier carries the same middle field 0 as Moteur(0, "0"); the SAU-1 test
        /// shows that another value is erased. The constructor waits until xdotool finds the trayer
        /// window, so the engine's tray icon has a host.
        /// </summary>
        public MoteurTests()
        {
            Reg("eng_ID", "SAU-0-ESSAI");
            Reg("dossiers_proteges", source + "|");
            Reg("dossier_sauvegarde", sauvegarde + "/");
            foreach (string nom in new[] { "commande", "last_save", "language", "horaires", "periodicite", "extensions_list" }) Reg(nom, "");
            Reg("verrouillage_winsesame", "non");
            Reg("type_sauvegarde", "3");
            Reg("tempo_boucle", "10");
            Reg("cryptage", "non");
            Reg("compression", "non");
            Reg("wite_list_files", "0");
            Reg("black_list_files", "0");
            Assert.True(Outils.Attendre(() => Outils.Commande("xdotool", "search --classname trayer") == 0, 10));
        }

        // Les moteurs de cette copie du projet seulement.
        static readonly string moteurs = "-f \"" + Outils.Programme(exe) + "\"";

        public void Dispose()
        {
            // pkill -f with the full executable path matches only engines started from this
            // project copy.
            Outils.Commande("pkill", moteurs);
            zone.Kill();
            zone.WaitForExit();
        }

        /// <summary>
        /// Backups mirror the absolute source path under the destination, for example source
        /// "/tmp/x" and "a.txt" give sauvegarde/tmp/x/a.txt. TrimStart('/') is needed because
        /// Path.Combine drops everything before a rooted part.
        /// </summary>
        string Copie(string nom)
        {
            return Path.Combine(sauvegarde, source.TrimStart('/'), nom);
        }

        /// <summary>
        /// Un moteur pret a travailler, comme apres son Load, sans fenetre ni minuterie.
        /// </summary>
        static Moteur Instance()
        {
            Moteur m = new Moteur(0, "0");
            // Setting idpc and then calling Initialisation does what the form's Load would do,
            // without showing a window or starting a timer.
            Outils.Champ(m, "idpc", new PCIdentification(0));
            Outils.Appel(m, "Initialisation");
            return m;
        }

        static int Minute(Moteur m)
        {
            // The current time in the engine's minute count; tests set last_sauvegarde relative to
            // it.
            return (int)Outils.Appel(m, "GetTimeSpanMinute");
        }

        #region le programme

        [Fact]
        public void Le_moteur_ecrit_ses_reglages_sauvegarde_sur_commande_et_quitte()
        {
            Outils.Fichier(source, "a.txt", 10);
            string doc = Outils.Fichier(source, "sous/b.doc", 100);
            File.SetLastWriteTime(doc, new DateTime(2005, 6, 7, 8, 9, 10));
            Outils.Fichier(source, "gros.bin", 100001);
            // Blanking these settings lets the test read back the defaults the engine writes at
            // start: "oui|0|0|non|non|3".
            foreach (string nom in new[] { "verrouillage_winsesame", "wite_list_files", "black_list_files", "cryptage", "compression", "type_sauvegarde", "tempo_boucle" }) Reg(nom, "");

            Process moteur = Outils.Lancer(exe);
            // tempo_boucle returning to "10" is the sign that start-up has written its defaults.
            Assert.True(Outils.Attendre(() => Reg("tempo_boucle") == "10", 30));
            Assert.Equal("oui|0|0|non|non|3", string.Join("|", Reg("verrouillage_winsesame"), Reg("wite_list_files"), Reg("black_list_files"), Reg("cryptage"), Reg("compression"), Reg("type_sauvegarde")));

            Reg("commande", "MAINTENANT");
            Assert.True(Outils.Attendre(() => Reg("last_save") != "", 30));
            // last_save holds two two-digit fields, a four-digit field and HH:mm.
            Assert.Matches(new Regex(@"^\d\d \d\d \d{4} \d\d:\d\d$"), Reg("last_save"));
            Assert.True(File.Exists(Copie("a.txt")));
            // The copy keeps the source file's modification time.
            Assert.Equal(new DateTime(2005, 6, 7, 8, 9, 10), File.GetLastWriteTime(Copie("sous/b.doc")));
            // Edition de demonstration : pas de copie au-dela de 100000 octets.
            Assert.False(File.Exists(Copie("gros.bin")));
            // nb_fichiers counts all three files, including the oversized one that was not copied,
            // and nb_encours falls back to 0.
            Assert.Equal("3|0|Finished.", Reg("nb_fichiers") + "|" + Reg("nb_encours") + "|" + Reg("operation_en_cours"));

            Reg("commande", "QUITTER");
            Assert.True(moteur.WaitForExit(15000));
        }

        [Fact]
        public void La_sauvegarde_au_demarrage_se_fait_seule()
        {
            Outils.Fichier(source, "a.txt", 10);
            // With type_sauvegarde "2" the engine backs up at start with no command.
            Reg("type_sauvegarde", "2");

            Process moteur = Outils.Lancer(exe);
            Assert.True(Outils.Attendre(() => Reg("last_save") != "", 30));
            Assert.True(File.Exists(Copie("a.txt")));

            Reg("commande", "QUITTER");
            Assert.True(moteur.WaitForExit(15000));
        }

        [Fact]
        public void RESET_relance_le_moteur()
        {
            Reg("tempo_boucle", "");
            Process moteur = Outils.Lancer(exe);
            Assert.True(Outils.Attendre(() => Reg("tempo_boucle") == "10", 30));

            // RESET ends this process, and the test then expects an engine to answer MAINTENANT,
            // so a new engine must have been started. pgrep on the executable path returns nonzero
            // once no engine from this copy remains.
            Reg("commande", "RESET");
            Assert.True(moteur.WaitForExit(15000));

            // Le nouveau moteur repond aux commandes.
            Reg("commande", "MAINTENANT");
            Assert.True(Outils.Attendre(() => Reg("last_save") != "", 30));
            Reg("commande", "QUITTER");
            Assert.True(Outils.Attendre(() => Outils.Commande("pgrep", moteurs) != 0, 15));
        }

        [Fact]
        public void Avant_la_sauvegarde_le_moteur_fait_verrouiller_les_dossiers_ouverts()
        {
            // Sous Mono, le dossier des programmes est vide : le moteur cherche /WinSesame/winsesame.exe.
            Directory.CreateDirectory("/WinSesame");
            foreach (string f in Directory.GetFiles(Outils.Programme("WinSesame/bin/Debug/net48")))
                File.Copy(f, Path.Combine("/WinSesame", Path.GetFileName(f)), true);
            Outils.Fichier(source, "a.txt", 10);
            Reg("verrouillage_winsesame", "oui");
            // memo_unlocked lists an absent folder ending with "*", and dossiers_ouverts holds an
            // old list. WinSesame runs before the backup and empties both.
            Outils.Reg("WinSesame10", "language", "FR");
            Outils.Reg("WinSesame10", "memo_unlocked", source + "_absent*");
            Outils.Reg("WinSesame", "dossiers_ouverts", "ancienne liste");

            Process moteur = Outils.Lancer(exe, "/WinSesame");
            Reg("commande", "MAINTENANT");
            Assert.True(Outils.Attendre(() => Reg("last_save") != "", 60));
            Assert.Equal("", Outils.Reg("WinSesame10", "memo_unlocked"));
            Assert.Equal("", Outils.Reg("WinSesame", "dossiers_ouverts"));
            Assert.True(File.Exists(Copie("a.txt")));

            // WinSesame arrete avant d'avoir vide la liste (ici pendant le choix de la langue)
            // n'empeche pas la sauvegarde.
            Outils.Reg("WinSesame10", "language", "");
            // With an empty language, WinSesame stops at the language dialog. Killing it there
            // must still let the backup finish, and memo_unlocked stays unemptied, so the test
            // clears it afterwards.
            Outils.Reg("WinSesame10", "memo_unlocked", source + "_absent*");
            Reg("last_save", "");
            Reg("commande", "MAINTENANT");
            Assert.True(Outils.Attendre(() => Outils.Commande("pkill", "-f WinSesame.winsesame.exe") == 0, 30));
            Assert.True(Outils.Attendre(() => Reg("last_save") != "", 30));
            Assert.NotEqual("", Outils.Reg("WinSesame10", "memo_unlocked"));
            Outils.Reg("WinSesame10", "memo_unlocked", "");

            Reg("commande", "QUITTER");
            Assert.True(moteur.WaitForExit(15000));
        }

        [Fact]
        public void Sans_identifiant_le_moteur_s_arrete()
        {
            // With an empty identifier the engine exits on its own within 30 seconds.
            Reg("eng_ID", "");
            Assert.True(Outils.Lancer(exe).WaitForExit(30000));
        }

        [Fact]
        public void Un_identifiant_d_une_autre_version_est_efface_et_le_moteur_s_arrete()
        {
            // An identifier with another middle field makes the engine clear eng_ID and userkey,
            // then wait on message 141 until xdotool presses Return.
            Reg("eng_ID", "SAU-1-AUTRE");
            Reg("userkey", "clef");

            Process moteur = Outils.Lancer(exe);
            Assert.True(Outils.Attendre(() => Reg("eng_ID") == "" && Reg("userkey") == "", 30));
            // Le message 141 attend qu'on le ferme.
            Assert.False(moteur.WaitForExit(1000));
            Outils.Commande("xdotool", "key Return");
            Assert.True(moteur.WaitForExit(15000));
        }

        #endregion

        #region les regles

        [Fact]
        public void L_entree_de_sortie_de_la_zone_de_notification_arrete_le_moteur()
        {
            // Le moteur cherche ses icones a cote du programme qui le fait tourner, ici l'hote des tests.
            foreach (string icone in new[] { "Icon1.ico", "Icon2.ico" })
                File.Copy(Outils.Programme("Moteur_de_Sauvegarde/" + icone), Path.Combine(Application.StartupPath, icone), true);
            // Runs the form through Application.Run, as Main does. The callback waits for the st
            // field, records whether the icon is visible, and clicks the first menu entry. That
            // must hide the icon and end Run within 10 seconds.
            Moteur m = new Moteur(0, "0");
            SystemTray st = null;
            bool visible = false;
            Timer t = Outils.Automate(f =>
            {
                if (st != null || Outils.Champ(m, "st") == null) return;
                st = (SystemTray)Outils.Champ(m, "st");
                visible = st.Visible;
                st.ContextMenuStrip.Items[0].PerformClick();
            });
            Stopwatch chrono = Stopwatch.StartNew();
            Application.Run(m);
            t.Dispose();

            Assert.True(visible);
            // The entry's text is SAU resource 144 in the "" language, which the library test
            // shows to be English.
            Assert.Equal(new SAURessources.SAURessources("").GetRessource(144), st.ContextMenuStrip.Items[0].Text);
            Assert.False(st.Visible);
            Assert.True(chrono.Elapsed.TotalSeconds < 10);
        }

        [Fact]
        public void La_sauvegarde_planifiee_suit_les_jours_et_les_horaires()
        {
            Moteur m = Instance();
            DateTime maintenant = DateTime.Now;
            int j = (int)maintenant.DayOfWeek;
            string hh_mm = maintenant.ToString("HH:mm");
            // An entry is "HH:mm", "(*)HH:mm" for any day, or "(d)HH:mm" with d as the DayOfWeek
            // number. On a Tuesday at 14:05, "(2)14:05" matches and "(3)14:05" does not, and (j +
            // 1) % 7 wraps Saturday to Sunday.
            Func<string, bool> besoin = h => (bool)Outils.Appel(m, "NeedSauvegardePlanifiee", h);

            // The last backup is put 10 minutes back so that the five-minute rule below does not
            // block the first checks.
            Outils.Champ(m, "last_sauvegarde", Minute(m) - 10);
            Assert.True(besoin(hh_mm));
            Assert.True(besoin("(*)" + hh_mm));
            Assert.True(besoin("(" + j + ")" + hh_mm));
            Assert.False(besoin("(" + (j + 1) % 7 + ")" + hh_mm));
            // A time 10 minutes ago does not match, and neither does an entry with trailing text.
            Assert.False(besoin(maintenant.AddMinutes(-10).ToString("HH:mm")));
            Assert.False(besoin(hh_mm + "x"));
            // Cinq minutes au plus apres la derniere sauvegarde, le meme horaire ne redeclenche pas.
            Outils.Champ(m, "last_sauvegarde", Minute(m) - 5);
            Assert.False(besoin(hh_mm));

            // La clef du jour doit valoir 1.
            Reg("horaires", "07:00|" + hh_mm + "|");
            // Today's key "0" blocks the schedule even though the horaires list contains the
            // current time; "1" lets the backup run and fill last_save.
            Reg(jours[j], "0");
            Outils.Champ(m, "last_sauvegarde", Minute(m) - 10);
            Outils.Appel(m, "DeclenchementConditionnelSauvegardePlannifiee");
            Assert.Equal("", Reg("last_save"));
            Reg(jours[j], "1");
            Outils.Appel(m, "DeclenchementConditionnelSauvegardePlannifiee");
            Assert.NotEqual("", Reg("last_save"));
        }

        [Fact]
        public void La_sauvegarde_periodique_attend_plus_que_la_periode()
        {
            Moteur m = Instance();
            // With periodicite empty, no backup starts even after 100 minutes.
            Outils.Champ(m, "last_sauvegarde", Minute(m) - 100);
            Outils.Appel(m, "DeclenchementConditionnelSauvegardePerriodique");
            Assert.Equal("", Reg("last_save"));

            // With a period of 2, two elapsed minutes are not enough and three trigger a backup,
            // so the wait must be strictly longer than the period.
            Reg("periodicite", "2");
            Outils.Champ(m, "last_sauvegarde", Minute(m) - 2);
            Outils.Appel(m, "DeclenchementConditionnelSauvegardePerriodique");
            Assert.Equal("", Reg("last_save"));

            Outils.Champ(m, "last_sauvegarde", Minute(m) - 3);
            Outils.Appel(m, "DeclenchementConditionnelSauvegardePerriodique");
            Assert.NotEqual("", Reg("last_save"));
        }

        [Fact]
        public void Les_listes_d_extensions_filtrent_les_copies()
        {
            string txt = Outils.Fichier(source, "a.txt", 10);
            string doc = Outils.Fichier(source, "b.DOC", 10);
            Reg("extensions_list", ".txt|");
            // SauvegardeFichier returns true even when a list filter skips the file, so the
            // target's existence is what shows a copy. A Guid name keeps the targets apart.
            Func<Moteur, string, bool> copie = (m, f) =>
            {
                string cible = Path.Combine(sauvegarde, Guid.NewGuid() + Path.GetExtension(f));
                Assert.True((bool)Outils.Appel(m, "SauvegardeFichier", f, cible));
                return File.Exists(cible);
            };

            // Each engine is built after its settings are written. With the white list only the
            // listed .txt is copied; with the black list the .txt is skipped and the .DOC copied.
            Reg("wite_list_files", "1");
            Moteur blanche = Instance();
            Assert.True(copie(blanche, txt));
            Assert.False(copie(blanche, doc));

            Reg("wite_list_files", "0");
            Reg("black_list_files", "1");
            Moteur noire = Instance();
            Assert.False(copie(noire, txt));
            Assert.True(copie(noire, doc));
        }

        [Fact]
        public void L_edition_de_demonstration_refuse_les_gros_fichiers_la_compression_et_le_cryptage()
        {
            // In the demo edition 100000 bytes are copied and 100001 refused with false. The
            // compressing and encrypting variants return false even for the small file, so only
            // limite.bin reaches the destination.
            Moteur m = Instance();
            string limite = Outils.Fichier(source, "limite.bin", 100000);
            string gros = Outils.Fichier(source, "gros.bin", 100001);

            Assert.True((bool)Outils.Appel(m, "SauvegardeFichier", limite, sauvegarde + "/limite.bin"));
            Assert.False((bool)Outils.Appel(m, "SauvegardeFichier", gros, sauvegarde + "/gros.bin"));
            Assert.False((bool)Outils.Appel(m, "SauvegardeCompressFichier", limite, sauvegarde + "/c.bin"));
            Assert.False((bool)Outils.Appel(m, "SauvegardeCryptFichier", limite, sauvegarde + "/k.bin"));
            Assert.False((bool)Outils.Appel(m, "SauvegardeCompressCryptFichier", limite, sauvegarde + "/ck.bin"));
            Assert.Equal(new[] { sauvegarde + "/limite.bin" }, Directory.GetFiles(sauvegarde));
        }

        [Fact]
        public void Avec_le_cryptage_le_fichier_marqueur_porte_la_clef()
        {
            Outils.Fichier(source, "a.txt", 10);
            Reg("cryptage", "oui");
            Reg("clef_cryptage", "ma clef");
            Moteur m = Instance();
            Outils.Appel(m, "Sauvegarde");

            string marqueur = sauvegarde + "/do_not_delete_or_rename_this_file.aes";
            Assert.True(new TorteMex.AES().DecryptFileAES(marqueur, sauvegarde + "/marqueur.txt", "ma clef", "0"));
            // The decrypted marker must equal the engine's markeur field, so the marker proves
            // which key the backup used.
            Assert.Equal((string)Outils.Champ(m, "markeur"), File.ReadAllText(sauvegarde + "/marqueur.txt"));
            // La copie cryptee elle-meme est refusee en demonstration.
            Assert.False(File.Exists(Copie("a.txt_aes")));
        }

        [Fact]
        public void Un_dossier_protege_absent_est_passe()
        {
            Outils.Fichier(source, "a.txt", 10);
            // The absent folder first in the list is skipped, and the next folder is still backed
            // up with last_save written.
            Reg("dossiers_proteges", source + "_absent|" + source + "|");
            Outils.Appel(Instance(), "Sauvegarde");

            Assert.True(File.Exists(Copie("a.txt")));
            Assert.NotEqual("", Reg("last_save"));
        }

        #endregion

        [Fact]
        public void GestFile_nomme_les_copies_et_decide_des_mises_a_jour()
        {
            GestFile gest = new GestFile("non", "non");
            // A backslash becomes "(#)" and the drive letter becomes an uppercase letter in
            // parentheses: "c:\x" gives "(C)x", and UNC "\\srv\x" gives "(#)(#)srv(#)x". "" stays
            // "".
            Assert.Equal("(C)a(#)b.txt", gest.GetNmSaveFile("C:\\a\\b.txt"));
            Assert.Equal("(#)(#)srv(#)x", gest.GetNmSaveFile("\\\\srv\\x"));
            Assert.Equal("(C)x", gest.GetNmSaveFile("c:\\x"));
            Assert.Equal("", gest.GetNmSaveFile(""));
            Assert.Equal("x", gest.GetNmFileCorrige("x"));
            // The first argument adds "_gz" only when it is exactly "oui" ("OUI" adds nothing),
            // and the second argument adds "_aes" after it.
            Assert.Equal("x_gz_aes", new GestFile("oui", "oui").GetNmFileCorrige("x"));
            Assert.Equal("x_aes", new GestFile("OUI", "oui").GetNmFileCorrige("x"));

            string d = Outils.Dossier();
            string f1 = Outils.Fichier(d, "un.bin", 10);
            string f2 = Outils.Fichier(d, "deux.bin", 20);
            // A missing source gives false and a missing target gives true. Otherwise an update is
            // needed when the source was modified later than the target.
            Assert.False(gest.NeedUpdate(d + "/absent", f2));
            Assert.True(gest.NeedUpdate(f1, d + "/absent"));
            File.SetLastWriteTime(f1, new DateTime(2010, 1, 1));
            File.SetLastWriteTime(f2, new DateTime(2000, 1, 1));
            Assert.True(gest.NeedUpdate(f1, f2));
            Assert.False(gest.NeedUpdate(f2, f1));

            // Copie copies the bytes and the modification time, and returns false for a missing
            // source.
            Assert.True(gest.Copie(f1, d + "/copie.bin"));
            Assert.Equal(File.ReadAllBytes(f1), File.ReadAllBytes(d + "/copie.bin"));
            Assert.Equal(new DateTime(2010, 1, 1), File.GetLastWriteTime(d + "/copie.bin"));
            Assert.False(gest.Copie(d + "/absent", d + "/rien.bin"));
        }
    }
}
