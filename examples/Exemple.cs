/*
 * Command-line driver for the libraries. args[0] picks a library, args[1] picks an operation,
 * codec or table, and the remaining positional arguments are passed straight through. Any result
 * is printed. The process returns 0, or 1 when no command is given or the command is unknown. Each
 * operation expects its own positional arguments, and only args[1] and args[4] fall back to ""
 * when absent.
 */
using System;

namespace Exemple
{
    /// <summary>
    /// Exemple des bibliotheques : une commande, un appel, sa reponse imprimee.
    /// </summary>
    class Exemple
    {
        // code d'autorisation attendu par les codeurs WNS
        const int code_autorisation = 1139030826;

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("commandes : registre, aes, zip, enligne, ressource, verrouiller, deverrouiller");
                return 1;
            }
            // These defaults let a short argument list reach the switch. For the lock and unlock
            // commands, cle is the optional key file path, passed as "" when omitted, as the codec
            // tests do.
            string a1 = args.Length > 1 ? args[1] : "";
            string cle = args.Length > 4 ? args[4] : "";
            switch (args[0])
            {
                case "registre":
                    QuaneBex.CRegistre reg = new QuaneBex.CRegistre();
                    // An a1 that matches none of the words in a case does nothing and still
                    // returns 0.
                    if (a1 == "ecrire") reg.EcritureUtilisateur(args[2], args[3], args[4]);
                    if (a1 == "supprimer") reg.SuppressionUtilisateur(args[2], args[3]);
                    if (a1 == "lire") Console.WriteLine(reg.LectureUtilisateur(args[2], args[3]));
                    break;
                case "aes":
                    TorteMex.AES aes = new TorteMex.AES();
                    if (a1 == "chiffrer") aes.EncryptFileAES(args[2], args[3], args[4], args[5]);
                    if (a1 == "dechiffrer") Console.WriteLine(aes.DecryptFileAES(args[2], args[3], args[4], args[5]));
                    break;
                case "zip":
                    DorsaNor.Zip zip = new DorsaNor.Zip();
                    if (a1 == "compresser") zip.Compress(args[2], args[3]);
                    if (a1 == "decompresser") zip.DeCompress(args[2], args[3]);
                    break;
                case "enligne":
                    string[] p = new string[8];
                    // Fills the eight parameter slots from args[2] onward and pads with "", so
                    // fewer arguments still give eight strings; arguments past args[9] are
                    // ignored. Example: "enligne Essai n v" gives p = {"n", "v", "", "", "", "",
                    // "", ""}.
                    for (int i = 0; i < 8; i++) p[i] = i + 2 < args.Length ? args[i + 2] : "";
                    Console.WriteLine(new PrideVik.OnLineFunctions().GetOnLineFunction(a1, p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7]));
                    break;
                case "ressource":
                    // args[3] must parse as an int or Convert.ToInt32 throws. args[2] is the
                    // language string the chosen table expects, such as "FR" or "EN" for WSY and
                    // WNS, or a full name such as "English" for SAU.
                    int num = Convert.ToInt32(args[3]);
                    if (a1 == "SAU") Console.WriteLine(new SAURessources.SAURessources(args[2]).GetRessource(num));
                    if (a1 == "WSY") Console.WriteLine(new WSYRessources.WSYRessources(args[2]).GetRessource(num));
                    if (a1 == "WNS") Console.WriteLine(new WNSResources.WNSRessources(args[2]).GetRessource(num));
                    break;
                case "verrouiller":
                    // "WNS1020" selects its own coder. Any other a1 goes to the WNS00000 coder as
                    // its protocol name, such as "AES", "DES" or "TripleDES" in the tests. The
                    // other arguments are the same fixed values the codec tests pass.
                    if (a1 == "WNS1020")
                        Console.WriteLine(new WNS1020.CodeurWNS1020().VerrouillageDossier(args[2], args[3], "0", cle, true, 0, 0, code_autorisation, "EN"));
                    else
                        Console.WriteLine(new WNS00000.CodeurWN00000().VerrouillageDossier(args[2], args[3], "0", cle, true, 0, 0, code_autorisation, "EN", a1));
                    break;
                case "deverrouiller":
                    // The same split applies to unlocking: args[2] is the .wses file and args[3]
                    // the password. The returned status, such as "OK" or "ERROR_PASSWORD", is
                    // printed.
                    if (a1 == "WNS1020")
                        Console.WriteLine(new WNS1020.DecodeurWNS1020().DeverrouillageDossier(args[2], args[3], "0", cle, true, false, "EN"));
                    else
                        Console.WriteLine(new WNS00000.DecodeurWNS00000().DeverrouillageDossier(args[2], args[3], "0", cle, true, false, "EN", a1));
                    break;
                // An unknown command returns 1, as a missing one does.
                default:
                    Console.WriteLine("commande inconnue : " + args[0]);
                    return 1;
            }
            return 0;
        }
    }
}
