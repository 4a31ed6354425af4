/*
 * Holds machine identification fields and the entry points for identifier, key and licence checks,
 * but every method body returns a fixed value and reads none of the fields. String methods give
 * "DEMO", Lecture gives "", the boolean checks give false and Ecriture does nothing.
 */
using System.Security.Cryptography;

namespace WinSynchro
{
    class PCIdentification
    {
        public string processor_name;
        public string processor_manufacturer;
        public string processor_id;
        public string os_id;
        public string video_controler;
        public string bios;
        public string str_parametres;
        public string prod_ID;
        public string initiale;
        /// <summary>
        /// The default of 99 only holds until the constructor runs, since it always replaces it
        /// with its argument.
        /// </summary>
        public int version = 99;

        /// <summary>
        /// Resets the hardware strings to empty and sets a fixed product string and prefix;
        /// str_parametres is left null.
        /// </summary>
        public PCIdentification(int type_version)
        {
            this.processor_name = "";
            this.processor_manufacturer = "";
            this.processor_id = "";
            this.os_id = "";
            this.video_controler = "";
            this.bios = "";
            this.version = type_version;
            this.prod_ID = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
            this.initiale = "WSY";
        }

        public void Ecriture(string valeur, string donnee)
        {
        }

        private string Lecture(string valeur)
        {
            return "";
        }

        public string GetIdentifiant()
        {
            return "DEMO";
        }

        private string Compression(string parametre)
        {
            return "DEMO";
        }

        public string GetClef()
        {

            return "DEMO";
        }

        private string GetParam(string classe, string param)
        {
            return "DEMO";
        }

        private string GetChecksum(string cle)
        {
            return "DEMO";

        }

        private string Codage(string str)
        {
            return "DEMO";
        }

        private string Decodage(string str)
        {
            return "DEMO";
        }

        /// <summary>
        /// Returns the same constant whatever the fields hold.
        /// </summary>
        public double IsLicenceOK()
        {
            return 12547;//-- VERSION DEMO
        }

        private bool VerificationChecksum(string clef)
        {
            return false;
        }

        private bool VerificationValidite(string cle)
        {
            return false;
        }

        private string GetClefPartielle()
        {
            return "DEMO";
        }

        /// <summary>
        /// Gives zero days for any key, null included.
        /// </summary>
        private int GetIntNbJoursValidite(string clef)
        {
            return 0;
        }          

    }
}
