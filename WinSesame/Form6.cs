/*
 * Asks the user to pick a language in a fixed dialog: the list offers FR and EN with the first one
 * preselected, and OK closes the dialog with DialogResult.OK. The FormClosed handler copies the
 * selected item into lng, so the caller reads lng after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinSesame
{
	/// <summary>
	/// Choix de la langue, demandé quand WinSesame10\language est vide.
	/// </summary>
	public class Form6 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button button1;

		/// <summary>
		/// La langue choisie ("FR" ou "EN"), lue par l'appelant une fois la fenêtre fermée.
		/// </summary>
		public string lng = "";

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
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Items.AddRange(new object[] {
            "FR",
            "EN"});
            this.listBox1.Location = new System.Drawing.Point(12, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(120, 43);
            this.listBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(138, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            // 
            // Form6
            // 
            this.AcceptButton = this.button1;
            this.ClientSize = new System.Drawing.Size(225, 67);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form6";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LordeFen : WinSesame";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form6_FormClosed);
            this.ResumeLayout(false);

		}
		#endregion

		public Form6()
		{
			InitializeComponent();

			// La première langue est choisie d'office.
			listBox1.SelectedIndex = 0;
		}

        private void Form6_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs on every close, including the close box, so lng holds the current
            // selection ("FR" unless changed) even without OK. Convert.ToString gives "" when
            // nothing is selected.
            lng = Convert.ToString(listBox1.SelectedItem);
        }
	}
}
