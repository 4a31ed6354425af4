using System;
using System.Drawing;
using System.Windows.Forms;

namespace Moteur_de_Sauvegarde
{
    /// <summary>
    /// Icone de la zone de notification du moteur : un NotifyIcon dont l'image passe en boucle
    /// d'un fichier d'icone a l'autre de la liste donnee par SetIconRange.
    /// </summary>
    class SystemTray
    {
        private NotifyIcon notifyIcon;
        private Timer timer;
        private Icon[] icones;
        private int iconIndex;

        public SystemTray(string texte, Icon icone, bool visible)
        {
            notifyIcon = new NotifyIcon();
            notifyIcon.Text = texte;
            notifyIcon.Icon = icone;
            notifyIcon.Visible = visible;
            timer = new Timer();
            timer.Tick += new EventHandler(this.timer_Tick);
            Application.ApplicationExit += new EventHandler(this.Application_ApplicationExit);
        }

        // l'icone quitte la zone de notification avant la fin du programme, pas depuis le finaliseur
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            timer.Stop();
            notifyIcon.Dispose();
        }

        // chemins des fichiers d'icone montres tour a tour, lus une fois
        public void SetIconRange(object[] range)
        {
            icones = new Icon[range.Length];
            for (int i = 0; i < range.Length; i++)
            {
                icones[i] = new Icon(Convert.ToString(range[i]));
            }
            iconIndex = 0;
        }

        public void SetContextMenuOrStrip(ContextMenuStrip menu)
        {
            notifyIcon.ContextMenuStrip = menu;
        }

        public ContextMenuStrip ContextMenuStrip
        {
            get { return notifyIcon.ContextMenuStrip; }
        }

        public bool Visible
        {
            get { return notifyIcon.Visible; }
            set { notifyIcon.Visible = value; }
        }

        public void StartAnimation(int millisecondes)
        {
            timer.Interval = millisecondes;
            timer_Tick(this, EventArgs.Empty);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            notifyIcon.Icon = icones[iconIndex];
            iconIndex = (iconIndex + 1) % icones.Length;
        }
    }
}
