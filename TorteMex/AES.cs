/*
 * Encrypts and decrypts whole files with Rijndael using a 128-bit block and 256-bit key, taking a
 * password string and a second string that become the key and IV. Both strings pass through
 * Hachage, which stretches or folds them to an exact character count and scrambles them, so the
 * ASCII bytes fill a 32-byte key and a 16-byte IV. Decryption only works with the same two strings
 * given at encryption, since both methods derive key and IV the same way.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection.Emit;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;

namespace TorteMex
{
    public class AES
    {
        #region EncryptFileAES

        public void EncryptFileAES(string sInputFilename,
            string sOutputFilename,
            string sKey,
            string canal)
        {
            // Hachage returns exactly as many characters as requested, so the key gets 32 bytes
            // and the IV 16, matching the 256-bit key and 128-bit block.
            sKey = Hachage(sKey, 32);
            canal = Hachage(canal, 16);

            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);

            Rijndael myRijndael = Rijndael.Create();
            myRijndael.BlockSize = 128;
            myRijndael.KeySize = 256;
            myRijndael.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            myRijndael.IV = ASCIIEncoding.ASCII.GetBytes(canal);

            ICryptoTransform encryptor = myRijndael.CreateEncryptor();

            CryptoStream cryptostream = new CryptoStream(fsEncrypted,
                encryptor,
                CryptoStreamMode.Write);

            // The whole input file is buffered in memory and written through the cipher in one
            // call.
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            // Closing the crypto stream writes the final padded block, so it must happen before
            // the output is considered complete.
            cryptostream.Close();
            fsInput.Close();
            fsEncrypted.Close();
        }

        #endregion

        #region DecryptFileAES

        /// <summary>
        /// Returns false if any step throws instead of propagating the error; every later step is
        /// still attempted, and the output file is created or truncated either way.
        /// </summary>
        public Boolean DecryptFileAES(string sInputFilename,
            string sOutputFilename,
            string sKey,
            string canal)
        {

            Boolean reussite = true;

            sKey = Hachage(sKey, 32);
            canal = Hachage(canal, 16);

            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);

            Rijndael myRijndael = Rijndael.Create();
            myRijndael.BlockSize = 128;
            myRijndael.KeySize = 256;
            myRijndael.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            myRijndael.IV = ASCIIEncoding.ASCII.GetBytes(canal);

            ICryptoTransform encryptor = myRijndael.CreateDecryptor();

            CryptoStream cryptostream = new CryptoStream(fsEncrypted,
                encryptor,
                CryptoStreamMode.Write);

            byte[] bytearrayinput = new byte[fsInput.Length];
                
            try { fsInput.Read(bytearrayinput, 0, bytearrayinput.Length); } catch (Exception) { reussite = false;  }
            try { cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length); } catch (Exception) { reussite = false; }
            // A wrong key or IV usually surfaces here, when the final block's padding is checked
            // on close.
            try { cryptostream.Close(); } catch (Exception) { reussite = false; }
            try { fsInput.Close(); } catch (Exception) { reussite = false; }
            try { fsEncrypted.Close(); } catch (Exception) { reussite = false; }

            return reussite;

        }

        #endregion

        #region Hachage protecteur

        /// <summary>
        /// Turns str into a scrambled string of exactly size characters: pad or fold to size,
        /// derive a symbol string from the character sum, then XOR the two.
        /// </summary>
        static string Hachage(string str, long size)
        {
            // Justify size
            if (str.Length < size)
            {
                int y = 0;
                // Pads by repeating characters from the start, e.g. "abc" with size 5 becomes
                // "abcab".
                while (str.Length < size)
                {
                    str = str + str[y];
                    y++;
                    if (y >= str.Length) { y = 0; }
                }
            }

            // pour les cles plus longues que la taille demandee
            if (str.Length > size)
            {
                byte[] pw = new byte[size];
                int u = 0;
                // Folds extra characters by averaging into size slots cyclically, e.g. "abc" with
                // size 2: slot 0 = 97/2 = 48, slot 1 = 98/2 = 49, then slot 0 = (99+48)/2 = 73.
                for (int i = 0; i < str.Length; i++)
                {
                    int j = ((byte)str[i] + pw[u]) / 2;
                    pw[u] = Convert.ToByte(j);
                    u++;
                    if (u >= size) { u = 0; }
                }
                str = "";
                for (int h = 0; h < size; h++) { str += Convert.ToChar(pw[h]); }
            }



            // solidification du mot de passe
            long mem = 0;
            // The sum of character codes seeds a digit string built from itself and its base-10
            // and natural logs of mem/1 through mem/5.
            for (int w = 0; w < str.Length; w++) { mem += (long)str[w]; }
            string pword = Convert.ToString(mem);

            for (int w = 1; w < 6; w++)
            {
                // mem / w is long integer division before the log is taken.
                pword += Convert.ToString(Math.Round(Math.Log10(mem / w), 10));
                pword += Convert.ToString(Math.Round(Math.Log(mem / w), 10));
            }
            pword = pword.Replace(".", "");

            string tpword = "";
            // Only the digits 0 to 9 are mapped; any other character left in pword is dropped.
            for (int w = 0; w < pword.Length; w++)
            {
                if (pword[w] == '0') { tpword += '@'; }
                if (pword[w] == '1') { tpword += '+'; }
                if (pword[w] == '2') { tpword += 'A'; }
                if (pword[w] == '3') { tpword += 'h'; }
                if (pword[w] == '4') { tpword += '='; }
                if (pword[w] == '5') { tpword += 'z'; }
                if (pword[w] == '6') { tpword += '7'; }
                if (pword[w] == '7') { tpword += '$'; }
                if (pword[w] == '8') { tpword += '£'; }
                if (pword[w] == '9') { tpword += 'W'; }
            }
            pword = tpword;



            string hash = "";
            int v = 0;
            // XORs each character with the symbol string, cycling it if shorter, so the result
            // keeps str's length.
            for (int w = 0; w < str.Length; w++)
            {
                if (v >= pword.Length) { v = 0; }
                int xor_result = (byte)str[w] ^ Convert.ToByte(pword[v]);

                // A zero XOR result is stored as '_', so the output never holds a NUL character.
                if (xor_result != 0) { hash = hash + Convert.ToChar(xor_result); }
                    else {      hash = hash + '_'; }

                v++;
            }

            return hash;
        }
        
        #endregion
    }
}
