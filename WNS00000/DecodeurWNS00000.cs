/*
 * Unpacks a locked archive file into a folder named after the archive, keeping the archive's own
 * tree and file timestamps. DeverrouillageDossier checks the 13-byte header and loads the whole
 * file into Partition__buf1. It then decrypts the section between the header and the first
 * encadrement_nb_fichiers marker with DES, TripleDES or AES. The plaintext is written back into
 * the same buffer at offset 13, followed by the unencrypted tail. The rebuilt buffer is then
 * parsed by marker search: first a folder list, then file records, each placed under
 * nm_dossier_extration. The public progress and text fields are shared with the caller's view,
 * which is repainted through MajVue while all the work runs on the calling thread.
 */
using System;
using System.IO;
using System.Windows.Forms;

using System.Security.Cryptography;



namespace WNS00000
{
  /// <summary>
  /// One instance keeps the buffer, markers and progress state between calls, so
  /// DeverrouillageDossier must finish one archive before the next is started on the same object.
  /// </summary>
  public class DecodeurWNS00000
  {

    /// <summary>
    /// Localised message lookup, rebuilt for the language of each unlock call; progress texts are
    /// fetched from it by numeric id.
    /// </summary>
    WNSResources.WNSRessources res;

    /// <summary>
    /// Logical length of Partition__buf1 and the upper bound for every marker search; it stays at
    /// the archive's file size even after decryption rewrites the buffer.
    /// </summary>
    long Partition__lg_buf1;
    /// <summary>
    /// Write cursor used by Partition__AddData and by the initial read loop; reset to 13 before the
    /// decrypted data is copied back.
    /// </summary>
    public long Partition__point_buf1;
    /// <summary>
    /// Whole archive in memory: first as read from disk, then rebuilt as header, plaintext and
    /// unencrypted tail.
    /// </summary>
    byte[] Partition__buf1;

    /// <summary>
    /// Three progress bars for the caller to poll: bar 1 counts the overall unlock steps, bar 2 the
    /// decryption stages and bytes written, bar 3 bytes within the current read or file.
    /// </summary>
    public int maximum_progress1 = 0;
    public int progress1 = 0;

    public int maximum_progress2 = 0;
    public int progress2 = 0;

    public int maximun_progress3 = 0;
    public int progress3 = 0;

    /// <summary>
    /// Password kept for the decryptors and for CreationCodeWinSesameDat, which runs after
    /// extraction.
    /// </summary>
    string password;
    public string text_progress1 = "";
    public bool affichage_progress1 = true;
    public string text_progress2 = "";
    public bool affichage_progress2 = true;
    public string text_progress3 = "";
    public bool affichage_progress3 = true;
    public string nm_dossier_extration;
    string path_origine;
    /// <summary>
    /// Marker literals that frame the parsed sections; the constructor strips their underscores
    /// before use, so for example "&lt;23443587_4983&gt;" is matched as "&lt;234435874983&gt;".
    /// After stripping, each of the six markers is 14 characters long, which is why code may skip
    /// one marker using another's length.
    /// </summary>
    string borne_liste_dossiers = "<985672_904856>";
    string separateur_dossiers = "<23443587_4983>";
    string separateur_fichiers = "<4675912_34731>";
    string separateur_elements_fichiers = "<784090_320825>";
    string encadrement_nb_fichiers = "<875987_698760>";
    string encadrement_taille_buffer = "<584962_834952>";
    string memo_nom_dossier_verrouille;
    string code_winsesame_dat;

    /// <summary>
    /// Channel string left-padded to six characters; Hachage turns it into the cipher's IV.
    /// </summary>
    string crypt_canal = "";

    /// <summary>
    /// Scratch files in the WinSesame folder under ApplicationData: tmp1 receives the ciphertext
    /// and tmp2 the plaintext.
    /// </summary>
    string path_temp1;
    string path_temp2;



    public DecodeurWNS00000()
    {

      // The folder must exist before the scratch files inside it can be opened.
      Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WinSesame");

      path_temp1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\WinSesame\\tmp1.tmp";
      path_temp2 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\WinSesame\\tmp2.tmp";

      borne_liste_dossiers = borne_liste_dossiers.Replace("_", "");
      separateur_dossiers = separateur_dossiers.Replace("_", "");
      separateur_fichiers = separateur_fichiers.Replace("_", "");
      separateur_elements_fichiers = separateur_elements_fichiers.Replace("_", "");
      encadrement_nb_fichiers = encadrement_nb_fichiers.Replace("_", "");
      encadrement_taille_buffer = encadrement_taille_buffer.Replace("_", "");

      code_winsesame_dat = "";
    }




