/*
 * Works through a '*'-separated list of paths kept in the user registry under memo_unlocked, from
 * a minimized window with no taskbar button. Form5_Load runs the whole job and then closes the
 * form. For each path that exists as a file or directory, it shows Form1 with that path and then
 * FormFin, both as modal dialogs. Afterwards it clears the list and copies memo_unlocked to
 * dossiers_ouverts under the WinSesame key. The constructor sets the language before the form
 * loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using QuaneBex;
using WNSResources;

namespace WinSesame
{
	/// <summary>
	/// Description résumée de Form5.
	/// </summary>
	public class Form5 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Built by Initialisation from the stored or newly chosen language code.
		/// </summary>
		WNSRessources res;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // Form5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(461, 160);
            this.Name = "Form5";
            this.ShowInTaskbar = false;
            this.Text = "Form5";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.Form5_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Handed to every Form1 and FormFin opened here; the constructor replaces the 99.
		/// </summary>
		public int version=99;

		public Form5(int type_version)
		{
			version = type_version;

			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			Initialisation();
		}

		void Ecriture(string valeur, string donnee)
		{
			CRegistre cr = new CRegistre();
			cr.EcritureUtilisateur("WinSesame10", valeur, donnee);
		}

		string Lecture(string valeur)
		{
			CRegistre cr = new CRegistre();
			return cr.LectureUtilisateur("WinSesame10", valeur);
		}

		void Initialisation()
		{
			string lng = Lecture("language");
			// With no language stored, Form6 asks once and the choice is saved, so later runs skip
			// the dialog.
			if (lng == "")
			{
				Form6 frm6 = new Form6();
				frm6.ShowDialog();

				lng = frm6.lng;

				Ecriture("language", lng);

			}
			res = new WNSRessources(lng);
		}

		private void Form5_Load(object sender, EventArgs e)
		{
			// Récupération dossiers à verrouiller

			Verrouilage();
		}

		void Verrouilage()
		{
			string liste = Lecture("memo_unlocked");

			string nm_dossier = "";
			// Each path ends with '*': "A*B*" gives A, then B, while any text after the last '*'
			// is never used.
			for (int cpt = 0; cpt < liste.Length; cpt += 1)
			{
				if (liste[cpt] != '*')
				{
					nm_dossier += (liste[cpt]);
				}
				else
				{
					FileInfo fi = new FileInfo(nm_dossier);
					DirectoryInfo di = new DirectoryInfo(nm_dossier);

					// A path that exists as neither a file nor a directory is skipped with no
					// message.
					if (fi.Exists || di.Exists)
					{
						Form1 frm1 = new Form1(version);
						frm1.nm_dossier_a_verrouiller = nm_dossier;
						
						frm1.ShowDialog();
						frm1.Dispose();

						// Appel formulaire final

						FormFin frmFin = new FormFin(version);

						frmFin.ShowDialog();
						frmFin.Dispose();
						
					}

					nm_dossier = "";

				}
			}

			// Empties the list after the loop, so each queued path is offered only once.
			Ecriture("memo_unlocked", "");

			Compatibilite9_1();
			
			this.Close();
		}


		private void Compatibilite9_1()
		{
			string liste = Lecture("memo_unlocked");
			CRegistre cr = new CRegistre();
			cr.EcritureUtilisateur("WinSesame", "dossiers_ouverts", liste);
		}


	}
}
