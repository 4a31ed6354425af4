/*
 * Checks online for a newer release when Verrifier is called: it stores the version and release,
 * builds the PC identification and the language resources, then runs CheckUpdate. CheckUpdate
 * sends release, version, ID and token to an online function and acts on the reply. An "ok" reply
 * or an accepted link records today's check under the user registry key "WinSesame10". A link
 * reply can open that address and close the application.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using System.Media;
using System.Management;
using PrideVik;
using WNSResources;
using QuaneBex;


namespace WinSesame
{
	class MajAuto
	{

		string release;
		int version;

		PCIdentification idpc;

		WNSRessources res;

		public void Verrifier(int _version, int _release, bool muet)
		{
			this.version = _version;
			this.release = Convert.ToString(_release);
			// Must follow the version assignment; res must exist before CheckUpdate shows
			// messages.
			this.idpc = new PCIdentification(version);
			this.res = new WNSRessources(Lecture("language"));
            CheckUpdate(muet);
        }

        string CheckUpdate(bool muet)
        {
			DateTime dt = System.DateTime.Now;

			// No zero padding, so day 5 of month 3 starts "5_3_".
			String day = Convert.ToString(dt.Day) + "_" + Convert.ToString(dt.Month) + "_" + Convert.ToString(dt.Year);

			OnLineFunctions ws = new OnLineFunctions();

			string val = ws.GetOnLineFunction(res.GetSpecialParam(10), "release", release, "version", Convert.ToString(version), "ID", idpc.GetIdentifiant(), "TK", idpc.GetToken());

			Uri lien;

			if (val == "ok" || val == "OK")
			{

                EcritureReg("last_check_update", day);

                if (!muet)
				{
					MessageBox.Show(res.GetRessource(153));
				}

				return "ok";
			}
			else if (val != "ok" && val != "OK" && val != "NO_CONNECT" && val != "" && val.Contains("http://www.lordefen.example/")
				&& Uri.TryCreate(val, UriKind.Absolute, out lien)
				&& (lien.Scheme == Uri.UriSchemeHttp || lien.Scheme == Uri.UriSchemeHttps))
			{
                // Reached only for an absolute http or https reply containing the site prefix.
                EcritureReg("last_check_update", day);

                if (MessageBox.Show(res.GetRessource(152), "LordeFen : " + res.GetRessource(1), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{

					Process.Start(lien.AbsoluteUri);//On ouvre l'adresse du serveur renvoyé.

					Application.Exit();//on sort du soft

				}
			}

			// A NO_CONNECT reply leaves the last check date unchanged.
			if (val == "NO_CONNECT")
			{
				if (!muet)
					MessageBox.Show(res.GetRessource(151), "LordeFen : " + res.GetRessource(1));
				return "NO_CONNECT";
			}

			return "";
		}

		private void EcritureReg(String valeur, String donnee)
		{
			CRegistre reg = new CRegistre();
			reg.EcritureUtilisateur("WinSesame10", valeur, donnee);
		}

		private String Lecture(String valeur)
		{
			CRegistre reg = new CRegistre();
			return reg.LectureUtilisateur("WinSesame10", valeur);
		}

	}
}
