using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuaneBex;
using Xunit;

// Les tests partagent le registre et les dossiers de donnees de l'utilisateur : un a la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Aides communes : dossiers de travail, registre, programmes lances et fenetres pilotees.
    /// </summary>
    static class Outils
    {
        static readonly string racine = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        public static string Programme(string chemin)
        {
            return Path.Combine(racine, chemin);
        }

        public static string Dossier()
        {
            string d = Path.Combine(Path.GetTempPath(), "essais", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static string Fichier(string dossier, string nom, int taille)
        {
            string f = Path.Combine(dossier, nom);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            byte[] octets = new byte[taille];
            new Random(taille).NextBytes(octets);
            File.WriteAllBytes(f, octets);
            return f;
        }

        /// <summary>
        /// Chaque fichier d'une arborescence, avec son chemin relatif et ses octets.
        /// </summary>
        public static string[] Contenu(string dossier)
        {
            return Directory.GetFiles(dossier, "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => f.Substring(dossier.Length) + ":" + string.Join(",", File.ReadAllBytes(f))).ToArray();
        }

        public static void Reg(string clef, string nom, string valeur)
        {
            new CRegistre().EcritureUtilisateur(clef, nom, valeur);
        }

        public static string Reg(string clef, string nom)
        {
            return new CRegistre().LectureUtilisateur(clef, nom);
        }

        public static bool Attendre(Func<bool> condition, int secondes)
        {
            Stopwatch chrono = Stopwatch.StartNew();
            while (!condition())
            {
                if (chrono.Elapsed.TotalSeconds > secondes) return false;
                Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>
        /// Lance un programme de la solution avec Mono, sur l'affichage et les reglages des tests.
        /// </summary>
        public static Process Lancer(string exe, string mono_path = "")
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Programme(exe) + "\"");
            psi.UseShellExecute = false;
            if (mono_path != "") psi.EnvironmentVariables["MONO_PATH"] = mono_path;
            return Process.Start(psi);
        }

        /// <summary>
        /// Une commande du systeme, attendue jusqu'a sa fin ; rend son code de sortie.
        /// </summary>
        public static int Commande(string programme, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(programme, arguments);
            psi.UseShellExecute = false;
            Process p = Process.Start(psi);
            p.WaitForExit();
            return p.ExitCode;
        }

        /// <summary>
        /// Pendant une fenetre modale, appelle action sur chaque fenetre ouverte toutes les 100 ms,
        /// comme le ferait la personne devant l'ecran.
        /// </summary>
        public static System.Windows.Forms.Timer Automate(Action<Form> action)
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) action(f);
            };
            t.Start();
            return t;
        }

        /// <summary>
        /// Le clic est poste : la minuterie de l'automate reste libre pendant les fenetres qu'il ouvre.
        /// </summary>
        public static void Cliquer(Form f, string bouton)
        {
            f.BeginInvoke((MethodInvoker)((Button)f.Controls[bouton]).PerformClick);
        }

        public static bool EstBoiteDeMessage(Form f)
        {
            return f.GetType().Name == "MessageBoxForm";
        }

        public static object Champ(object o, string nom)
        {
            return o.GetType().GetField(nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
        }

        public static void Champ(object o, string nom, object valeur)
        {
            o.GetType().GetField(nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, valeur);
        }

        public static object Appel(object o, string nom, params object[] arguments)
        {
            return o.GetType().GetMethod(nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(o, arguments);
        }
    }
}
