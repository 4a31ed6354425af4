/*
 * End-to-end tests of the two locked-folder formats, WNS1020 and WNS00000. A small tree is built,
 * locked into a sibling .wses file, unlocked again, and compared with the Outils.Contenu snapshot
 * taken beforehand. Other cases check the status string returned for a wrong password or key file,
 * a bad authorisation code, a missing folder, a .wses inside the tree, a name outside Latin-1 and
 * a .wses path that cannot be written. Each refusal must leave the tree as it was, and the
 * WNS00000 work files must be gone afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WNS00000;
using WNS1020;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Les deux formats de dossier verrouille. Les codeurs appellent Application.DoEvents : ces tests
    /// demandent l'affichage de la commande de test.
    /// </summary>
    public class CodecsTests
    {
        /// <summary>
        /// The coders accept this authorisation value; another one, such as 1, yields
        /// "NOT_ALLOWED".
        /// </summary>
        const int code_autorisation = 1139030826;
        /// <summary>
        /// The folder where the WNS00000 coder and decoder leave tmp1.tmp and tmp2.tmp; the theory
        /// checks that both files are removed after each run.
        /// </summary>
        static readonly string travail = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "WinSesame");

        /// <summary>
        /// Builds files at depths zero, one and two (a text file, then 3000 and 10 bytes), so
        /// locking has to walk subfolders. Returns the root "dossier", whose .wses is written next
        /// to it.
        /// </summary>
        static string Arbre()
        {
            string dossier = Path.Combine(Outils.Dossier(), "dossier");
            File.WriteAllText(Outils.Fichier(dossier, "a.txt", 0), "premier fichier");
            Outils.Fichier(dossier, "sous/b.bin", 3000);
            Outils.Fichier(dossier, "sous/profond/c.bin", 10);
            return dossier;
        }

        [Fact]
        public void WNS1020_verrouille_puis_deverrouille_une_arborescence()
        {
            string dossier = Arbre();
            string[] avant = Outils.Contenu(dossier);

            Assert.Equal("OK", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN"));
            // A successful lock removes the clear folder and leaves only dossier + ".wses".
            Assert.False(Directory.Exists(dossier));
            Assert.True(File.Exists(dossier + ".wses"));

            // A wrong password returns "ERROR_PASSWORD" and keeps the .wses intact, which is why
            // the next call with the right password still succeeds on the same file.
            Assert.Equal("ERROR_PASSWORD", new DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "autre", "0", "", true, false, "EN"));
            Assert.Equal("OK", new DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "secret", "0", "", true, false, "EN"));
            // The snapshots are compared element by element, so everything Contenu reports about
            // the restored tree must match.
            Assert.Equal(avant, Outils.Contenu(dossier));
            Assert.False(File.Exists(dossier + ".wses"));

            // Un mot de passe au-dela du latin-1 sert aussi.
            Assert.Equal("OK", new CodeurWNS1020().VerrouillageDossier(dossier, "clé €", "0", "", true, 0, 0, code_autorisation, "EN"));
            Assert.Equal("OK", new DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "clé €", "0", "", true, false, "EN"));
            Assert.Equal(avant, Outils.Contenu(dossier));
        }

        [Fact]
        public void WNS1020_avec_fichier_cle_demande_le_meme_fichier()
        {
            string dossier = Arbre();
            string[] avant = Outils.Contenu(dossier);
            string cle = Outils.Fichier(Outils.Dossier(), "cle.bin", 500);

            // A missing key file is reported as "DIRECTORY_NO_EXIST", the same code as a missing
            // folder, and the tree is left untouched.
            Assert.Equal("DIRECTORY_NO_EXIST", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", cle + "_absent", true, 0, 0, code_autorisation, "FR"));
            Assert.Equal(avant, Outils.Contenu(dossier));
            Assert.Equal("OK", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", cle, true, 0, 0, code_autorisation, "FR"));

            // A folder locked with a key file needs that file as well as the password; the
            // password alone gives "ERROR_PASSWORD".
            Assert.Equal("ERROR_PASSWORD", new DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "secret", "0", "", true, false, "FR"));
            Assert.Equal("OK", new DecodeurWNS1020().DeverrouillageDossier(dossier + ".wses", "secret", "0", cle, true, false, "FR"));
            Assert.Equal(avant, Outils.Contenu(dossier));
        }

        [Fact]
        public void WNS1020_refuse_sans_autorisation_sans_dossier_ou_avec_un_wses_dedans()
        {
            string dossier = Arbre();
            Assert.Equal("NOT_ALLOWED", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, 1, "EN"));
            Assert.Equal("DIRECTORY_NO_EXIST", new CodeurWNS1020().VerrouillageDossier(dossier + "_absent", "secret", "0", "", true, 0, 0, code_autorisation, "EN"));

            // A .wses anywhere below the root, here one level down, makes the coder return
            // "PROTECTED_FOLDER_FOUND" without deleting the folder or writing a .wses.
            File.WriteAllText(Path.Combine(dossier, "sous", "ancien.wses"), "x");
            Assert.Equal("PROTECTED_FOLDER_FOUND", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN"));
            Assert.True(Directory.Exists(dossier));
            Assert.False(File.Exists(dossier + ".wses"));
        }

        [Fact]
        public void Un_nom_hors_du_latin_1_est_refuse_et_le_dossier_reste()
        {
            string dossier = Arbre();
            string[] avant = Outils.Contenu(dossier);
            // The typographic apostrophe lies outside Latin-1, so both coders return
            // "ERROR_NO_ACCESS_FILE". The second half repeats the check with a folder of that
            // name, so folder names are checked as well as file names.
            string fichier = Outils.Fichier(dossier, "sous/l’été.txt", 10);
            Assert.Equal("ERROR_NO_ACCESS_FILE", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN"));
            Assert.Equal("ERROR_NO_ACCESS_FILE", new CodeurWN00000().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN", "AES"));

            File.Delete(fichier);
            Directory.CreateDirectory(Path.Combine(dossier, "l’été"));
            Assert.Equal("ERROR_NO_ACCESS_FILE", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN"));
            Assert.Equal("ERROR_NO_ACCESS_FILE", new CodeurWN00000().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN", "AES"));
            // The extra file was deleted before this check, so equality shows that none of the
            // four refusals changed the tree, and no .wses was written.
            Assert.Equal(avant, Outils.Contenu(dossier));
            Assert.False(File.Exists(dossier + ".wses"));
        }

        [Fact]
        public void Sans_place_pour_le_wses_renoncer_a_l_enregistrer_arrete_le_verrouillage()
        {
            string dossier = Arbre();
            string[] avant = Outils.Contenu(dossier);
            // Un dossier du meme nom empeche d'ecrire le .wses a cote : le codeur demande ou l'enregistrer.
            Directory.CreateDirectory(dossier + ".wses");
            int boites = 0;
            // Outils.Automate calls back on a timer while the coder's modal window is open, and
            // only forms of type DialogForm are counted. The first one is closed, which means
            // giving up the save. A second one would be filled with another path and accepted so
            // that the call can end, and the expected count of 1 shows the coder stopped instead
            // of asking again.
            Timer t = Outils.Automate(f =>
            {
                if (f.GetType().Name != "DialogForm") return;
                boites++;
                if (boites == 1) { f.Close(); return; }
                // Sans la correction, la boite revient : on l'accepte ailleurs pour finir.
                f.Controls.OfType<ComboBox>().First(c => c.Text.EndsWith(".wses")).Text = dossier + "_ailleurs.wses";
                f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            });
            // Closing the save dialog must make both coders return
            // "IMPOSSIBLE_ENREGISTRER_FICHIER_WSES" and keep the clear tree.
            Assert.Equal("IMPOSSIBLE_ENREGISTRER_FICHIER_WSES", new CodeurWNS1020().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN"));
            Assert.Equal(1, boites);
            // The counter is reset so the WNS00000 run is counted on its own; the timer is
            // disposed only after both runs.
            boites = 0;
            Assert.Equal("IMPOSSIBLE_ENREGISTRER_FICHIER_WSES", new CodeurWN00000().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN", "AES"));
            Assert.Equal(1, boites);
            t.Dispose();
            Assert.Equal(avant, Outils.Contenu(dossier));
        }

        /// <summary>
        /// Runs once for each protocol name. The decoder must be given the same name that the coder
        /// used.
        /// </summary>
        [Theory]
        [InlineData("TripleDES")]
        [InlineData("DES")]
        [InlineData("AES")]
        public void WNS00000_verrouille_puis_deverrouille_une_arborescence(string protocole)
        {
            string dossier = Arbre();
            // Les attributs rendus sont ceux du fichier, pas son contenu.
            File.WriteAllText(Path.Combine(dossier, "mot.txt"), "readOnly");
            string[] avant = Outils.Contenu(dossier);

            Assert.Equal("OK", new CodeurWN00000().VerrouillageDossier(dossier, "secret", "0", "", true, 0, 0, code_autorisation, "EN", protocole));
            Assert.False(Directory.Exists(dossier));
            // Le contenu en clair ne reste pas dans le fichier de travail.
            Assert.False(File.Exists(Path.Combine(travail, "tmp1.tmp")));

            Assert.Equal("ERROR_PASSWORD", new DecodeurWNS00000().DeverrouillageDossier(dossier + ".wses", "autre", "0", "", true, false, "EN", protocole));
            Assert.Equal("OK", new DecodeurWNS00000().DeverrouillageDossier(dossier + ".wses", "secret", "0", "", true, false, "EN", protocole));
            Assert.Equal(avant, Outils.Contenu(dossier));
            // tmp2.tmp, the decoder's work file, must be gone after unlocking, just as tmp1.tmp
            // after locking.
            Assert.False(File.Exists(Path.Combine(travail, "tmp2.tmp")));
            // The ReadOnly bit of the restored file must be clear although its text is "readOnly",
            // so the decoder does not take attributes from the file's content.
            Assert.Equal((FileAttributes)0, File.GetAttributes(Path.Combine(dossier, "mot.txt")) & FileAttributes.ReadOnly);
            Assert.False(File.Exists(dossier + ".wses"));
        }
    }
}