    /// <summary>
    /// Runs the whole unlock and returns "OK" or an error code string. The order matters: load,
    /// decrypt, check the password, create folders (which sets path_origine), then create files
    /// (which depends on it). On success it optionally deletes the archive and finally builds the
    /// code string read back through GetCodeWinSesame.
    /// </summary>
    public string DeverrouillageDossier(string name_dossier, string pass, string canal, string path_cle_num, bool effac_crypt, bool create_dat, string language, string protocole)
    {

      res = new WNSResources.WNSRessources(language);

      password = pass;

      // Pads on the left with zeros, e.g. "42" becomes "000042"; a canal of six or more characters
      // is kept as is.
      while (canal.Length < 6)
      {
        canal = "0" + canal;
      }

      crypt_canal = canal;


      // Any message other than "OK" is passed straight back to the caller.
      string validite = TestValiditeFichier(name_dossier);
      if (validite != "OK")
      {
        return validite;
      }
      memo_nom_dossier_verrouille = name_dossier;

      FileInfo fi = new FileInfo(name_dossier);
      nm_dossier_extration = name_dossier;
      // Strips the extension to get the extraction folder, e.g. "C:\A\Photos.ext" gives
      // "C:\A\Photos".
      nm_dossier_extration = nm_dossier_extration.Remove(nm_dossier_extration.Length - fi.Extension.Length);

      this.progress3 = 0;
      this.text_progress3 = res.GetRessource(104);
      this.text_progress1 = nm_dossier_extration;
      // Seven overall steps are reported on bar 1.
      this.maximum_progress1 = 7;
      this.progress1 = 1;

      this.MajVue();

      // The archive is read byte by byte into memory, and bar 3 advances once per byte.
      Stream s1 = File.Open(name_dossier, FileMode.Open, FileAccess.Read);
      long TailleCrypt = s1.Length;

      this.maximun_progress3 = Convert.ToInt32(TailleCrypt);

      // A failed allocation of the full-size buffer is reported as OUT_OF_MEMORY.
      if (Partition__SetTailleBuffer(TailleCrypt) == false)
      {
        s1.Close();
        return "OUT_OF_MEMORY";
      }

      Partition__point_buf1 = 0;
      Partition__lg_buf1 = TailleCrypt;

      long cpt1 = 0;
      // The view is pumped every modulo bytes. For a 5 000 000-byte file, modulo is 5; under 1 000
      // 000 bytes it is 0, so cpt1 >= 0 holds every time and the view is repainted after each
      // byte.
      long modulo = TailleCrypt / 1000000;
      long j;
      for (j = 0; j < TailleCrypt; j++)
      {
        Partition__buf1[j] = Convert.ToByte(s1.ReadByte());
        Partition__point_buf1++;
        this.progress3++;
        cpt1++;
        if (cpt1 >= modulo)
        {
          cpt1 = 0;
          this.MajVue();
        }
      }
      s1.Close();







      this.progress1++;


      this.maximum_progress2 = 100;
      this.progress2 = 0;
      this.text_progress2 = res.GetRessource(23);

      this.MajVue();
      // Two short pauses with DoEvents give the view a chance to show the new step text before
      // decryption blocks.
      System.Threading.Thread.Sleep(100);
      this.MajVue();
      System.Threading.Thread.Sleep(100);

      // Decryption must come before the password check because that check reads the decrypted
      // buffer.
      this.DecryptageBuffer(protocole);

      // A wrong password is caught only here, by the absence of the folder-list markers in the
      // decrypted data.
      if (this.VerrificationPasword() == false)
      {
        return "ERROR_PASSWORD";
      }


      this.progress1++;
      // Also sets path_origine, which CreationDesFichiers needs for renaming paths.
      if (this.CreationDesDossiers(name_dossier) != "OK")
      {
        return "ERROR_CREATE_DIRECTORY";
      }



      this.progress1++;
      if (this.CreationDesFichiers() != "OK")
      {
        return "ERROR_CREATE_FILE";
      }



      this.progress1++;
      // The archive is removed only after every folder and file has been created.
      if (effac_crypt)
        this.SuppressionDossierVerrouille(name_dossier);
      
      this.progress1++;
      if (create_dat)
        this.CreationFichierDat(name_dossier);

      // Runs whether or not create_dat is set.
      this.CreationCodeWinSesameDat(protocole);

      this.progress1++;


      // Final step: bar 3 is reset to a two-step range and shows the closing text.
      this.progress1++;
      this.text_progress3 = res.GetRessource(18);
      this.maximun_progress3 = 2;
      this.progress3 = 0;
      this.MajVue();

      this.text_progress3 = res.GetRessource(18);
      this.MajVue();


      return "OK";
    }

    /// <summary>
    /// Decrypts with the stored password; the empty second argument is passed as mascage_clef.
    /// </summary>
    private void DecryptageBuffer(string protocole)
    {
      this.Partition__DecryptageBuffer(password, "", protocole);
    }

