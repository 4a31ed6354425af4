/*
 * Stores, reads and deletes string values under a subkey of a fixed application key in the current
 * user's registry hive. Each method opens or creates that subkey, acts on one named value, then
 * closes it.
 */
using System;
namespace QuaneBex
{
    
    public class CRegistre
    {
        public CRegistre()
        {
        }
        public void EcritureUtilisateur(string clef, string nm_valeur, string valeur)
        {
            // CreateSubKey also opens an existing key, so writing works whether or not the subkey
            // exists.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\T.Evlerio\" + clef + @"\");
            rk.SetValue(nm_valeur, valeur);
            rk.Close();
        }

       

        public string LectureUtilisateur( string clef,string nm_valeur)
        {
            string _result;
            // Reading goes through CreateSubKey too, so asking for an unknown subkey creates it
            // empty.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey( @"Software\T.Evlerio\" + clef + @"\");
            
            // A missing value comes back as null, which Convert.ToString turns into an empty
            // string, so callers cannot tell a missing value from an empty one.
            _result = Convert.ToString(rk.GetValue(nm_valeur));
            rk.Close();

            return _result;
            

        }

        

        public void SuppressionUtilisateur(string clef, string nm_valeur)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\T.Evlerio\" + clef + @"\");
            // DeleteValue throws ArgumentException when the value does not exist; the key is
            // closed all the same.
            try { rk.DeleteValue(nm_valeur); }
            finally { rk.Close(); }
        }

    }

}
