/*
 * Round-trip xUnit checks of the support libraries: per-user registry values, AES file encryption,
 * file compression and the three text tables. Each file test works in a fresh folder from
 * Outils.Dossier, runs the data there and back, and compares bytes or text with the start.
 * Tampered or wrong inputs are checked for the outcome each library gives, whether a false return,
 * an exception, null or "".
 */
using System;
using System.IO;
using QuaneBex;
using Xunit;

namespace Tests
{
    public class BibliothequesTests
    {
        [Fact]
        public void CRegistre_ecrit_lit_et_supprime_une_valeur()
        {
            CRegistre reg = new CRegistre();
            reg.EcritureUtilisateur("Essais", "valeur", "texte");
            Assert.Equal("texte", reg.LectureUtilisateur("Essais", "valeur"));

            reg.SuppressionUtilisateur("Essais", "valeur");
            // Une valeur absente se lit comme un texte vide ; la supprimer encore leve une erreur.
            Assert.Equal("", reg.LectureUtilisateur("Essais", "valeur"));
            Assert.Throws<ArgumentException>(() => reg.SuppressionUtilisateur("Essais", "valeur"));
        }

        [Fact]
        public void AES_chiffre_puis_dechiffre_un_fichier_et_refuse_une_autre_clef()
        {
            string d = Outils.Dossier();
            string clair = Outils.Fichier(d, "clair.bin", 5000);
            TorteMex.AES aes = new TorteMex.AES();
            // The same fourth argument "0" is passed to both encrypt and decrypt. The test only
            // requires the 5000-byte output to differ from its input.
            aes.EncryptFileAES(clair, d + "/code.aes", "ma clef", "0");
            Assert.NotEqual(File.ReadAllBytes(clair), File.ReadAllBytes(d + "/code.aes"));

            Assert.True(aes.DecryptFileAES(d + "/code.aes", d + "/retour.bin", "ma clef", "0"));
            Assert.Equal(File.ReadAllBytes(clair), File.ReadAllBytes(d + "/retour.bin"));

            // A wrong key makes DecryptFileAES return false rather than throw, so callers must
            // check the bool.
            Assert.False(aes.DecryptFileAES(d + "/code.aes", d + "/faux.bin", "autre clef", "0"));

            // Une clef au-dela du latin-1 sert aussi.
            aes.EncryptFileAES(clair, d + "/euro.aes", "clé €", "0");
            Assert.True(aes.DecryptFileAES(d + "/euro.aes", d + "/euro.bin", "clé €", "0"));
            Assert.Equal(File.ReadAllBytes(clair), File.ReadAllBytes(d + "/euro.bin"));
        }

        [Fact]
        public void Zip_compresse_puis_decompresse_un_fichier()
        {
            string d = Outils.Dossier();
            File.WriteAllText(d + "/clair.txt", new string('a', 20000) + "fin");
            DorsaNor.Zip zip = new DorsaNor.Zip();
            zip.Compress(d + "/clair.txt", d + "/clair.gz");
            // 20000 repeated 'a' plus "fin" must shrink below 1000 bytes, which shows the data was
            // compressed and not merely copied.
            Assert.True(new FileInfo(d + "/clair.gz").Length < 1000);

            zip.DeCompress(d + "/clair.gz", d + "/retour.txt");
            Assert.Equal(File.ReadAllText(d + "/clair.txt"), File.ReadAllText(d + "/retour.txt"));
        }

        [Fact]
        public void Zip_refuse_une_taille_stockee_negative()
        {
            string d = Outils.Dossier();
            File.WriteAllText(d + "/clair.txt", "texte");
            DorsaNor.Zip zip = new DorsaNor.Zip();
            zip.Compress(d + "/clair.txt", d + "/clair.gz");
            byte[] octets = File.ReadAllBytes(d + "/clair.gz");
            // Setting the last byte to 0xFF makes the stored size read as negative, as the test
            // name says. DeCompress must refuse such a file with InvalidDataException.
            octets[octets.Length - 1] = 0xFF;
            File.WriteAllBytes(d + "/clair.gz", octets);

            Assert.Throws<InvalidDataException>(() => zip.DeCompress(d + "/clair.gz", d + "/retour.txt"));
        }

        [Fact]
        public void SAURessources_donne_un_texte_par_langue_et_par_numero()
        {
            // SAU takes full language names: "Français" gives French, while "" and "English" give
            // English. An unknown name leaves every in-range entry null, and 151 or -1 give "".
            Assert.Equal("Progression :", new SAURessources.SAURessources("Français").GetRessource(12));
            Assert.Equal("Progress:", new SAURessources.SAURessources("").GetRessource(12));
            Assert.Equal("Manually", new SAURessources.SAURessources("English").GetRessource(35));
            Assert.Null(new SAURessources.SAURessources("Klingon").GetRessource(12));
            Assert.Equal("", new SAURessources.SAURessources("English").GetRessource(151));
            Assert.Equal("", new SAURessources.SAURessources("English").GetRessource(-1));
        }

        [Fact]
        public void WSYRessources_donne_un_texte_par_langue_et_par_numero()
        {
            // WSY compares codes exactly, so "fr" is not "FR" and yields null. 140 is past the end
            // and yields "".
            Assert.Equal("De :", new WSYRessources.WSYRessources("FR").GetRessource(3));
            Assert.Equal("From:", new WSYRessources.WSYRessources("EN").GetRessource(3));
            Assert.Null(new WSYRessources.WSYRessources("fr").GetRessource(3));
            Assert.Equal("", new WSYRessources.WSYRessources("FR").GetRessource(140));
            Assert.Equal("", new WSYRessources.WSYRessources("FR").GetRessource(-1));
        }

        [Fact]
        public void WNSRessources_donne_un_texte_par_langue_et_par_numero()
        {
            Assert.Equal("Fin du verrouillage", new WNSResources.WNSRessources("FR").GetRessource(18));
            Assert.Equal("Locking finished", new WNSResources.WNSRessources("EN").GetRessource(18));
            // For an unknown language ("" here) WNS leaves its slots unfilled, so an in-range
            // number returns null. The range check comes before the array read, so 140 returns ""
            // even for a known language.
            Assert.Null(new WNSResources.WNSRessources("").GetRessource(18));
            Assert.Equal("", new WNSResources.WNSRessources("EN").GetRessource(140));
        }
    }
}
