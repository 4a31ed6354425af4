/*
 * Builds a machine identifier from hardware and operating-system values read through WMI, and
 * keeps helpers for storing and reading values under "WinSauvegarde" through CRegistre.
 * GetIdentifiant drives the work: it calls GetParam for each value, stores the raw results in the
 * public fields and in str_parametres, then shrinks each key value to five characters with
 * Compression. It joins these with the prefix and version, uppercases the result, and appends a
 * checksum from GetChecksum. VerificationChecksum recomputes that checksum to test a key, and
 * Decodage inverts the digit-to-letter mapping of Codage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaneBex;
using System.Management;

namespace Moteur_de_Sauvegarde
{
    class PCIdentification
    {
        /// <summary>
        /// Each of these fields holds the raw WMI value until GetIdentifiant overwrites the key
        /// fields with their five-character forms.
        /// </summary>
        public string processor_name;
        public string processor_manufacturer;
        public string processor_id;
        public string os_id;
        public string video_controler;
        public string bios;
        public string os_version;
        public string str_parametres;

        public string prod_ID;
        public string initiale;
        /// <summary>
        /// The constructor replaces this default, so 99 only survives on an instance built without
        /// it.
        /// </summary>
        public int version=99;

        #region Identification
        public PCIdentification(int type_version)
        {
            processor_name = "";
            processor_manufacturer = "";
            processor_id = "";
            os_id = "";
            video_controler = "";
            bios = "";
            version = type_version;
            prod_ID = "reDYzeuyrgoitgfvloqezrurfpauPfgy984Yxktugvrfgapfjgujhfburgrfxs8IE72fxevoktrfxs";
            initiale = "SAU";
        }

        /// <summary>
        /// The write is skipped for an empty value name; data may be empty.
        /// </summary>
        public void Ecriture(string valeur, string donnee)
        {
            CRegistre registre = new CRegistre();

            if (valeur.Length > 0)
                registre.EcritureUtilisateur("WinSauvegarde", valeur, donnee);
        }

        private string Lecture(string valeur)
        {
            CRegistre registre = new CRegistre();
            return registre.LectureUtilisateur("WinSauvegarde", valeur);
        }

        /// <summary>
        /// Overwrites the public fields on every call, so read them for raw values only before the
        /// padding step, or use str_parametres.
        /// </summary>
        public string GetIdentifiant()
        {
            string cle_initiale="";
            string cle_checksum;

            #region GetParamPC

            processor_name = GetParam("win32_processor", "Name");
            processor_manufacturer = GetParam("win32_processor", "Manufacturer");
            processor_id = GetParam("win32_processor", "ProcessorId");
            os_id = GetParam("Win32_OperatingSystem", "SerialNumber");
            video_controler = GetParam("Win32_VideoController", "Name");
            bios = GetParam("Win32_BIOS", "Name") + " SerialNumber=" + GetParam("Win32_BIOS", "SerialNumber");
            os_version = Environment.OSVersion.ToString();
            // Built before padding and compression, so it keeps the full values, including the
            // video controller and OS version, which never enter the key.
            str_parametres = "processor_name_=_"+processor_name
                +"<br>processor_manufacturer_=_"+processor_manufacturer
                +"<br>processor_id_=_"+processor_id
                +"<br>os_ver_=_"+os_version
                +"<br>os_id_=_"+os_id
                +"<br>video_controler_=_"+video_controler
                +"<br>bios_=_"+bios;
            str_parametres = str_parametres.Replace(" ", "_");
            
            // Short values are left-padded with '0' to exactly five characters (empty becomes
            // "00000", "ab" becomes "000ab"). Longer ones are folded by Compression, so every
            // segment is five characters long.
            if (processor_name.Length < 5)
                while (processor_name.Length < 5)
                    processor_name = "0" + processor_name;
            else
                processor_name = Compression(processor_name);

            if (processor_manufacturer.Length < 5)
                while (processor_manufacturer.Length < 5)
                    processor_manufacturer = "0" + processor_manufacturer;
            else
                processor_manufacturer = Compression(processor_manufacturer);

            if (processor_id.Length < 5)
                while (processor_id.Length < 5)
                    processor_id = "0" + processor_id;
            else
                processor_id = Compression(processor_id);

            if (os_id.Length < 5)
                while (os_id.Length < 5)
                    os_id = "0" + os_id;
            else
                os_id = Compression(os_id);

            if (bios.Length < 5)
                while (bios.Length < 5)
                    bios = "0" + bios;
            else
                bios = Compression(bios);

            // Result shape is SAU-version-five segments, with the checksum appended after another
            // dash below.
            cle_initiale = "SAU-"+Convert.ToString(version)+"-"+processor_name + "-" + processor_manufacturer + "-" + processor_id + "-" + os_id + "-" + bios;
            #endregion

            // Uppercasing must happen before the checksum, because the checksum sums character
            // codes and a case change would alter it.
            cle_initiale = cle_initiale.ToUpper();
            cle_checksum = GetChecksum(cle_initiale);
            cle_initiale = cle_initiale + "-" + cle_checksum;

            return  cle_initiale;
        }

        /// <summary>
        /// Folds the string into five slots by XOR, sending character i to slot i mod 5, so
        /// character 5 combines with character 0 again.
        /// </summary>
        private string Compression(string parametre)
        {
            int[] code = new int[5];
            for (int b = 0; b < 5; b++)
                code[b] = 0;

            int num = 0;
            for (int a = 0; a < parametre.Length; a++)
            {
                code[num] = code[num] ^ parametre[a];

                num++;
                if (num >= 5)
                    num = 0;
            }


            // Maps each slot into digits or uppercase letters for ASCII input, and the order of
            // the tests matters. Example: "Intel" gives 73,110,116,101,108, and the lowercase rule
            // turns these into "INTEL". A zero slot, such as two equal characters cancelling,
            // becomes 48, which is '0'.
            for (int a = 0; a < 5; a++)
            {
                if (code[a] > 122)
                    code[a] = code[a] - 122;

                if (code[a] < 48)
                    code[a] = code[a] + 48;

                if (code[a] >= 58 && code[a] <= 64)
                    code[a] = code[a]+7;

                // Values 91 to 96 become 98 to 103, which the next test then lowers by 32 to 'B'
                // to 'G'.
                if (code[a] >= 91 && code[a] <= 96)
                    code[a] = code[a]+7;

                if (code[a] >= 97 && code[a] <= 122)
                    code[a] = code[a]-32;
            }
            string texte = "";
            for (int a = 0; a < 5; a++)
                texte = texte + Convert.ToChar(code[a]);

            return texte;
        }

        public string GetClef()
        {
            return "demo";
        }
#endregion

        #region Recuperation_Paramètres
        /// <summary>
        /// Runs a WQL query. When several instances are returned, the last one wins. With no
        /// instances the result is the empty string.
        /// </summary>
        private string GetParam(string classe, string param)
        {
            string str = "";
            ManagementObjectSearcher searcher;
            searcher = new ManagementObjectSearcher(
                   "select " + param + " from " + classe);

            foreach (ManagementObject share in searcher.Get())
            {
                str = Convert.ToString(share[param]);
            }
            return str;
        }
        #endregion

        #region Verification

        /// <summary>
        /// Sums the character codes and left-pads the total to at least five digits. Example: "AB"
        /// gives 65+66=131, then "00131", then "BBPLP".
        /// </summary>
        private string GetChecksum(string cle)
        {
            string str;
            Int32 checksum;
            checksum = 0;
            for (int i = 0; i < cle.Length; i++)
                checksum = checksum + (Convert.ToInt32(cle[i]));
            
            str = Convert.ToString(checksum);
            while (str.Length < 5)
                str = "0" + str;
           
            return Codage(str);
        }

        /// <summary>
        /// Replaces each digit with a fixed letter. Characters other than digits are dropped.
        /// </summary>
        private string Codage(string str)
        {
            string str1 = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '0')
                    str1 = str1 + 'B';

                if (str[i] == '1')
                    str1 = str1 + 'P';

                if (str[i] == '2')
                    str1 = str1 + 'Q';
                if (str[i] == '3')
                    str1 = str1 + 'L';
                if (str[i] == '4')
                    str1 = str1 + 'D';
                if (str[i] == '5')
                    str1 = str1 + 'A';
                if (str[i] == '6')
                    str1 = str1 + 'Y';
                if (str[i] == '7')
                    str1 = str1 + 'S';
                if (str[i] == '8')
                    str1 = str1 + 'M';
                if (str[i] == '9')
                    str1 = str1 + 'T';
            }

            return str1;
        }

        /// <summary>
        /// Inverse of Codage. Letters outside its set are dropped.
        /// </summary>
        private string Decodage(string str)
        {
            string str1 = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == 'B')
                    str1 = str1 + '0';
                if (str[i] == 'P')
                    str1 = str1 + '1';
                if (str[i] == 'Q')
                    str1 = str1 + '2';
                if (str[i] == 'L')
                    str1 = str1 + '3';
                if (str[i] == 'D')
                    str1 = str1 + '4';
                if (str[i] == 'A')
                    str1 = str1 + '5';
                if (str[i] == 'Y')
                    str1 = str1 + '6';
                if (str[i] == 'S')
                    str1 = str1 + '7';
                if (str[i] == 'M')
                    str1 = str1 + '8';
                if (str[i] == 'T')
                    str1 = str1 + '9';
            }
            return str1;
        }

        public double IsLicenceOK()
        {
            return 47;
        }

        /// <summary>
        /// Expects the key to end with a separator and five checksum characters, so it needs at
        /// least six characters. It strips those six and compares the checksum of the rest with the
        /// last five.
        /// </summary>
        private bool VerificationChecksum(string clef)
        {
            string checksum = "";
            checksum = checksum + clef[clef.Length - 5];
            checksum = checksum + clef[clef.Length - 4];
            checksum = checksum + clef[clef.Length - 3];
            checksum = checksum + clef[clef.Length - 2];
            checksum = checksum + clef[clef.Length - 1];

            clef = clef.Remove(clef.Length - 6, 6);

            if (GetChecksum(clef) == checksum)
                return true;
            else
                return false;
        }

        private bool VerificationValidite(string cle)
        {
            return false;
        }

        private string GetClefPartielle()
        {
            return "jhhi8888";
        }

        private int GetIntNbJoursValidite(string clef)
        {
            return 0;
        }

        #endregion
    }
}
