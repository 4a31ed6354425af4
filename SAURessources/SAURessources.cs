/*
 * Builds a fixed table of 151 interface texts for one language and hands them out by number. The
 * constructor compares the given name with a set of spellings and fills the private array from the
 * matching block. Each block writes its entries strictly in order through its own running counter.
 * GetRessource then reads that array behind a bounds check, and GetListeLanguage supplies names a
 * caller can pass back to the constructor. Nothing changes the array after construction, so
 * showing another language means creating a new instance.
 */
using System;

namespace SAURessources
{
	/// <summary>
	/// Holds the on-screen texts of one language, chosen once in the constructor and fetched by
	/// number. The same number means the same text in every language, so callers can use it without
	/// knowing which language was loaded.
	/// </summary>
	public class SAURessources
	{
		//nombre de ressources
		private string[] buf; //buf ne contient que les ressources de la langue en cours
		/// <summary>
		/// Every language block fills exactly this many entries, numbered 0 to 150. Adding a text
		/// means raising this count and appending the new entry at the same number in all four
		/// blocks. Writing more entries than this throws IndexOutOfRangeException in the
		/// constructor. Writing fewer leaves the tail null.
		/// </summary>
		private int nb_ressources = 151;

		/// <summary>
		/// Picks the language by exact, case-sensitive string comparison. No block ever matches
		/// more than one name, so at most one block runs even though they are separate ifs. A name
		/// that matches no block, or a null name, leaves every entry null. GetRessource then
		/// returns null, not an empty text, for every number from 0 to 150.
		/// </summary>
		public SAURessources(string language)
		{
			// The array starts with every entry null. Each language block overwrites all of them,
			// so nothing from another language ever remains.
			buf=new string[nb_ressources];
			// Both the unaccented and the accented spelling select French. The accented one is the
			// spelling GetListeLanguage offers.
			if (language=="Francais" || language=="Français")
			{
				// The number of each text is its position in this sequence, not the trailing
				// comment. Inserting or removing a line shifts every later text to a new number in
				// this language only, while the other blocks keep the old numbering.
				int num_res=0;
// Entries 1 and 2 hold the language code and the language's own name. The name at 2 matches the
// string that selects this block.
buf[num_res]="---";num_res++; //0
// Entry 1 holds a two-letter code: FR here, and EN, ES or PT in the other blocks. GetRessource(1)
// therefore tells a caller which block was loaded, and returns null when none matched.
buf[num_res]="FR";num_res++; // 1
buf[num_res]="Français";num_res++;//2
// Entries 3 and 4 are empty strings in all four blocks. These numbers return "" rather than null
// whenever any language matched.
buf[num_res]="";num_res++;//3
buf[num_res]="";num_res++;//4
// The trailing colon is part of each label's text. French stores it with a space before it,
// English without, so each language carries its own punctuation and spacing at the same number.
buf[num_res]="Dossier de sauvegarde :";num_res++; //5
buf[num_res]="Liste des dossiers à sauvegarder :";num_res++;//6
buf[num_res]="Planification :";num_res++;//7
buf[num_res]="Connexion :";num_res++;//8
buf[num_res]="Vitesse :";num_res++;//9
buf[num_res]="Moteur :";num_res++;//10
buf[num_res]="Historique :";num_res++;//11
buf[num_res]="Progression :";num_res++;//12
// Some numbers hold the same words as others: 14 and 71 both read Ajouter, and 15 and 72 both read
// Supprimer. Each number is a separate string, so editing one leaves its twin unchanged.
buf[num_res]="Parcourir";num_res++;//13
buf[num_res]="Ajouter";num_res++;//14
buf[num_res]="Supprimer";num_res++;//15
buf[num_res]="Restaurer"; num_res++;//16
buf[num_res]="Recréer"; num_res++;//17
buf[num_res]="Ouvrir le dossier"; num_res++;//18
buf[num_res]="Ouvrir la sauvegarde";num_res++;//19
buf[num_res]="Purger la sauvegarde"; num_res++;//20
buf[num_res]="Maintenant";num_res++;//21
buf[num_res]="Démarrer";num_res++;//22
buf[num_res]="Arrêter";num_res++;//23
buf[num_res]="Options";num_res++;//24
buf[num_res]="Fermer";num_res++;//25
buf[num_res]="Seulement les :";num_res++;//26
// The seven weekdays sit at consecutive numbers, Monday at 27 through Sunday at 33, in the same
// order in French and English. Swapping two of these lines would change which day each number
// yields.
buf[num_res]="Lundi";num_res++;//27
buf[num_res]="Mardi";num_res++;//28
buf[num_res]="Mercredi";num_res++;//29
buf[num_res]="Jeudi";num_res++;//30
buf[num_res]="Vendredi";num_res++;//31
buf[num_res]="Samedi";num_res++;//32
buf[num_res]="Dimanche";num_res++;//33
buf[num_res]="Au démarrage de l'ordinateur";num_res++;//34
buf[num_res]="Manuellement";num_res++;//35
buf[num_res]="Dernière sauvegarde";num_res++;//36
// Long messages such as 37 and 38 are stored whole, sentence punctuation included. They hold no
// markers, so they read exactly as written.
buf[num_res]="Selectionnez le dossier où sera stockée la sauvegarde ou créez le s'il n'existe pas. Le dossier choisi ne doit pas être utilisé pour autre chose que la sauvegarde.";num_res++;//37
buf[num_res]="Selectionnez un dossier à sauvegarder. Tous les fichiers contenus dans ce dossier et ses sous-dossiers seront sauvegardés.";num_res++;//38
buf[num_res]="Voulez-vous supprimer la sauvegarde de ce dossier? La suppression est définitive.";num_res++;//39
buf[num_res]="Suppression des fichiers sauvegardés";num_res++;//40
buf[num_res]="Veuillez selectionner un dossier.";num_res++;//41
// Entry 42 is one of the longest texts. Length does not matter to storage, since every entry is an
// independent string. Only its position in the sequence fixes its number.
buf[num_res]="ATTENTION : Cette fonction va supprimer totalement la sauvegarde actuelle et en recréer une nouvelle. N'utilisez cette fonction que si vous êtes sûr que vos fichiers sont à jour. Tous les fichiers qui ont été supprimés de votre ordinateur depuis la denière sauvegarde seront définitivement perdus. Voulez-vous purger la sauvegarde maintenant?";num_res++;//42
buf[num_res]="Demande de confirmation :";num_res++;//43
buf[num_res]="Restaurer la totalité du dossier.";num_res++;//44
buf[num_res]="Seulement les fichiers perdus ou non à jour.";num_res++;//45
buf[num_res]="Selectionner manuellement les fichiers.";num_res++;//46
// Entries 47 and 48 frame a number of minutes: 47 goes before it and 48 after it. Entry 48 is the
// same text in French and English.
buf[num_res]="Toutes les :";num_res++;//47
buf[num_res]="min.";num_res++;//48
buf[num_res]="Aux horaires :";num_res++;//49
// Entries 50 to 54 are section names. Entry 143 repeats the text of 50 with a colon added, as a
// separate number in each language.
buf[num_res]="Compression et cryptage"; num_res++;//50
buf[num_res]="Langue"; num_res++;//51
buf[num_res]="Activation"; num_res++; //52
buf[num_res]="Mises à jour";num_res++;//53
buf[num_res]="Types de fichiers";num_res++;//54
// The format names in parentheses, gz in 55 and AES in 56, are the same in both filled languages.
// Only the surrounding words are translated.
buf[num_res]="Compresser les fichiers sauvegardés(gz)";num_res++;//55
buf[num_res]="Crypter les fichiers sauvegardés (AES)";num_res++;//56
// The eight-character minimum appears here and again in 108, as plain text only. Nothing in this
// class checks a password length. Changing that figure means editing both numbers in every filled
// block.
buf[num_res]="Mot de passe (min 8 carac.) :";num_res++;//57
buf[num_res]="Confirmation :";num_res++;//58
buf[num_res]="Vérifier";num_res++;//59
buf[num_res]="Choix de la langue :";num_res++;//60
// Entries 61 and 74 hold the same word in each language, and so do 59 and 64. They stay separate
// numbers, each read on its own.
buf[num_res]="Valider";num_res++;//61
buf[num_res]="Détection automatique des mises à jour et nouvelles versions.";num_res++;//62
buf[num_res]="Vérifier maintenant :";num_res++;//63
buf[num_res]="Vérifier";num_res++;//64
buf[num_res]="Identifant :";num_res++;//65
buf[num_res]="Clef de débridage :";num_res++;//66
buf[num_res]="Informations système :";num_res++;//67
// Entries 68 and 69 are the two values of one capitalised status pair. In French, 149 differs from
// 68, while in English the two hold the same word.
buf[num_res]="ACTIVE";num_res++;//68
buf[num_res]="NON ACTIVE";num_res++;//69
buf[num_res]="Liste des types de fichiers à ne pas sauvegarder :";num_res++;//70
buf[num_res]="Ajouter";num_res++;//71
buf[num_res]="Supprimer";num_res++;//72
buf[num_res]="Annuler";num_res++;//73
buf[num_res]="Valider";num_res++;//74
buf[num_res]="Selection d'un fichier à restaurer :";num_res++;//75
buf[num_res]="Planification :";num_res++;//76
// Entry 77 only describes the HH:MM format to the reader. No time is parsed or checked anywhere in
// this class.
buf[num_res]="Entrez les horaires au format HH:MM";num_res++;//77
// The 1 to 10 range in 78 is text alone. This class enforces no limit on any value.
buf[num_res]="De 1 à 10";num_res++;//78
buf[num_res]="Opération terminée.";num_res++;//79
// This date-order pattern differs per language: French gives day, month, year ("D M Y H:m"),
// English gives month, day, year ("M D Y H:m"). Keep the letters and spacing as written in each
// language.
buf[num_res]="D M Y H:m";num_res++;//80
// Entries 81 and 82 are the two opposite choices for how the file-type list introduced at 70 is
// applied.
buf[num_res]="Sauvegarder uniquement les types de fichiers de la liste";num_res++;//81
buf[num_res]="Ne pas sauvegarder les types de fichiers de la liste";num_res++;//82
buf[num_res]="Vérification réussie.";num_res++;//83
buf[num_res]="ERREUR : Mot de passe incorrect.";num_res++;//84
buf[num_res]="Il est conseillé de vérifier régulièrement le mot de passe de la sauvegarde.";num_res++;//85
buf[num_res]="Plus d'infos...";num_res++;//86
buf[num_res]="Si votre ordinateur est trop ralenti pendant les sauvegardes automatiques en arrière plan; choisissez une vitesse de sauvegarde inférieure. Ce paramètre n'agit pas sur les sauvegardes manuelles qui s'effectuent toujours à la vitesse maximum.";num_res++;//87
buf[num_res]="Afin de pouvoir effectuer la mise à jour; le moteur de sauvegarde va être arrêté et le programme va se fermer. Une page internet va s'afficher dans votre navigateur internet. Suivez les instructions fournies sur cette page pour effectuer la mise à jour. Si une sauvegarde est en cours; attendez quelle soit terminée pour effectuer la mise à jour.";num_res++;//88
buf[num_res]="Une mise à jour ou une nouvelle version du programme est disponible. Voulez-vous installer cette mise à jour maintenant?";num_res++;//89
buf[num_res]="Votre version est à jour.";num_res++;//90
// The figure and notice inside 91 are fixed text. Changing them means editing that number in each
// filled block.
buf[num_res]="Procédure d'activation automatique de logiciels PAC version 5.2 Copyright LordeFen.";num_res++;//91
buf[num_res]="Activation automatique :";num_res++;//92
buf[num_res]="Identifiant de l'ordinateur :";num_res++;//93
buf[num_res]="Vérification de la connectivité veuillez patienter ...";num_res++;//94
buf[num_res]="Patientez...";num_res++;//95
buf[num_res]="Connecté au serveur d'activation.";num_res++;//96
buf[num_res]="Entrez ici votre jeton d'activation :";num_res++;//97
buf[num_res]="Activation manuelle :";num_res++;//98
buf[num_res]="Entrez ici la clef d'activation qui vous a été fournie :";num_res++;//99
buf[num_res]="Impossible de vérifier pour l'instant. Soit vous n'êtes pas connecté soit le serveur n'est pas disponible. Connectez votre ordinteur ou réessayez plus tard.";num_res++;//100
buf[num_res]="Une mise à jour est disponible. Voulez-vous vous connecter au site internet pour installer cette mise à jour maintenant?";num_res++;//101
buf[num_res]="Suppression de la sauvegarde.";num_res++;//102
buf[num_res]="Les changements demandés nécessitent la suppression de la sauvegarde actuelle et la création d'une nouvelle sauvegarde. Assurez-vous que vos fichiers sont à jour. Voulez-vous continuer?";num_res++;//103
buf[num_res]="Le mot de passe ne peut être vérifié que s'il a déjà été utilisé.";num_res++;//104
buf[num_res]="Ce dossier n'existe pas dans cette sauvegarde.";num_res++;//105
buf[num_res]="Mot de passe invalide.";num_res++;//106
buf[num_res]="Le mot de passe et la confirmation du mot de passe sont différents.";num_res++;//107
buf[num_res]="Le mot de passe doit contenir au moins 8 caratères.";num_res++;//108
// Entry 109 is identical in French and English. Any block that leaves it empty returns "" for this
// title-like text.
buf[num_res]="LordeFen : WinSauvegarde";num_res++;//109
// The "#" and "$" markers are part of the stored text. This class never fills them in, so a
// translation has to keep them in the same form.
buf[num_res]="Version actuelle : # - $";num_res++;//110
// Entry 111 carries only the "#" marker, while 110 carries both "#" and "$". The two entries use
// the markers differently, so each translation keeps exactly the markers its own entry had.
buf[num_res]="Copyright LordeFen 2002-#";num_res++;//111
// Entry 112 is the same in French and English. Entries 113 and 124 differ between the two blocks
// in a language part of the text, so each language points to its own page.
buf[num_res]="www.softvendor.example";num_res++;//112
buf[num_res]="http://www.softvendor.example/fr/";num_res++;//113
// Entries 114 to 116 begin with a space, and 117 to 119 are a single space. The space is part of
// the text and has to stay when translating.
buf[num_res]=" Demo";num_res++;//114
// Entries 114 to 116 are a set of three edition labels, each with its leading space. The word for
// 116 is spelled differently in French and English, so it has to be checked per language.
buf[num_res]=" Classic";num_res++;//115
buf[num_res]=" Professionnel";num_res++;//116
buf[num_res]=" ";num_res++;//117
buf[num_res]=" ";num_res++;//118
buf[num_res]=" ";num_res++;//119
// Entries 120 and 125 are empty strings in French and English. Like 3 and 4, they return "" rather
// than null.
buf[num_res]="";num_res++;//120
// Entries 121 to 123 describe three engine states in turn: starting, standby and stopping. Entry
// 144 is the separate stop wording.
buf[num_res]="Démarrage du moteur de sauvegarde...";num_res++;//121
buf[num_res]="Moteur de sauvegarde en veille."; num_res++;//122
buf[num_res]="Arrêt du moteur de sauvegarde...";num_res++;//123
buf[num_res]="http://www.softvendor.example/fr/winsauvegarde/achat.php";num_res++;//124
buf[num_res]="";num_res++;//125
// Entries 126 to 129 are four different activation failure messages. Each number stands for one
// outcome, so they must not be reordered.
buf[num_res]="ECHEC de connexion. Veuilez réessayer ou activer manuellement.";num_res++;//126
buf[num_res]="Erreur de saisie dans votre jeton d'activation.";num_res++;//127
buf[num_res]="Ce jeton n'est pas valable pour ce programme ou cette version. Veuillez contacter le fournisseur du programme pour obtenir un jeton d'activation valable.";num_res++;//128
buf[num_res]="Ce jeton d'activation est épuisé. Veuillez contacter le fournisseur du programme pour obtenir un nouveau jeton d'activation."; num_res++;//129
// Entries 130 to 132 form a heading, an introduction and one limitation line. The 100 Ko figure in
// 132 is text only, and nothing here enforces a file size.
buf[num_res]="Vous utilisez actuellement ce programe en version DEMO :"; num_res++;//130
buf[num_res]="Cette version subit les limitations suivantes :"; num_res++;//131
buf[num_res]="Pas de sauvegarde de fichiers de plus de 100 Ko."; num_res++;//132
// Entry 133 is the bare word without a colon, while 8 holds the same word with a colon. Callers
// pick the form they need by number.
buf[num_res]="Connexion"; num_res++;//133
buf[num_res]="Envoyer";num_res++;//134
buf[num_res]="Enregistrer";num_res++;//135
// Entry 136 asks a question, and 137 and 138 are the two answers offered in the same group.
buf[num_res]="Voulez-vous vous procurer une version complète du programme maintenant?"; num_res++;//136
buf[num_res]="Acheter la version complète"; num_res++;//137
buf[num_res]="Continuer la démo"; num_res++;//138
buf[num_res]="Le cryptage et la compression ne sont pas disponibles dans cette version."; num_res++;//139
buf[num_res]="Cette version ne permet pas les sauvegardes aspirantes. Vous ne pouvez sauvegerder que des dossiers locaux. Pour sauvegarder des dossiers à partir du reseau; vous devez utiliser une version Professionnelle ou Serveur.";num_res++;//140
buf[num_res]="Ce moteur de sauvegarde ne peut pas fonctionner avec la version installée du programme. Veuillez reinstaller le programme.";num_res++;//141
buf[num_res]="Fermeture des dossiers et fichers protégés par WinSesame."; num_res++;//142
buf[num_res]="Compression et cryptage :"; num_res++;//143
buf[num_res]="Arrêter le moteur de sauvegarde.";num_res++;//144
buf[num_res]="WinSauvegarde : Moteur de sauvegarde automatique.";num_res++;//145
// Entries 146 to 150 are short capitalised status words, and 150 is the last slot of the array.
buf[num_res]="PATIENTEZ";num_res++;//146
buf[num_res]="CONNECTE";num_res++;//147
buf[num_res]="DECONNECTE";num_res++;//148
buf[num_res]="ACTIF";num_res++;//149
// After this line num_res equals 151, the array length, which shows that the block wrote every
// slot from 0 to 150.
buf[num_res]="ARRETE";num_res++;//150
			}
			// An empty language name also selects English, as does the exact name "English".
			if (language=="English" || language=="")
			{
				// Each block declares its own num_res starting at 0, so the English numbering
				// never continues from the French counter.
				int num_res=0;
// This block has to keep the same numbering as the French block. For example, number 80 is the
// date-order pattern in both, and 150 is the last entry in both.
buf[num_res]="---";num_res++; //0
// The English code at 1 mirrors FR at the same number in the French block.
buf[num_res]="EN";num_res++; // 1
buf[num_res]="English";num_res++;//2
buf[num_res]="";num_res++;//3
buf[num_res]="";num_res++;//4
// English labels end with a colon and no space before it, while 63, 67, 97 and 98 keep a space
// before the colon. Keep whatever each entry has, since the text is shown as stored.
buf[num_res]="Backup location:";num_res++; //5
buf[num_res]="List of folders to backup:";num_res++;//6
buf[num_res]="Planning:";num_res++;//7
buf[num_res]="Connection:";num_res++;//8
buf[num_res]="Speed:";num_res++;//9
buf[num_res]="Engine:";num_res++;//10
buf[num_res]="History:";num_res++;//11
buf[num_res]="Progress:";num_res++;//12
buf[num_res]="Browse";num_res++;//13
buf[num_res]="Add";num_res++;//14
buf[num_res]="Delete";num_res++;//15
buf[num_res]="Restore"; num_res++;//16
buf[num_res]="Recreate"; num_res++;//17
buf[num_res]="Open the folder"; num_res++;//18
buf[num_res]="Open the backup";num_res++;//19
buf[num_res]="Purge de backup"; num_res++;//20
buf[num_res]="Now";num_res++;//21
buf[num_res]="Start";num_res++;//22
buf[num_res]="Stop";num_res++;//23
buf[num_res]="Options";num_res++;//24
buf[num_res]="Close";num_res++;//25
buf[num_res]="Only the:";num_res++;//26
// The English weekdays keep the French order, Monday at 27 through Sunday at 33.
buf[num_res]="Monday";num_res++;//27
buf[num_res]="Tuesday";num_res++;//28
buf[num_res]="Wednesday";num_res++;//29
buf[num_res]="Thursday";num_res++;//30
buf[num_res]="Friday";num_res++;//31
buf[num_res]="Saturday";num_res++;//32
buf[num_res]="Sunday";num_res++;//33
buf[num_res]="When starting the computer";num_res++;//34
buf[num_res]="Manually";num_res++;//35
buf[num_res]="Last backup";num_res++;//36
buf[num_res]="Select the folder where the backup will be stored or create it if it does not exist. The folder selected should not be used for anything other than the backup.";num_res++;//37
buf[num_res]="Select a folder to save. All files in that folder and its subfolders will be saved.";num_res++;//38
buf[num_res]="Do you want to delete the backup of this folder? The deletion is irreversible.";num_res++;//39
buf[num_res]="Removing backup files";num_res++;//40
buf[num_res]="Please select a folder.";num_res++;//41
buf[num_res]="CAUTION: This function will completely remove the current backup and recreate a new one. Use this feature only if you are sure that your files are updated. All files that were deleted from your computer since the last backup will be lost forever. Do you want to purge the backup now?";num_res++;//42
buf[num_res]="Confirmation request:";num_res++;//43
buf[num_res]="Restore the entire folder.";num_res++;//44
buf[num_res]="Only the files lost or outdated.";num_res++;//45
buf[num_res]="Select files manually.";num_res++;//46
buf[num_res]="Every:";num_res++;//47
// The minutes suffix at 48 is the same in both filled languages.
buf[num_res]="min.";num_res++;//48
buf[num_res]="Scheduling:";num_res++;//49
buf[num_res]="Compression and encryption"; num_res++;//50
buf[num_res]="Language"; num_res++;//51
buf[num_res]="Activation"; num_res++;//52
buf[num_res]="Updates";num_res++;//53
buf[num_res]="File types";num_res++;//54
buf[num_res]="Compress backup (gz)";num_res++;//55
buf[num_res]="Encrypt backup (AES)";num_res++;//56
// The English label at 57 repeats the eight-character minimum stated again at 319.
buf[num_res]="Password (min 8 carac.):";num_res++;//57
buf[num_res]="Confirm password:";num_res++;//58
buf[num_res]="Check";num_res++;//59
buf[num_res]="Language selection:";num_res++;//60
// In English both 61 and 74 read OK, just as both read Valider in French.
buf[num_res]="OK";num_res++;//61
buf[num_res]="Automatic detection of updates and new versions.";num_res++;//62
buf[num_res]="Check Now :";num_res++;//63
buf[num_res]="Check";num_res++;//64
buf[num_res]="ID:";num_res++;//65
buf[num_res]="Unlock key:";num_res++;//66
buf[num_res]="System Information :";num_res++;//67
buf[num_res]="ACTIVE";num_res++;//68
buf[num_res]="NOT ACTIVE";num_res++;//69
buf[num_res]="List of file types not to backup:";num_res++;//70
buf[num_res]="Add";num_res++;//71
buf[num_res]="Delete";num_res++;//72
buf[num_res]="Cancel";num_res++;//73
buf[num_res]="OK";num_res++;//74
buf[num_res]="Selecting a file to restore:";num_res++;//75
buf[num_res]="Planning :";num_res++;//76
buf[num_res]="Use time format HH:MM";num_res++;//77
buf[num_res]="From 1 to 10";num_res++;//78
buf[num_res]="Finished.";num_res++;//79
// Here the order is month, day, year, against day, month, year at the same number in the French
// block.
buf[num_res]="M D Y H:m";num_res++;//80
buf[num_res]="Backup only the file types listed";num_res++;//81
buf[num_res]="Do not backup the file types listed";num_res++;//82
buf[num_res]="Successful verification.";num_res++;//83
buf[num_res]="ERROR: Incorrect password.";num_res++;//84
buf[num_res]="It is advised to regularly check the password for the backup.";num_res++;//85
buf[num_res]="More info...";num_res++;//86
buf[num_res]="If your computer is too slow for automatic backups in the background; choose a lower speed backup. This setting does not affect manual backups; which are always made at maximum speed.";num_res++;//87
buf[num_res]="To perform the update; backup engine will be shut down and the program will close. A web page will be displayed in your browser. Follow the instructions on this page to perform the update. If a backup is in progress wait a moment to perform the update.";num_res++;//88
buf[num_res]="An update or a new version of the program is available. Do you want to install this update now?";num_res++;//89
buf[num_res]="Your version is up to date.";num_res++;//90
buf[num_res]="Procedure of automatic activation of software. PAC version 5.2 Copyright LordeFen.";num_res++;//91
buf[num_res]="Automatic activation:";num_res++;//92
buf[num_res]="ID of the computer:";num_res++;//93
buf[num_res]="Check connectivity please wait...";num_res++;//94
buf[num_res]="Wait...";num_res++;//95
buf[num_res]="Connected to the activation server.";num_res++;//96
buf[num_res]="Please enter your token activation :";num_res++;//97
buf[num_res]="Manual activation :";num_res++;//98
buf[num_res]="Enter the activation key that was provided:";num_res++;//99
buf[num_res]="Can not check for now. Either you are not connected or the server is not available. Connect your computer or try again later.";num_res++;//100
buf[num_res]="An update is available. Would you like to connect to the website to install this update now?";num_res++;//101
buf[num_res]="Remove the backup.";num_res++;//102
buf[num_res]="The requested changes require the removal of the current backup and creating a new backup. Make sure your files are updated. Do you want to continue?";num_res++;//103
buf[num_res]="The password can be verified only if it has already been used.";num_res++;//104
buf[num_res]="This folder does not exist in this backup.";num_res++;//105
buf[num_res]="Invalid password.";num_res++;//106
buf[num_res]="The password and confirmation password are different.";num_res++;//107
buf[num_res]="The password must contain at least 8 characters.";num_res++;//108
buf[num_res]="LordeFen : WinSauvegarde";num_res++;//109
// Both markers stay in the same order as in French entry 110, so any later replacement of "#" and
// "$" acts the same way in either language.
buf[num_res]="Current version: # - $";num_res++;//110
buf[num_res]="Copyright LordeFen 2002-#";num_res++;//111
buf[num_res]="www.softvendor.example";num_res++;//112
// Only the language part of this text differs from French entry 113.
buf[num_res]="http://www.softvendor.example/en/";num_res++;//113
buf[num_res]=" Demo";num_res++;//114
buf[num_res]=" Classic";num_res++;//115
buf[num_res]=" Professional";num_res++;//116
buf[num_res]=" ";num_res++;//117
buf[num_res]=" ";num_res++;//118
buf[num_res]=" ";num_res++;//119
// Entry 120 is empty here as in French. Entries 117 to 119 before it are a single space, not
// empty.
buf[num_res]="";num_res++;//120
buf[num_res]="Starting the backup Engine...";num_res++;//121
buf[num_res]="Backup engine on standby."; num_res++;//122
buf[num_res]="Stopping the backup engine...";num_res++;//123
buf[num_res]="http://www.softvendor.example/en/winsauvegarde/buy.php";num_res++;//124
buf[num_res]="";num_res++;//125
buf[num_res]="FAILED to connect. Please try again or activate manually.";num_res++;//126
buf[num_res]="Input error in your activation token.";num_res++;//127
buf[num_res]="This token is not valid for this program or this version. Please contact the program vendor for a valid activation token.";num_res++;//128
buf[num_res]="This activation token is empty. Please contact the program vendor for a new activation token."; num_res++;//129
buf[num_res]="You are currently using the program in DEMO version :"; num_res++;//130
buf[num_res]="This version has the following limitations:"; num_res++;//131
buf[num_res]="No backup files larger than 100 KB"; num_res++;//132
buf[num_res]="Connection"; num_res++;//133
buf[num_res]="Send"; num_res++;//134
buf[num_res]="Save"; num_res++;//135
buf[num_res]="Would you buy a full version of the program now?"; num_res++;//136
buf[num_res]="Buy full version"; num_res++;//137
buf[num_res]="Continue demo"; num_res++;//138
buf[num_res]="Encryption and compression are not available in this version."; num_res++;//139
buf[num_res]="This version does not allow backups from the network. You can back up only local folders. To back up files from the network; you must use a version Professional or Server.";num_res++;//140
buf[num_res]="This backup engine can not operate with the installed version of the program. Please reinstall the program.";num_res++;//141
buf[num_res]="Locking WinSesame protected files and folders."; num_res++;//142
buf[num_res]="Compression and encryption:"; num_res++;//143
buf[num_res]="Stop the backup engine.";num_res++;//144
buf[num_res]="WinSauvegarde : Automatic backup engine";num_res++;//145
buf[num_res]="WAIT";num_res++;//146
buf[num_res]="CONNECTED";num_res++;//147
buf[num_res]="DISCONNECTED";num_res++;//148
// In English, 149 holds the same word as 68, while 150 holds the stopped state.
buf[num_res]="ACTIVE";num_res++;//149
// The English block ends with num_res at 151, matching the French block slot for slot.
buf[num_res]="STOPPED";num_res++;//150
			}
			// This block fills every number from 0 to 150, with 1 and 2 holding the code and name,
			// so the language can be selected and still yield an empty text rather than null at
			// every other number. This name does not appear in the list from GetListeLanguage.
			if (language=="Español")
			{

// Same numbering rule as the other blocks. A translation replaces the empty strings in place,
// without adding or removing lines.
int num_res=0;

// Entry 0 is three dashes here, as in French and English. The Portuguese block differs at this
// number.
buf[num_res]="---";num_res++; //0
buf[num_res]="ES";num_res++; // 1
buf[num_res]="Español";num_res++;//2
// From here to 150 every Spanish entry is an empty string. Filling one changes only the Spanish
// result at that number, and it should carry the meaning of the French line at the same number.
buf[num_res]="";num_res++;//3
buf[num_res]="";num_res++;//4
buf[num_res]="";num_res++; //5
buf[num_res]="";num_res++;//6
buf[num_res]="";num_res++;//7
buf[num_res]="";num_res++;//8
buf[num_res]="";num_res++;//9
buf[num_res]="";num_res++;//10
buf[num_res]="";num_res++;//11
buf[num_res]="";num_res++;//12
buf[num_res]="";num_res++;//13
buf[num_res]="";num_res++;//14
buf[num_res]="";num_res++;//15
buf[num_res]="";num_res++;//16 
buf[num_res]="";num_res++;//17 
buf[num_res]="";num_res++;//18 
buf[num_res]="";num_res++;//19
buf[num_res]="";num_res++;//20 
buf[num_res]="";num_res++;//21
buf[num_res]="";num_res++;//22
buf[num_res]="";num_res++;//23
buf[num_res]="";num_res++;//24
buf[num_res]="";num_res++;//25
buf[num_res]="";num_res++;//26
buf[num_res]="";num_res++;//27
buf[num_res]="";num_res++;//28
buf[num_res]="";num_res++;//29
buf[num_res]="";num_res++;//30
buf[num_res]="";num_res++;//31
buf[num_res]="";num_res++;//32
buf[num_res]="";num_res++;//33
buf[num_res]="";num_res++;//34
buf[num_res]="";num_res++;//35
buf[num_res]="";num_res++;//36
buf[num_res]="";num_res++;//37
buf[num_res]="";num_res++;//38
buf[num_res]="";num_res++;//39
buf[num_res]="";num_res++;//40
buf[num_res]="";num_res++;//41
buf[num_res]="";num_res++;//42
buf[num_res]="";num_res++;//43
buf[num_res]="";num_res++;//44
buf[num_res]="";num_res++;//45
buf[num_res]="";num_res++;//46
buf[num_res]="";num_res++;//47
buf[num_res]="";num_res++;//48
buf[num_res]="";num_res++;//49
buf[num_res]="";num_res++;//50 
buf[num_res]="";num_res++;//51 
buf[num_res]="";num_res++; //52 
buf[num_res]="";num_res++;//53
buf[num_res]="";num_res++;//54
buf[num_res]="";num_res++;//55
buf[num_res]="";num_res++;//56
buf[num_res]="";num_res++;//57
buf[num_res]="";num_res++;//58
buf[num_res]="";num_res++;//59
buf[num_res]="";num_res++;//60
buf[num_res]="";num_res++;//61
buf[num_res]="";num_res++;//62
buf[num_res]="";num_res++;//63
buf[num_res]="";num_res++;//64
buf[num_res]="";num_res++;//65
buf[num_res]="";num_res++;//66
buf[num_res]="";num_res++;//67
buf[num_res]="";num_res++;//68
buf[num_res]="";num_res++;//69
buf[num_res]="";num_res++;//70
buf[num_res]="";num_res++;//71
buf[num_res]="";num_res++;//72
buf[num_res]="";num_res++;//73
buf[num_res]="";num_res++;//74
buf[num_res]="";num_res++;//75
buf[num_res]="";num_res++;//76
buf[num_res]="";num_res++;//77
buf[num_res]="";num_res++;//78
buf[num_res]="";num_res++;//79
// Number 80 is empty here, so code reading the date-order pattern gets a string with no D, M or Y
// in it while this block is loaded.
buf[num_res]="";num_res++;//80
buf[num_res]="";num_res++;//81
buf[num_res]="";num_res++;//82
buf[num_res]="";num_res++;//83
buf[num_res]="";num_res++;//84
buf[num_res]="";num_res++;//85
buf[num_res]="";num_res++;//86
buf[num_res]="";num_res++;//87
buf[num_res]="";num_res++;//88
buf[num_res]="";num_res++;//89
buf[num_res]="";num_res++;//90
buf[num_res]="";num_res++;//91
buf[num_res]="";num_res++;//92
buf[num_res]="";num_res++;//93
buf[num_res]="";num_res++;//94
buf[num_res]="";num_res++;//95
buf[num_res]="";num_res++;//96
buf[num_res]="";num_res++;//97
buf[num_res]="";num_res++;//98
buf[num_res]="";num_res++;//99
buf[num_res]="";num_res++;//100
buf[num_res]="";num_res++;//101
buf[num_res]="";num_res++;//102
buf[num_res]="";num_res++;//103
buf[num_res]="";num_res++;//104
buf[num_res]="";num_res++;//105
buf[num_res]="";num_res++;//106
buf[num_res]="";num_res++;//107
buf[num_res]="";num_res++;//108
buf[num_res]="";num_res++;//109
// Entry 110 is empty here, so it holds neither the "#" nor the "$" marker until translated.
buf[num_res]="";num_res++;//110
buf[num_res]="";num_res++;//111
buf[num_res]="";num_res++;//112
buf[num_res]="";num_res++;//113
buf[num_res]="";num_res++;//114
buf[num_res]="";num_res++;//115
buf[num_res]="";num_res++;//116
buf[num_res]="";num_res++;//117
buf[num_res]="";num_res++;//118
buf[num_res]="";num_res++;//119
buf[num_res]="";num_res++;//120
buf[num_res]="";num_res++;//121
buf[num_res]="";num_res++; //122 
buf[num_res]="";num_res++;//123
buf[num_res]="";num_res++;//124
buf[num_res]="";num_res++;//125
buf[num_res]="";num_res++;//126
buf[num_res]="";num_res++;//127
buf[num_res]="";num_res++;//128
buf[num_res]="";num_res++; //129
buf[num_res]="";num_res++; //130
buf[num_res]="";num_res++; //131
buf[num_res]="";num_res++; //132
buf[num_res]="";num_res++;//133
buf[num_res]="";num_res++; //134
buf[num_res]="";num_res++;//135
buf[num_res]="";num_res++; //136
buf[num_res]="";num_res++; //137
buf[num_res]="";num_res++; //138
buf[num_res]="";num_res++; //139
buf[num_res]="";num_res++;//140
buf[num_res]="";num_res++; //141
buf[num_res]="";num_res++;//142
buf[num_res]="";num_res++;//143
buf[num_res]="";num_res++;//144
buf[num_res]="";num_res++;//145
buf[num_res]="";num_res++;//146
buf[num_res]="";num_res++;//147
buf[num_res]="";num_res++;//148
buf[num_res]="";num_res++;//149
// The counter reaches 151 here too, so the Spanish block fills the whole array.
buf[num_res]="";num_res++;//150
			}
			// Selected only by this exact spelling. Like the block above, it is absent from the
			// list from GetListeLanguage.
			if (language=="Portuguès")
			{
// A fresh counter starting at 0, as in every block.
int num_res=0;
// Unlike the other three blocks, entry 0 here is an empty string.
buf[num_res]="";num_res++; //0
// The code at 1 lets a caller tell this block apart from the others through GetRessource(1).
buf[num_res]="PT";num_res++; // 1
// The name stored at 2 is spelled exactly as the string that selects this block. Any other
// spelling selects nothing.
buf[num_res]="Portuguès";num_res++;//2
buf[num_res]="";num_res++;//3
buf[num_res]="";num_res++;//4
buf[num_res]="";num_res++; //5
buf[num_res]="";num_res++;//6
buf[num_res]="";num_res++;//7
buf[num_res]="";num_res++;//8
buf[num_res]="";num_res++;//9
buf[num_res]="";num_res++;//10
buf[num_res]="";num_res++;//11
buf[num_res]="";num_res++;//12
buf[num_res]="";num_res++;//13
buf[num_res]="";num_res++;//14
buf[num_res]="";num_res++;//15
buf[num_res]="";num_res++;//16 
buf[num_res]="";num_res++;//17 
buf[num_res]="";num_res++;//18 
buf[num_res]="";num_res++;//19
buf[num_res]="";num_res++;//20 
buf[num_res]="";num_res++;//21
buf[num_res]="";num_res++;//22
buf[num_res]="";num_res++;//23
buf[num_res]="";num_res++;//24
buf[num_res]="";num_res++;//25
buf[num_res]="";num_res++;//26
buf[num_res]="";num_res++;//27
buf[num_res]="";num_res++;//28
buf[num_res]="";num_res++;//29
buf[num_res]="";num_res++;//30
buf[num_res]="";num_res++;//31
buf[num_res]="";num_res++;//32
buf[num_res]="";num_res++;//33
buf[num_res]="";num_res++;//34
buf[num_res]="";num_res++;//35
buf[num_res]="";num_res++;//36
buf[num_res]="";num_res++;//37
buf[num_res]="";num_res++;//38
buf[num_res]="";num_res++;//39
buf[num_res]="";num_res++;//40
buf[num_res]="";num_res++;//41
buf[num_res]="";num_res++;//42
buf[num_res]="";num_res++;//43
buf[num_res]="";num_res++;//44
buf[num_res]="";num_res++;//45
buf[num_res]="";num_res++;//46
buf[num_res]="";num_res++;//47
buf[num_res]="";num_res++;//48
buf[num_res]="";num_res++;//49
buf[num_res]="";num_res++;//50 
buf[num_res]="";num_res++;//51 
buf[num_res]="";num_res++; //52 
buf[num_res]="";num_res++;//53
buf[num_res]="";num_res++;//54
buf[num_res]="";num_res++;//55
buf[num_res]="";num_res++;//56
buf[num_res]="";num_res++;//57
buf[num_res]="";num_res++;//58
buf[num_res]="";num_res++;//59
buf[num_res]="";num_res++;//60
buf[num_res]="";num_res++;//61
buf[num_res]="";num_res++;//62
buf[num_res]="";num_res++;//63
buf[num_res]="";num_res++;//64
buf[num_res]="";num_res++;//65
buf[num_res]="";num_res++;//66
buf[num_res]="";num_res++;//67
buf[num_res]="";num_res++;//68
buf[num_res]="";num_res++;//69
buf[num_res]="";num_res++;//70
buf[num_res]="";num_res++;//71
buf[num_res]="";num_res++;//72
buf[num_res]="";num_res++;//73
buf[num_res]="";num_res++;//74
buf[num_res]="";num_res++;//75
buf[num_res]="";num_res++;//76
buf[num_res]="";num_res++;//77
buf[num_res]="";num_res++;//78
buf[num_res]="";num_res++;//79
// As in the Spanish block, the date-order pattern at 80 is empty here.
buf[num_res]="";num_res++;//80
buf[num_res]="";num_res++;//81
buf[num_res]="";num_res++;//82
buf[num_res]="";num_res++;//83
buf[num_res]="";num_res++;//84
buf[num_res]="";num_res++;//85
buf[num_res]="";num_res++;//86
buf[num_res]="";num_res++;//87
buf[num_res]="";num_res++;//88
buf[num_res]="";num_res++;//89
buf[num_res]="";num_res++;//90
buf[num_res]="";num_res++;//91
buf[num_res]="";num_res++;//92
buf[num_res]="";num_res++;//93
buf[num_res]="";num_res++;//94
buf[num_res]="";num_res++;//95
buf[num_res]="";num_res++;//96
buf[num_res]="";num_res++;//97
buf[num_res]="";num_res++;//98
buf[num_res]="";num_res++;//99
buf[num_res]="";num_res++;//100
buf[num_res]="";num_res++;//101
buf[num_res]="";num_res++;//102
buf[num_res]="";num_res++;//103
buf[num_res]="";num_res++;//104
buf[num_res]="";num_res++;//105
buf[num_res]="";num_res++;//106
buf[num_res]="";num_res++;//107
buf[num_res]="";num_res++;//108
buf[num_res]="";num_res++;//109
buf[num_res]="";num_res++;//110
buf[num_res]="";num_res++;//111
buf[num_res]="";num_res++;//112
buf[num_res]="";num_res++;//113
buf[num_res]="";num_res++;//114
buf[num_res]="";num_res++;//115
buf[num_res]="";num_res++;//116
buf[num_res]="";num_res++;//117
buf[num_res]="";num_res++;//118
buf[num_res]="";num_res++;//119
buf[num_res]="";num_res++;//120
buf[num_res]="";num_res++;//121
buf[num_res]="";num_res++; //122 
buf[num_res]="";num_res++;//123
buf[num_res]="";num_res++;//124
buf[num_res]="";num_res++;//125
buf[num_res]="";num_res++;//126
buf[num_res]="";num_res++;//127
buf[num_res]="";num_res++;//128
buf[num_res]="";num_res++; //129
buf[num_res]="";num_res++; //130
buf[num_res]="";num_res++; //131
buf[num_res]="";num_res++; //132
buf[num_res]="";num_res++;//133
buf[num_res]="";num_res++; //134
buf[num_res]="";num_res++;//135
buf[num_res]="";num_res++; //136
buf[num_res]="";num_res++; //137
buf[num_res]="";num_res++; //138
buf[num_res]="";num_res++; //139
buf[num_res]="";num_res++;//140
buf[num_res]="";num_res++; //141
buf[num_res]="";num_res++;//142
buf[num_res]="";num_res++;//143
buf[num_res]="";num_res++;//144
buf[num_res]="";num_res++;//145
buf[num_res]="";num_res++;//146
buf[num_res]="";num_res++;//147
buf[num_res]="";num_res++;//148
buf[num_res]="";num_res++;//149
// The last assignment leaves num_res at 151, matching the array length.
buf[num_res]="";num_res++;//150
			}
		}
		/// <summary>
		/// Returns the language names offered, separated by commas. Each name matches a string the
		/// constructor accepts.
		/// </summary>
		public string GetListeLanguage()
		{
			// The trailing comma means a plain split on ',' yields a final empty element. Callers
			// that split this string see that element.
			return "English,Français,";
		}
		/// <summary>
		/// Returns the text stored at num_res for the language chosen in the constructor. Numbers
		/// are valid from 0 to 150.
		/// </summary>
		public string GetRessource(int num_res)
		{
			// The bounds check makes negative numbers and numbers of 151 or more return an empty
			// string instead of throwing.
			if (num_res>=0 && num_res<nb_ressources)
			{
				// This can still be null when the constructor matched no language, and it is an
				// empty string for entries left untranslated.
				return buf[num_res];
			}
			// Out-of-range numbers always land here, whatever language was loaded.
			return "";
		}
	}
}
