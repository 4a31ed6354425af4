/*
 * Shows a fixed dialog that locks one folder under a password typed by the user. On load it reads
 * the user's language from the registry and builds the resource lookup used for the prompt and
 * messages. Clicking OK first checks demo limits when the version is below 1, then calls
 * VerrouillageDossier synchronously. Meanwhile a 100 ms timer copies the coder's progress fields
 * into the bar and label. A result other than "OK" is shown as a message, and the form then
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using QuaneBex;
using WNSResources;
using WNS1020;

namespace WinSesame
{
	/// <summary>
	/// Verrouillage d'un dossier : demande le mot de passe, puis CodeurWNS1020 enferme le dossier
	/// dans dossier.wses et efface le dossier en clair.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer timer1;
        WNSRessources res;
        /// <summary>
        /// Created only on click, so timer1 must not tick before it is assigned.
        /// </summary>
        CodeurWNS1020 codeur;
        string lng;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "...";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(120, 33);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(188, 20);
            this.textBox1.TabIndex = 2;
            this.textBox1.UseSystemPasswordChar = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(314, 31);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 63);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(377, 14);
            this.progressBar1.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 13);
            this.label3.TabIndex = 5;
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AcceptButton = this.button1;
            this.ClientSize = new System.Drawing.Size(401, 106);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LordeFen : WinSesame";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Below 1 selects the demo limits; 2 or more turns on masking passes.
		/// </summary>
		public int version=99;

		/// <summary>
		/// Le dossier à verrouiller, donné par Form5 avant ShowDialog.
		/// </summary>
		public string nm_dossier_a_verrouiller = "";

		public Form1(int type_version)
		{
			InitializeComponent();

			version = type_version;
		}

        private void Form1_Load(object sender, EventArgs e)
        {
            CRegistre cr = new CRegistre();
            lng = cr.LectureUtilisateur("WinSesame10", "language");
            res = new WNSRessources(lng);

            label1.Text = nm_dossier_a_verrouiller;
            label2.Text = res.GetRessource(3);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Blocks a second click from starting another lock while the coder pumps messages.
            button1.Enabled = false;

            // Edition de démonstration : le dossier doit tenir dans les limites de ClassDemo.
            if (version < 1)
            {
                ClassDemo demo = new ClassDemo(version);
                demo.Initialisation(nm_dossier_a_verrouiller);
                // All three limits must pass; the per-file loop still runs when this is already
                // false.
                bool demo_ok = demo.IsTailleDossierOK() && demo.IsNbFichierDossierOK();
                // AllDirectories makes subfolder files count too.
                foreach (string fichier in Directory.GetFiles(nm_dossier_a_verrouiller, "*", SearchOption.AllDirectories))
                {
                    if (!demo.IsTaillFichierOK(fichier)) demo_ok = false;
                }
                if (!demo_ok)
                {
                    MessageBox.Show(res.GetRessource(4), this.Text);
                    this.Close();
                    return;
                }
            }

            // Passes de masquage selon la règle de FormFin : 2 à partir de la version 2, aucune avant.
            int nb_passes = 0;
            // Version 1 gives 0 passes; version 3 gives 2.
            if (version >= 2)
            {
                nb_passes = 2;
            }

            codeur = new CodeurWNS1020();
            // Started before the blocking call so ticks can fire during it; stopped right after so
            // progress is no longer read.
            timer1.Start();
            string retour = codeur.VerrouillageDossier(nm_dossier_a_verrouiller, textBox1.Text, "0", "", true, nb_passes, nb_passes, 1139030826, lng);
            timer1.Stop();

            if (retour != "OK")
            {
                MessageBox.Show(retour, this.Text);
            }
            this.Close();
        }

        // Le codeur appelle Application.DoEvents : ce timer suit sa progression pendant le travail.
        private void timer1_Tick(object sender, EventArgs e)
        {
            progressBar1.Maximum = codeur.maximum_progress1;
            // Clamping keeps Value within Maximum, which ProgressBar would otherwise reject with
            // an exception.
            progressBar1.Value = Math.Min(codeur.progress1, codeur.maximum_progress1);
            label3.Text = codeur.text_progress2 + " " + codeur.text_progress3;
        }
    }
}
