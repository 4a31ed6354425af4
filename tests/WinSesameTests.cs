/*
 * Drives WinSesame's lock screens and helper classes as a user would. Each form test sets registry
 * values under WinSesame10, starts an Outils.Automate timer that fills fields and clicks buttons
 * on whichever form is open, runs a form with ShowDialog, and disposes the timer once the dialog
 * returns. Left running, the timer would keep acting on forms shown by later tests. The tests then
 * check folders, registry values and file bytes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WinSesame;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Les ecrans de verrouillage, menes comme le ferait la personne devant l'ecran.
    /// </summary>
    public class WinSesameTests
    {
        /// <summary>
        /// Folder where WinSesame keeps its working files; the last two tests fill it and check
        /// that it gets emptied.
        /// </summary>
        static readonly string travail = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WinSesame");

        static void Reg(string nom, string valeur) { Outils.Reg("WinSesame10", nom, valeur); }

        [Fact]
        public void Le_verrouillage_automatique_verrouille_les_dossiers_de_la_liste()
        {
            string dossier = Path.Combine(Outils.Dossier(), "ouvert");
            Outils.Fichier(dossier, "a.txt", 100);
            Outils.Fichier(dossier, "sous/b.bin", 2000);
            string[] avant = Outils.Contenu(dossier);
            Reg("language", "FR");
            // The list is separated by "*". Its first entry names a folder that does not exist, so
            // the assert on demande shows that only the existing folder is asked for.
            Reg("memo_unlocked", dossier + "_absent*" + dossier + "*");
            Outils.Reg("WinSesame", "dossiers_ouverts", "ancienne liste");

            string demande = "";
            Timer t = Outils.Automate(f =>
            {
                // Guarding on demande makes the handler act once; the form may still be open on
                // the next 100 ms tick after the posted click.
                if (!(f is Form1) || demande != "") return;
                demande = f.Controls["label1"].Text;
                f.Controls["textBox1"].Text = "secret";
                Outils.Cliquer(f, "button1");
            });
            new Form5(0).ShowDialog();
            t.Dispose();

            Assert.Equal(dossier, demande);
            Assert.False(Directory.Exists(dossier));
            Assert.Equal("", Outils.Reg("WinSesame10", "memo_unlocked"));
            Assert.Equal("", Outils.Reg("WinSesame", "dossiers_ouverts"));
            Assert.Equal("OK", new WNS1020.DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "secret", "0", "", true, false, "FR"));
            Assert.Equal(avant, Outils.Contenu(dossier));
        }

        [Fact]
        public void Sans_langue_le_choix_est_demande_et_garde()
        {
            Reg("language", "");
            Reg("memo_unlocked", "");
            Timer t = Outils.Automate(f =>
            {
                if (!(f is Form6)) return;
                ((ListBox)f.Controls["listBox1"]).SelectedItem = "EN";
                Outils.Cliquer(f, "button1");
            });
            new Form5(0).ShowDialog();
            t.Dispose();

            Assert.Equal("EN", Outils.Reg("WinSesame10", "language"));
        }

        [Fact]
        public void En_demonstration_un_dossier_trop_grand_n_est_pas_verrouille()
        {
            string dossier = Path.Combine(Outils.Dossier(), "six");
            for (int i = 0; i < 6; i++) Outils.Fichier(dossier, i + ".txt", 10);
            Reg("language", "FR");

            bool message = false;
            Timer t = Outils.Automate(f =>
            {
                if (Outils.EstBoiteDeMessage(f)) { message = true; f.Close(); }
                // Clicks only while button1 is enabled, and the message box is closed so the
                // dialog can finish.
                if (f is Form1 && f.Controls["button1"].Enabled) Outils.Cliquer(f, "button1");
            });
            Form1 frm1 = new Form1(0);
            frm1.nm_dossier_a_verrouiller = dossier;
            frm1.ShowDialog();
            t.Dispose();

            Assert.True(message);
            Assert.Equal(6, Directory.GetFiles(dossier).Length);
            Assert.False(File.Exists(dossier + ".wses"));
        }

        [Fact]
        public void ClassDemo_applique_les_limites_de_demonstration()
        {
            string dossier = Outils.Dossier();
            // Ten files of 99999 bytes (999990 in all) pass the size check but fail the file-count
            // check. A single 99999-byte file passes the per-file check, while one of 100000
            // fails.
            for (int i = 0; i < 9; i++) Outils.Fichier(dossier, "sous/" + i + ".bin", 99999);
            Outils.Fichier(dossier, "9.bin", 99999);
            ClassDemo demo = new ClassDemo(0);
            demo.Initialisation(dossier);
            Assert.True(demo.IsTailleDossierOK());
            Assert.False(demo.IsNbFichierDossierOK());
            Assert.True(demo.IsTaillFichierOK(dossier + "/9.bin"));
            Assert.False(demo.IsTaillFichierOK(Outils.Fichier(dossier, "limite.bin", 100000)));

            // limite.bin raises the total to 1099990 bytes, which now fails the folder-size check.
            ClassDemo plein = new ClassDemo(0);
            plein.Initialisation(dossier);
            Assert.False(plein.IsTailleDossierOK());

            string cinq = Outils.Dossier();
            for (int i = 0; i < 5; i++) Outils.Fichier(cinq, i + ".bin", 1);
            ClassDemo petit = new ClassDemo(0);
            petit.Initialisation(cinq);
            Assert.True(petit.IsNbFichierDossierOK());
        }

        [Fact]
        public void FormFin_efface_les_fichiers_de_travail()
        {
            Directory.CreateDirectory(travail);
            File.WriteAllText(Path.Combine(travail, "tmp1.tmp"), "un");
            File.WriteAllText(Path.Combine(travail, "tmp2.tmp"), "deux");
            Reg("language", "FR");

            new FormFin(0).ShowDialog();

            Assert.False(File.Exists(Path.Combine(travail, "tmp1.tmp")));
            Assert.False(File.Exists(Path.Combine(travail, "tmp2.tmp")));
        }

        /// <summary>
        /// Version 0 only deletes the file, so the old bytes remain readable. Version 2 overwrites
        /// it with a 255,0 pattern first.
        /// </summary>
        [Theory]
        [InlineData(0, new byte[] { 1, 2, 3, 4 })]
        [InlineData(2, new byte[] { 255, 0, 255, 0 })]
        public void Le_nettoyage_masque_les_fichiers_a_partir_de_la_version_2(int version, byte[] attendu)
        {
            // Un second lien vers le meme fichier montre ce qui y etait ecrit avant l'effacement.
            Directory.CreateDirectory(travail);
            string tmp1 = Path.Combine(travail, "tmp1.tmp");
            string temoin = Path.Combine(Outils.Dossier(), "temoin");
            File.WriteAllBytes(tmp1, new byte[] { 1, 2, 3, 4 });
            Assert.Equal(0, Outils.Commande("ln", "\"" + tmp1 + "\" \"" + temoin + "\""));

            new NettoyageRessources(version).NettoyageComplet();

            Assert.False(File.Exists(tmp1));
            Assert.Equal(attendu, File.ReadAllBytes(temoin));
        }
    }
}