    /// <summary>
    /// Rebuilds Partition__buf1 in place. Bytes 13..lim-1 go to tmp1 as ciphertext and are
    /// decrypted into tmp2. The plaintext is written back from offset 13, then the bytes from lim
    /// to the end are appended. Block-cipher plaintext is never longer than its ciphertext, so
    /// these writes stay within the original buffer length.
    /// </summary>
    private void Partition__DecryptageBuffer(string password, string mascage_clef, string protocole)
    {

      // The scratch file is deleted first so that OpenOrCreate starts from an empty file.
      FileInfo fi1 = new FileInfo(path_temp1);
      if (fi1.Exists)
        fi1.Delete();

      Stream s = File.Open(path_temp1, FileMode.OpenOrCreate);
      // The first encadrement_nb_fichiers marker after the header ends the encrypted section. If
      // no marker is found, lim is 0, no ciphertext is written and the whole buffer is taken as
      // tail.
      long lim = FindSeparateur(13, encadrement_nb_fichiers);

      for (long j = 13; j < lim; j++)
      {
        s.WriteByte(Partition__buf1[j]);
      }
      s.Close();


      FileInfo fi2 = new FileInfo(path_temp2);
      if (fi2.Exists)
        fi2.Delete();


      // Protocol names are matched exactly, and an unknown name decrypts nothing. Each decryptor
      // derives its key and IV from password and crypt_canal with Hachage.
      if (protocole == "TripleDES")
        this.DecryptFileTripleDES(path_temp1, path_temp2, password, this.crypt_canal);

      if (protocole == "DES")
        this.DecryptFileDES(path_temp1, path_temp2, password, this.crypt_canal);
      

      if (protocole == "AES")
        this.DecryptFileAES(path_temp1, path_temp2, password, this.crypt_canal);



      // The tail is held as one char per byte, so every value stays within 0..255 and converts
      // back to a byte without loss.
      String en_tete_non_crypte = "";
      for (long j = lim; j < Partition__lg_buf1; j++)
      {
        en_tete_non_crypte += Convert.ToChar(Partition__buf1[j]);
      }




      // Offset 13 keeps the original header bytes in front of the plaintext.
      this.Partition__point_buf1 = 13;
      Stream s1 = File.Open(path_temp2, FileMode.Open);

      FileInfo fi3 = new FileInfo(path_temp2);
      // Copies the plaintext into the buffer through the write cursor, one byte at a time.
      for (long j = 0; j < fi3.Length; j++)
      {
        this.Partition__AddData(Convert.ToByte(s1.ReadByte()));
      }
      s1.Close();
      // le fichier temporaire en clair ne reste pas sur le disque
      File.Delete(path_temp2);


      // The unencrypted tail is placed immediately after the plaintext.
      for (int i = 0; i < en_tete_non_crypte.Length; i++)
      {
        this.Partition__AddData(Convert.ToByte(en_tete_non_crypte[i]));
      }



    }

    /// <summary>
    /// Processes pending window messages, so the caller's progress display can repaint while this
    /// code runs on its thread.
    /// </summary>
    private void MajVue()
    {
      Application.DoEvents();
    }

