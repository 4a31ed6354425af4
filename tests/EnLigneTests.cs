/*
 * Tests the online-call client against local servers reached through WebRequest.DefaultWebProxy.
 * Each test points the default proxy at a loopback port, and Dispose puts back the proxy saved
 * when the instance was built, so later tests see the usual setting. The servers are a Python
 * stub, a closed port, or a raw listener whose reply lacks the expected markers. One more test
 * loads OnLineAutoActiv from the WinSynchro assembly by reflection and checks that it rejects URLs
 * that are not http.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PrideVik;
using Xunit;

namespace Tests
{
    /// <summary>
    /// OnLineFunctions appelle une adresse fixe : le mandataire du test la mene a ce poste.
    /// </summary>
    public class EnLigneTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this captures the proxy in force before
        /// that test changes it.
        /// </summary>
        readonly IWebProxy mandataire = WebRequest.DefaultWebProxy;

        /// <summary>
        /// Binding port 0 lets the system pick a free loopback port; the listener is stopped so
        /// that the port can be handed to a server or to the proxy setting.
        /// </summary>
        static int PortLibre()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void Mandataire(int port)
        {
            // Requests made through the default proxy are sent to this local port, whatever host
            // they name.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = mandataire;
        }

        /// <summary>
        /// Fills the last four of the eight parameter strings with "".
        /// </summary>
        static string Appel(string fonction, string nom1 = "", string valeur1 = "", string nom2 = "", string valeur2 = "")
        {
            return new OnLineFunctions().GetOnLineFunction(fonction, nom1, valeur1, nom2, valeur2, "", "", "", "");
        }

        [Fact]
        public void Les_appels_sont_repondus_par_le_serveur_de_remplacement()
        {
            int port = PortLibre();
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Outils.Programme("stubs/onlinefunctions.py") + "\" " + port);
            psi.UseShellExecute = false;
            Process serveur = Process.Start(psi);
            try
            {
                Mandataire(port);
                string reponse = "";
                // Keeps calling until the answer is no longer "NO_CONNECT", which gives the Python
                // process time to start listening. The assignment inside the lambda keeps the last
                // answer for the asserts.
                Outils.Attendre(() => (reponse = Appel("Essai", "nom 1", "a&b=c", "vide", "")) != "NO_CONNECT", 10);

                // Les noms et les valeurs arrivent echappes, donc entiers.
                Assert.Equal("Essai|pass=YOUR_PASSWORD|nom 1=a&b=c|vide=", reponse);
                // GetInfoParam_ demande la description de la fonction et laisse les parametres.
                Assert.Equal("Essai|pass=YOUR_PASSWORD|getinfoparam=1", Appel("GetInfoParam_Essai", "nom", "valeur"));
                // Chaque reponse est refermee : les appels suivants passent encore.
                Assert.Equal("Suite|pass=YOUR_PASSWORD", Appel("Suite"));
                Assert.Equal("Fin|pass=YOUR_PASSWORD", Appel("Fin"));
            }
            finally
            {
                // Killed in finally so that the Python process does not outlive a failed
                // assertion.
                serveur.Kill();
            }
        }

        [Fact]
        public void OnLineAutoActiv_refuse_une_adresse_qui_n_est_pas_http()
        {
            // Type.GetType with an assembly-qualified name loads WinSynchro at run time, and
            // GetOnlineReponse is invoked with one URL string.
            object activation = Activator.CreateInstance(Type.GetType("WinSynchro.OnLineAutoActiv, WinSynchro"));
            Func<string, object> reponse = url => activation.GetType().GetMethod("GetOnlineReponse").Invoke(activation, new object[] { url });
            Assert.Equal("BAD_URL_FORMAT", reponse("ftp://a/b"));
            Assert.Equal("BAD_URL_FORMAT", reponse("http"));
        }

        [Fact]
        public void Sans_serveur_la_reponse_est_NO_CONNECT()
        {
            // Nothing listens on the free port, so the refused connection comes back as
            // "NO_CONNECT".
            Mandataire(PortLibre());
            Assert.Equal("NO_CONNECT", Appel("Essai"));
        }

        [Fact]
        public void Une_reponse_sans_les_marqueurs_est_INVALID()
        {
            TcpListener serveur = new TcpListener(IPAddress.Loopback, 0);
            serveur.Start();
            // Accepts one connection and reads until the blank line that ends the headers. It then
            // replies 200 with the body "hello", which lacks the client's markers and so gives
            // "INVALID". Join waits for the thread before the listener stops.
            Thread fil = new Thread(() =>
            {
                using (TcpClient client = serveur.AcceptTcpClient())
                {
                    NetworkStream flux = client.GetStream();
                    byte[] tampon = new byte[4096];
                    string requete = "";
                    while (!requete.Contains("\r\n\r\n")) requete += Encoding.ASCII.GetString(tampon, 0, flux.Read(tampon, 0, tampon.Length));
                    byte[] reponse = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nhello");
                    flux.Write(reponse, 0, reponse.Length);
                }
            });
            fil.Start();
            Mandataire(((IPEndPoint)serveur.LocalEndpoint).Port);

            Assert.Equal("INVALID", Appel("Essai"));
            fil.Join();
            serveur.Stop();
        }
    }
}