    /// <summary>
    /// Accepts the file only if its first 13 bytes spell one of three known tags. The tag is not
    /// used to choose the cipher, which comes from the protocole argument instead.
    /// </summary>
    private string TestValiditeFichier(string fileName)
    {

      if (!File.Exists(fileName))
      {
        return "NO_ENCRYPTED_FILE_FOUND";
      }

      string entete = "";
      try
      {
        using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read))
        {
          // Each byte becomes one char of the tag; a file shorter than 13 bytes makes ReadByte
          // return -1, and the conversion then throws.
          for (int i = 0; i < 13; i++)
          {
            entete += Convert.ToChar(fileStream.ReadByte());
          }
          fileStream.Close();
          
          if (entete != "WNSTriDESFile" && entete != "WNSDESameFile" && entete != "WNSAESameFile")
          {
            return "WRONG_HEADER";
          }

        }
      }
      catch (Exception)
      {
        // Any exception while reading, including one from a too-short file, is reported under this
        // code.
        return "NO_READ_ACCESS_RIGHT";
      }
      return "OK";
    }





    /// <summary>
    /// Allocates the buffer for the whole archive and resets length and cursor; returns false
    /// instead of throwing when allocation fails.
    /// </summary>
    bool Partition__SetTailleBuffer(long taille)
    {
      this.Partition__lg_buf1 = taille;
      this.Partition__point_buf1 = 0;
      bool ret_fonc = false;
      try
      {
        this.Partition__buf1 = new byte[taille];
        ret_fonc = true;
      }
      catch (System.Exception)
      {
        ret_fonc = false;
      }
      
      return ret_fonc;
    }

    /// <summary>
    /// Treats the decrypted buffer as valid when an opening folder-list marker is found and a
    /// second one follows it.
    /// </summary>
    bool VerrificationPasword()
    {
      long pointeur;
      string sep = this.borne_liste_dossiers;
      pointeur = this.FindSeparateur(0, sep);
      if (pointeur == 0)
      {
        return false;
      }
      // The second search starts past the first marker so that the same occurrence is not found
      // again.
      pointeur += this.borne_liste_dossiers.Length;
      long len_liste = this.FindSeparateur(pointeur, sep);
      if (len_liste == 0)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Linear scan comparing each byte to the marker's chars from start onward. It returns the
    /// first match offset, or 0 when there is no match, so every caller treats 0 as not found.
    /// </summary>
    long FindSeparateur(long start, string separateur)
    {
      long j;
      // Only positions below length minus marker length are tried, which keeps j + i inside the
      // buffer.
      for (j = start; j < this.Partition__lg_buf1 - separateur.Length; j++)
      {
        bool egal = true;
        for (int i = 0; i < separateur.Length; i++)
        {
          if (this.Partition__buf1[j + i] != separateur[i])
          {
            egal = false;
            break;
          }
        }
        if (egal)
          return j;
      }
      return 0;
    }

    /// <summary>
    /// Returns the chars between the first sep1 after start and the next sep2. If sep2 is missing,
    /// fin is 0 and the result is empty.
    /// </summary>
    string GetStringEntreSeparateurs(long start, string sep1, string sep2)
    {
      long deb = this.FindSeparateur(start, sep1) + sep1.Length;
      long fin = this.FindSeparateur(deb, sep2);
      string ret_fonc = "";
      long j = deb;
      while (j < fin)
      {
        ret_fonc += Convert.ToChar(this.Partition__buf1[j]);
        j++;
      }
      return ret_fonc;
    }

    /// <summary>
    /// Chars before the first folder-list marker.
    /// </summary>
    string GetEnteteComplete()
    {

      string ret_fonc = "";
      long lim = this.FindSeparateur(0, this.borne_liste_dossiers);
      long j = 0;
      while (j < lim)
      {
        ret_fonc += Convert.ToChar(this.Partition__buf1[j]);
        j++;
      }
      return ret_fonc;
    }

    /// <summary>
    /// The same marker opens and closes the list, so this returns the text between its first two
    /// occurrences.
    /// </summary>
    string GetListeDossiers()
    {
      return this.GetStringEntreSeparateurs(0, this.borne_liste_dossiers, this.borne_liste_dossiers);
    }

    /// <summary>
    /// Moves a stored path under the extraction folder, e.g. origin "C:\Src" and extraction
    /// "D:\Out\Photos" turn "C:\Src\Sub" into "D:\Out\Photos\Sub".
    /// </summary>
    string ModificationNomDossier(string nm_dos)
    {
      nm_dos = nm_dos.Replace(this.path_origine, this.nm_dossier_extration);
      return nm_dos;
    }

    /// <summary>
    /// Walks the folder list and creates each folder under the extraction folder; it stops at the
    /// first failure.
    /// </summary>
    string CreationDesDossiers(string name_dossier)
    {
      string liste_dossiers = this.GetListeDossiers();
      string separateur = this.separateur_dossiers;
      // Each folder entry ends with a separator, here turned into '*'. Text after the last '*' is
      // not an entry and is ignored.
      liste_dossiers = liste_dossiers.Replace(separateur, "*");
      string reponse = "";
      // The shortest entry is taken as the archive's root, and every path is rewritten relative to
      // it.
      this.path_origine = this.GetPathLePlusCourDansListeDossiers(liste_dossiers);
      string dossier = "";
      for (int i = 0; i < liste_dossiers.Length; i++)
      {
        if (liste_dossiers[i] != '*')
        {
          dossier += liste_dossiers[i];
        }
        else
        {
          // The root entry itself maps to the extraction folder.
          dossier = this.ModificationNomDossier(dossier);

          reponse = this.CreationRepertoire(dossier);
          dossier = "";
          if (reponse != "OK")
          {
            return "ERROR_CREATE_DIRECTORY";
          }
        }
      }

      return "OK";
    }



    /// <summary>
    /// Creates one folder, refusing any path that resolves outside the extraction folder; an
    /// existing folder counts as success.
    /// </summary>
    string CreationRepertoire(string path)
    {

      try
      {
        if (!this.DansDossierExtraction(path))
          return "ERROR_CREATE_DIRECTORY";
        if (Directory.Exists(path))
        {
          return "OK";
        }
        Directory.CreateDirectory(path);
      }
      catch (Exception)
      {
        return "ERROR_CREATE_DIRECTORY";
      }

      return "OK";
    }




    /// <summary>
    /// Counts file separators found after offset 0; each search restarts one byte past the previous
    /// hit.
    /// </summary>
    int GetNbFichier()
    {
      string txt = this.separateur_fichiers;

      int compteur = 0;
      long pointeur = 0;
      while (true)
      {
        pointeur = this.FindSeparateur(pointeur + 1, txt);
        if (pointeur == 0)
        {
          return compteur;
        }
        compteur++;
      }
    }



    /// <summary>
    /// Walks the file records that follow the folder list. Each record runs from a file separator,
    /// or from the closing list marker for the first record, up to the next file separator. That
    /// end position is then the start of the next record.
    /// </summary>
    string CreationDesFichiers()
    {

      this.text_progress2 = res.GetRessource(105);
      this.progress2 = 0;
      // Bar 2 spans the whole buffer length, and each content byte written advances it by one.
      this.maximum_progress2 = Convert.ToInt32(this.Partition__lg_buf1);

      this.MajVue();
      long pointeur_base = 0;
      long pointeur_fin = 0;
      pointeur_base = this.FindSeparateur(pointeur_base, this.borne_liste_dossiers);
      // Finds the closing folder-list marker. The skip uses the file separator's length, which
      // equals the list marker's. With no closing marker, no file is created and "OK" is still
      // returned.
      pointeur_base = this.FindSeparateur(pointeur_base + this.separateur_fichiers.Length, this.borne_liste_dossiers);
      if (pointeur_base == 0L)
      {
        return "OK";
      }
      while (true)
      {
        // A record is written only if a file separator ends it, so the last record must also be
        // followed by one.
        pointeur_fin = this.FindSeparateur(pointeur_base + this.separateur_fichiers.Length, this.separateur_fichiers);
        if (pointeur_fin == 0L)
          return "OK";
        if (this.CreationUnFichier(pointeur_base, pointeur_fin) != "OK")
        {
          return "ERROR_CREATE_FILE";
        }
        pointeur_base = pointeur_fin;
      }
    }



    /// <summary>
    /// Splits one record into seven fields separated by six element markers: name, creation,
    /// modification and access dates, size, attribute word, then content up to
    /// pointeur_fichier_fin. It writes the file and then applies its attribute and timestamps.
    /// </summary>
    string CreationUnFichier(long pointeur_fichier_base, long pointeur_fichier_fin)
    {
      // Skips the 14-character marker that opens the record.
      pointeur_fichier_base += this.separateur_fichiers.Length;
      long j = 0;
      string date_creation = "";
      string date_modification = "";
      string date_acces = "";
      string taille = "";
      string atb_jointes = "";
      long pointeur1 = 0;
      long pointeur2 = 0;
      long pointeur3 = 0;
      long pointeur4 = 0;
      long pointeur5 = 0;
      long pointeur6 = 0;

      // Each search starts one byte past the previous marker, so the six markers are found in
      // order.
      pointeur1 = this.FindSeparateur(pointeur_fichier_base, this.separateur_elements_fichiers);
      pointeur2 = this.FindSeparateur(pointeur1 + 1, this.separateur_elements_fichiers);
      pointeur3 = this.FindSeparateur(pointeur2 + 1, this.separateur_elements_fichiers);
      pointeur4 = this.FindSeparateur(pointeur3 + 1, this.separateur_elements_fichiers);
      pointeur5 = this.FindSeparateur(pointeur4 + 1, this.separateur_elements_fichiers);
      pointeur6 = this.FindSeparateur(pointeur5 + 1, this.separateur_elements_fichiers);

      string nm_fich = "";
      // Bytes map to chars one to one, so names are read as single-byte text.
      for (j = pointeur_fichier_base; j < pointeur1; j++)
      {
        nm_fich += Convert.ToChar(this.Partition__buf1[j]);
      }
      nm_fich = this.ModificationNomDossier(nm_fich);

      this.text_progress3 = nm_fich;

      this.MajVue();

      for (j = pointeur1 + this.separateur_elements_fichiers.Length; j < pointeur2; j++)
      {
        date_creation += Convert.ToChar(this.Partition__buf1[j]);
      }
      for (j = pointeur2 + this.separateur_elements_fichiers.Length; j < pointeur3; j++)
      {
        date_modification += Convert.ToChar(this.Partition__buf1[j]);
      }
      for (j = pointeur3 + this.separateur_elements_fichiers.Length; j < pointeur4; j++)
      {
        date_acces += Convert.ToChar(this.Partition__buf1[j]);
      }
      for (j = pointeur4 + this.separateur_elements_fichiers.Length; j < pointeur5; j++)
      {
        taille += Convert.ToChar(this.Partition__buf1[j]);
      }
      for (j = pointeur5 + this.separateur_elements_fichiers.Length; j < pointeur6; j++)
      {
        atb_jointes += Convert.ToChar(this.Partition__buf1[j]);
      }

      // Rejects names that resolve outside the extraction folder. It then checks that the file can
      // be created by creating and deleting it, returning ERROR_CREATE_FILE on any failure.
      try
      {
        if (!this.DansDossierExtraction(nm_fich))
          return "ERROR_CREATE_FILE";
        FileStream fs = File.Open(nm_fich, FileMode.Create, FileAccess.ReadWrite);
        fs.Close();
        File.Delete(nm_fich);
      }
      catch (Exception)
      {
        return "ERROR_CREATE_FILE";
      }



      Stream s = File.Open(nm_fich, FileMode.OpenOrCreate);
      s.SetLength(0);
      long cpt2 = 0;
      long cpt1 = 0;

      // Content length divided by 1 000 000 gives the repaint interval, as in the load loop; under
      // 1 000 000 bytes the view is repainted after each byte.
      long modulo = (pointeur_fichier_fin - pointeur6 - this.separateur_elements_fichiers.Length) / 1000000;
      long modulo_prog2 = this.Partition__lg_buf1 / 1000000;

      this.progress3 = 0;
      this.maximun_progress3 = Convert.ToInt32( pointeur_fichier_fin - pointeur6 - this.separateur_elements_fichiers.Length );
      
      this.MajVue();


      try
      {
      // Content starts just after the sixth element marker and ends before the closing file
      // separator.
      for (j = pointeur6 + this.separateur_elements_fichiers.Length; j < pointeur_fichier_fin; j++)
      {

        s.WriteByte(Partition__buf1[j]);

        this.progress3++;
        cpt2++;
        if (cpt2 >= modulo)
        {
          cpt2 = 0;
          this.MajVue();
        }
        this.progress2++;
        cpt1++;
        if (cpt1 >= modulo_prog2)
        {
          cpt1 = 0;
          this.MajVue();
        }

      }
      }
      finally { s.Close(); }


      // Only these six words set an attribute; any other word leaves the file's attributes as
      // created.
      if (atb_jointes == "normal")
        File.SetAttributes(nm_fich, FileAttributes.Normal);
      if (atb_jointes == "readOnly")
        File.SetAttributes(nm_fich, FileAttributes.ReadOnly);
      if (atb_jointes == "hidden")
        File.SetAttributes(nm_fich, FileAttributes.Hidden);
      if (atb_jointes == "system")
        File.SetAttributes(nm_fich, FileAttributes.System);
      if (atb_jointes == "directory")
        File.SetAttributes(nm_fich, FileAttributes.Directory);
      if (atb_jointes == "archive")
        File.SetAttributes(nm_fich, FileAttributes.Archive);


      // Dates are parsed with Convert.ToDateTime in the current culture and applied as UTC. A
      // value that fails to parse or apply is skipped without affecting the result.
      try
      {
        File.SetCreationTimeUtc(nm_fich, Convert.ToDateTime(date_creation));
      }
      catch (Exception)
      {
      }
      try
      {
        File.SetLastWriteTimeUtc(nm_fich, Convert.ToDateTime(date_modification));
      }
      catch (Exception)
      {
      }
      try
      {
        File.SetLastAccessTimeUtc(nm_fich, Convert.ToDateTime(date_acces));
      }
      catch (Exception)
      {
      }

      return "OK";

    }


    // un nom lu dans l'archive ne doit mener qu'au dossier d'extraction ou dessous
    bool DansDossierExtraction(string path)
    {
      // Both paths are made absolute first, so ".." segments are resolved before comparing.
      string racine = Path.GetFullPath(this.nm_dossier_extration);
      string chemin = Path.GetFullPath(path);
      // The separator after the root rejects a sibling such as "D:\Out\Photos2" for root
      // "D:\Out\Photos"; the comparison is case-sensitive.
      return chemin == racine || chemin.StartsWith(racine + Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Deletes the archive file, ignoring any error.
    /// </summary>
    void SuppressionDossierVerrouille(string path)
    {
      try
      {
        File.Delete(path);
      }
      catch (System.Exception)
      {
      }

    }


    /// <summary>
    /// Builds the code string from a protocol-specific prefix literal, the transformed password and
    /// a fixed suffix literal. An unknown protocol adds no prefix.
    /// </summary>
    void CreationCodeWinSesameDat(string protocole)
    {
      string txt = "";
      if (protocole == "TripleDES")
      {
        txt += "TripleDES_$:rf$eagm*a($e^t*($'t'^g*zae$^gma*'($^g:*$^reag*q$^rehgl*q$re^hl*qe$r^hl";
      }
      if (protocole == "DES")
      {
        txt += "DES_______$:rf$eagm*a($e^t*($'t'^g*zae$^gma*'($^g:*$^reag*q$^rehgl*q$re^hl*qe$r^hl";
      }
      if (protocole == "AES")
      {
        txt += "AES_______$:rf$eagm*a($e^t*($'t'^g*zae$^gma*'($^g:*$^reag*q$^rehgl*q$re^hl*qe$r^hl";
      }
      txt += this.CryptagePassword(this.password);
      txt += "oitgbvj'çà_(gIU8998H\tzjchp\tz_çuàçze_cjé\t$ù!$^cez$^cx$ùd$xù$zeùcx$ze";
      this.code_winsesame_dat = txt;

    }

    /// <summary>
    /// Empty until DeverrouillageDossier has reached its final steps.
    /// </summary>
    public string GetCodeWinSesame()
    {
      return this.code_winsesame_dat;
    }


    void CreationFichierDat(string path)
    {

    }






    /// <summary>
    /// Reverses the password and then adds 127 to each char's low byte, wrapping within 0..255. For
    /// example, "ab" becomes "ba", then chars 225 and 224.
    /// </summary>
    string CryptagePassword(string pass)
    {
      string pass_inverse = "";
      string pass_decale = "";

      int j = 0;

      while (j < pass.Length)
      {
        pass_inverse += pass[pass.Length - 1 - j];
        j++;
      }
      j = 0;
      while (j < pass.Length)
      {
        byte car = (byte)pass_inverse[j];
        // Byte arithmetic wraps here, e.g. 200 + 127 gives 71.
        car += 127;
        pass_decale += Convert.ToChar(car);
        j++;
      }
      return pass_decale;
    }


    /// <summary>
    /// Returns false only for a path of the form "X:\" with an uppercase drive letter whose free
    /// space is at most buffer length plus 10 000. For a 50 000-byte buffer, more than 60 000 bytes
    /// must be free. Any other path form returns true without checking.
    /// </summary>
    bool VerrificationEspaceDisque(string path)
    {

      this.ModificationNomDossier(path);


      if (path[0] < 'A' || path[0] > 'Z')
      {
        return true;
      }
      if (path[1] != ':')
      {
        return true;
      }
      if (path[2] != '\\')
      {
        return true;
      }
      DriveInfo di = new DriveInfo(path);
      if (di.TotalFreeSpace > this.Partition__lg_buf1 + 10000)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Asks the user for a location through a save dialog and returns the folder of the chosen file
    /// name, or "no_directory_selected" on cancel.
    /// </summary>
    string GetPathDeRemplacement(string path_d_origine)
    {
      System.Windows.Forms.SaveFileDialog filedial = new System.Windows.Forms.SaveFileDialog();
      filedial.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      filedial.Filter = "blank_mark (*.mkses)|*.mkses";
      filedial.FilterIndex = 2;
      filedial.DefaultExt = "mkses";
      filedial.FileName = "blank.mkses";
      if (filedial.ShowDialog() == DialogResult.OK)
      {
        FileInfo fi = new FileInfo(filedial.FileName);
        return fi.DirectoryName;
      }
      else
      {
        return "no_directory_selected";
      }
      
    }

    /// <summary>
    /// Returns the shortest '*'-terminated entry, keeping the first on ties; an empty list or one
    /// with no '*' gives "".
    /// </summary>
    string GetPathLePlusCourDansListeDossiers(string liste_dossiers)
    {
      int lgmin = 1000000;
      string liste_min = "";
      string tmp1 = "";
      for (int j = 0; j < liste_dossiers.Length; j++)
      {
        if (liste_dossiers[j] != '*')
        {
          tmp1 += liste_dossiers[j];
        }
        else
        {
          if (tmp1.Length < lgmin)
          {
            liste_min = tmp1;
            lgmin = liste_min.Length;
          }
          tmp1 = "";
        }
      }
      return liste_min;
    }


    /// <summary>
    /// Writes at the cursor and advances it; a write past the array end throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void Partition__AddData(byte data)
    {
      this.Partition__buf1[this.Partition__point_buf1] = data;
      this.Partition__point_buf1++;
    }

    /// <summary>
    /// Decrypts the whole input file into the output file. The bytes are read in one go and written
    /// through a CryptoStream that decrypts on write; closing it flushes the final block. Errors in
    /// read, write and close are ignored, and bar 2 steps from 10 to 90.
    /// </summary>
    private void DecryptFileTripleDES(string sInputFilename, string sOutputFilename, string sKey, string canal)
    {
      int temps_sleep = 10;

      this.progress2 = 10;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      // A 16-character key gives 16 key bytes and an 8-character IV matches the 64-bit block.
      sKey = Hachage(sKey, 16);
      canal = Hachage(canal, 8);

      FileStream fileStream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
      FileStream fileStream2 = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
      TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();

      this.progress2 = 20;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      tripleDESCryptoServiceProvider.BlockSize = 64;
      tripleDESCryptoServiceProvider.KeySize = 192;
      // ASCII encoding turns any char above 127 from Hachage into '?', so the key bytes depend on
      // this step.
      tripleDESCryptoServiceProvider.Key = System.Text.Encoding.ASCII.GetBytes(sKey);


      tripleDESCryptoServiceProvider.IV = System.Text.Encoding.ASCII.GetBytes(canal);



      this.progress2 = 30;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      

      ICryptoTransform transform = tripleDESCryptoServiceProvider.CreateDecryptor();


      // Write mode over the output stream means plaintext lands in fileStream2 as ciphertext is
      // written.
      CryptoStream cryptoStream = new CryptoStream(fileStream2, transform, CryptoStreamMode.Write);


      this.progress2 = 40;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      byte[] buffer = new byte[fileStream.Length];
      try
      {
        fileStream.Read(buffer, 0, buffer.Length);

      }
      catch (System.Exception)
      {
      }

      this.progress2 = 50;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      try
      {
        cryptoStream.Write(buffer, 0, buffer.Length);
      }
      catch (System.Exception)
      {
      }



      this.progress2 = 60;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        // Closing the CryptoStream decrypts the final block and writes it out.
        cryptoStream.Close();
      }
      catch (System.Exception)
      {
      }


      this.progress2 = 70;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 80;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream2.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 90;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
    }

    /// <summary>
    /// Same flow as DecryptFileTripleDES, with an 8-byte DES key and an 8-byte IV.
    /// </summary>
    private void DecryptFileDES(string sInputFilename, string sOutputFilename, string sKey, string canal)
    {
      int temps_sleep = 10;

      this.progress2 = 10;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      sKey = Hachage(sKey, 8);
      canal = Hachage(canal, 8);

      FileStream fileStream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
      FileStream fileStream2 = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
      DESCryptoServiceProvider desCryptoServiceProvider = new DESCryptoServiceProvider();

      this.progress2 = 20;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      desCryptoServiceProvider.BlockSize = 64;
      desCryptoServiceProvider.KeySize = 64;
      desCryptoServiceProvider.Key = System.Text.Encoding.ASCII.GetBytes(sKey);


      desCryptoServiceProvider.IV = System.Text.Encoding.ASCII.GetBytes(canal);



      this.progress2 = 30;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      ICryptoTransform transform = desCryptoServiceProvider.CreateDecryptor();


      CryptoStream cryptoStream = new CryptoStream(fileStream2, transform, CryptoStreamMode.Write);


      this.progress2 = 40;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      byte[] buffer = new byte[fileStream.Length];
      try
      {
        fileStream.Read(buffer, 0, buffer.Length);

      }
      catch (System.Exception)
      {
      }

      this.progress2 = 50;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      try
      {
        cryptoStream.Write(buffer, 0, buffer.Length);
      }
      catch (System.Exception)
      {
      }



      this.progress2 = 60;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        cryptoStream.Close();
      }
      catch (System.Exception)
      {
      }


      this.progress2 = 70;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 80;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream2.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 90;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
    }

    /// <summary>
    /// Derives a string of exactly size chars from str, so it can serve as key or IV bytes. It
    /// first stretches or folds str to that length, then XORs it with a mask made from its char
    /// sum.
    /// </summary>
    static string Hachage(string str, long size)
    {

      int t1;
      // Stretches by repeating from the start, e.g. "abc" with size 8 becomes "abcabcab".
      if (str.Length < size)
      {
        t1 = 0;
        while (str.Length < size)
        {
          str = str + str[t1];
          t1 += 1;
          if (t1 >= str.Length)
          {
            t1 = 0;
          }
        }
      }

      // Folds by averaging chars into size slots in turn. For example, "abcd" with size 2 gives
      // slot0 = (97+0)/2 = 48, slot1 = (98+0)/2 = 49, then slot0 = (99+48)/2 = 73 and slot1 =
      // (100+49)/2 = 74, so the result is "IJ".
      if (str.Length > size)
      {
        byte[] st_out = new byte[size];

        int t2 = 0;
        for (int t3 = 0; t3 < str.Length; t3++)
        {
          int octet_calc = ((byte)str[t3] + st_out[t2]) / 2;
          st_out[t2] = Convert.ToByte(octet_calc);

          t2 += 1;
          if (t2 >= size)
          {
            t2 = 0;
          }
        }


        str = "";
        for (int t4 = 0; t4 < size; t4++)
        {
          str += Convert.ToChar(st_out[t4]);
        }
      }


      // The sum of char codes seeds the mask.
      long nombre = 0;
      int t5;
      for (t5 = 0; t5 < str.Length; t5++)
      {
        nombre += str[t5];
      }

      string nombre_convert = Convert.ToString(nombre);


      // Appends base-10 and natural logs of the sum divided by 1 to 5, using integer division,
      // each rounded to 10 decimals.
      for (t5 = 1; t5 < 6; t5++)
      {
        nombre_convert += Convert.ToString(Math.Round(Math.Log10(nombre / t5), 10));
        nombre_convert += Convert.ToString(Math.Round(Math.Log(nombre / t5), 10));
      }
      // Only digits are kept by the next step, so any separator or other char left here is
      // dropped.
      nombre_convert = nombre_convert.Replace(".", "");

      string tmp1 = "";
      // Replaces each digit with a fixed char, giving the mask.
      for (t5 = 0; t5 < nombre_convert.Length; t5++)
      {
        if (nombre_convert[t5] == '0') tmp1 += '@';
        if (nombre_convert[t5] == '1') tmp1 += '+';
        if (nombre_convert[t5] == '2') tmp1 += 'A';
        if (nombre_convert[t5] == '3') tmp1 += 'h';
        if (nombre_convert[t5] == '4') tmp1 += '=';
        if (nombre_convert[t5] == '5') tmp1 += 'z';
        if (nombre_convert[t5] == '6') tmp1 += '7';
        if (nombre_convert[t5] == '7') tmp1 += '$';
        if (nombre_convert[t5] == '8') tmp1 += '£';
        if (nombre_convert[t5] == '9') tmp1 += 'W';
      }
      nombre_convert = tmp1;


      string tmp2 = "";
      int ct = 0;
      // XOR with the repeating mask keeps the length at size. A zero result becomes '_' so that no
      // NUL char appears.
      for (int t6 = 0; t6 < str.Length; t6++)
      {
        if (ct >= nombre_convert.Length)
        {
          ct = 0;
        }
        int xor_result = (byte)str[t6] ^ Convert.ToByte(nombre_convert[ct]);
        if (xor_result != 0)
        {
          tmp2 += Convert.ToChar(xor_result);
        }
        else
        {
          tmp2 += '_';
        }
        ct += 1;
      }

      return tmp2;
    }



    /// <summary>
    /// Same flow as DecryptFileTripleDES, using Rijndael with a 128-bit block, a 32-byte key and a
    /// 16-byte IV.
    /// </summary>
    private void DecryptFileAES(string sInputFilename, string sOutputFilename, string sKey, string canal)
    {

      int temps_sleep = 10;

      this.progress2 = 10;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      sKey = Hachage(sKey, 32);
      canal = Hachage(canal, 16);

      FileStream fileStream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
      FileStream fileStream2 = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
      Rijndael rijndael = Rijndael.Create();

      this.progress2 = 20;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      rijndael.BlockSize = 128;
      rijndael.KeySize = 256;
      rijndael.Key = System.Text.Encoding.ASCII.GetBytes(sKey);


      rijndael.IV = System.Text.Encoding.ASCII.GetBytes(canal);



      this.progress2 = 30;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      // The mode and padding are left at the provider's defaults.
      ICryptoTransform transform = rijndael.CreateDecryptor();


      CryptoStream cryptoStream = new CryptoStream(fileStream2, transform, CryptoStreamMode.Write);


      this.progress2 = 40;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      byte[] buffer = new byte[fileStream.Length];
      try
      {
        fileStream.Read(buffer, 0, buffer.Length);

      }
      catch (System.Exception)
      {
      }

      this.progress2 = 50;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);


      try
      {
        cryptoStream.Write(buffer, 0, buffer.Length);
      }
      catch (System.Exception)
      {
      }



      this.progress2 = 60;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        cryptoStream.Close();
      }
      catch (System.Exception)
      {
      }


      this.progress2 = 70;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 80;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);

      try
      {
        fileStream2.Close();
      }
      catch (System.Exception)
      {
      }

      this.progress2 = 90;
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
      this.MajVue();
      System.Threading.Thread.Sleep(temps_sleep);
    }




  }
}
