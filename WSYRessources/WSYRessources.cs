/*
 * Holds one language's user-interface text as a fixed table of 140 strings, so other code can ask
 * for a label or message by its number. The constructor picks the language from a two-letter code
 * and fills the table in order with a counter that advances after each entry, so an entry's number
 * is its position in that language's block. Blocks exist for FR, EN, ES and PT, and each one
 * writes exactly 140 entries, slots 0 to 139. GetRessource reads from the table with a range
 * check, so lookups never throw. The table is written only in the constructor and never changed
 * afterwards.
 */
using System;


namespace WSYRessources
{
    /// <summary>
    /// One instance stands for one language. Nothing in the class switches the table after
    /// construction, so showing text in another language takes a new instance built with that code.
    /// </summary>
    public class WSYRessources
    {

        /// <summary>
        /// Table indexed by resource number; slot N of one language holds the same label or message
        /// as slot N of the others, for example slot 20 is the report title in both FR and EN. For
        /// a code that matches no block it stays as freshly allocated, so every slot is null.
        /// </summary>
        private String[] buf;
        /// <summary>
        /// Size of the table and upper bound used by GetRessource. Each language block fills
        /// exactly this many entries, 0 to 139, so adding an entry to a block without raising this
        /// value makes the constructor throw IndexOutOfRangeException at buf[140].
        /// </summary>
        private const int nb_ressources = 140;        


        /// <summary>
        /// Expects one of the exact codes "FR", "EN", "ES" or "PT". The string comparisons are
        /// ordinal and case-sensitive, so "fr" or "en-US" match nothing and leave every slot null,
        /// and a null argument does the same without throwing. The four checks are separate ifs,
        /// but because the codes differ, at most one block runs.
        /// </summary>
        public WSYRessources(String language)
        {
            // Allocated before any language check, so the object exists with all-null slots even
            // when the code is unknown.
            buf = new String[nb_ressources];

            // FR
            if (language == "FR")
            {
                // The counter starts at 0 and is incremented after each assignment, so the slot of
                // each line is fixed by how many assignments come before it. The number in the
                // comment after an increment names the slot just written, not the next one.
                // Inserting or removing a line here shifts every later FR entry and breaks its
                // alignment with the EN block.
                int a = 0;
                // Slot 0 is empty in every block, so resource number 0 always reads back as an
                // empty string for a recognised code.
                buf[a] = "";
                a++; // 0
                // Slots 1 and 2 hold the language's own code and its name written in that
                // language. In the ES and PT blocks these two slots are empty strings.
                buf[a] = "FR";
                a++; // 1
                buf[a] = "Français";
                a++; // 2
                buf[a] = "De :";
                a++; // 3
                buf[a] = "Vers :";
                a++; // 4
                // Slot 5 is a time-list input hint and has the same text in FR and EN.
                buf[a] = "HH:MM,HH:MM,...";
                a++; // 5
                // Slots 6 and 7 are empty. GetRessource returns "" for them just as for an
                // out-of-range number, so a caller cannot tell the two cases apart.
                buf[a] = "";
                a++; // 6
                buf[a] = "";
                a++; // 7
                // Slot 8 describes the format of the extension list: comma-separated names without
                // dots.
                buf[a] = "Liste des extensions non synchronisées : (séparées par ',' exemple : tmp,pdb,bin,...)";
                a++; // 8
                // Slots 9 to 12 are the labels for a periodic range: start, end, interval and the
                // minute unit.
                buf[a] = "De :";
                a++; // 9
                buf[a] = "A :";
                a++; // 10
                buf[a] = "Les :";
                a++; // 11
                buf[a] = "Min.";
                a++; // 12
                // Slots 13 to 19 are empty strings. The counter must still pass through them so
                // that the report title lands on slot 20.
                buf[a] = "";
                a++; // 13
                buf[a] = "";
                a++; // 14
                buf[a] = "";
                a++; // 15
                buf[a] = "";
                a++; // 16
                buf[a] = "";
                a++; // 17
                buf[a] = "";
                a++; // 18
                buf[a] = "";
                a++; // 19
                buf[a] = "Rapport"; // 20
                a++; // 20
                // Slots 21 to 24 are the other section titles: options, synchronisation centre,
                // planner and info.
                buf[a] = "Options";
                a++; // 21
                buf[a] = "Centre de synchronisation";
                a++; // 22
                buf[a] = "Planification";
                a++; // 23
                buf[a] = "Info";
                a++; // 24
                // Slots 25, 26 and 31 to 33 are empty. Slots 27 to 30 between them are short
                // column headings.
                buf[a] = "";
                a++; // 25
                buf[a] = "";
                a++; // 26
                buf[a] = "De :";
                a++; // 27
                buf[a] = "Vers :";
                a++; // 28
                buf[a] = "Bi.";
                a++; // 29
                buf[a] = "Act :";
                a++; // 30
                buf[a] = "";
                a++; // 31
                buf[a] = "";
                a++; // 32
                buf[a] = "";
                a++; // 33
                // Slots 34 and 35 hold the same text. Both must stay, because removing one would
                // move every later entry down by one.
                buf[a] = "Synchronisation bidirectionnelle"; // 34
                a++;
                buf[a] = "Synchronisation bidirectionnelle";
                a++;  
                // Slots 36 to 41 are the option check-box labels, in the same order as in the EN
                // block.
                buf[a] = "Ouverture en mode complet";
                a++;
                buf[a] = "Recharger les derniers dossiers synchronisés";
                a++;
                buf[a] = "Synchronisation bidirectionnelle par defaut";
                a++;
                buf[a] = "Affichage automatique du rapport de synchronisation";
                a++;
                buf[a] = "Enregistrement des rapports de synchronisation";
                a++;
                buf[a] = "Fermeture automatique en fin de synchronisation";
                a++; // 41
                buf[a] = "Synchronisation bidirectionnelle";
                a++; // 42
                // Weekday abbreviations run Sunday first, from slot 43 to 49: 43 is Sunday, 46 is
                // Wednesday and 49 is Saturday. Slots 50 and 51 name the two scheduling kinds, and
                // 52 is the active flag.
                buf[a] = "Dim.";
                a++;
                buf[a] = "Lun.";
                a++; 
                buf[a] = "Mar.";
                a++;
                buf[a] = "Mer.";
                a++; 
                buf[a] = "Jeu.";
                a++;
                buf[a] = "Ven.";
                a++;
                buf[a] = "Sam.";
                a++;
                buf[a] = "Périodique";
                a++;
                buf[a] = "Horaire";
                a++;
                buf[a] = "Actif";
                a++; // 52
                // Slot 53 is the planner-enabled label and the last non-empty entry before the
                // gap.
                buf[a] = "Planificateur activé";
                a++; // 53
                // Slots 54 to 60 are empty so that the button captions start at slot 61.
                buf[a] = "";
                a++; // 54
                buf[a] = "";
                a++; // 55
                buf[a] = "";
                a++; // 56
                buf[a] = "";
                a++; // 57
                buf[a] = "";
                a++; // 58
                buf[a] = "";
                a++; // 59
                buf[a] = "";
                a++; // 60
                // Slots 61 to 79 are button captions. Some texts repeat because each button has
                // its own slot: the browse caption sits at 61, 62, 66, 69, 76 and 77, in both FR
                // and EN.
                buf[a] = "Parcourir";
                a++; // 61
                buf[a] = "Parcourir";
                a++;
                buf[a] = "Synchroniser";
                a++;  
                buf[a] = "Fermer";
                a++;
                buf[a] = "Mode compact";
                a++;
                buf[a] = "Parcourir";
                a++;
                buf[a] = "Mode avancé";
                a++;
                buf[a] = "Supprimer";
                a++;
                buf[a] = "Parcourir";
                a++;
                buf[a] = "Nouveau";
                a++;
                buf[a] = "Supprimer";
                a++;
                buf[a] = "Ajouter";
                a++;
                buf[a] = "Synchroniser tout";
                a++;
                buf[a] = "Nouveau";
                a++; // 74
                buf[a] = "Enregistrer";
                a++; // 75
                buf[a] = "Parcourir";
                a++; // 76
                buf[a] = "Parcourir";
                a++; // 77
                buf[a] = "Aide";
                a++; // 78
                buf[a] = "Synchroniser";
                a++;
                // Slots 80 to 82 belong to the planner stop action: a label, a button caption and
                // the notice shown as text.
                buf[a] = "Arrêter le plannificateur :";
                a++;
                buf[a] = "Arret";
                a++;
                buf[a] = "Le plannificateur a été arrêté. Les synchronisations plannifiées ne sont plus exécutées. Le plannificateur sera relancé automatiquement au prochain démarrage de l'ordinateur.";
                a++; // 82
                // Slots 83 to 85 label the info fields. Slots 86 to 88 are empty.
                buf[a] = "Identifiant PC :";
                a++;
                buf[a] = "Clef d'activation :";
                a++; 
                buf[a] = "Informations système :";
                a++; 
                buf[a] = "";
                a++; // 86
                buf[a] = "";
                a++; // 87
                buf[a] = "";
                a++; // 88
                // Slot 89 holds a web address. Like slots 124 and 125, it differs per language, so
                // the address returned follows the chosen language.
                buf[a] = "http://www.sync-vendor.example/fr/winsynchro/achat.php";
                a++; // 89
	            // Slot 90 is a yes/no purchase question, and slot 137 is a similar one for
	            // unavailable features.
	            buf[a] = "La version d'essai gratuite ne permet pas de synchroniser des dossiers contenant plus de 6 fichiers. Pour ne plus subir cette limitation vous devez vous procurer une version complète du programme. Voulez vous acheter une version complète maintenant?";
                a++; // 90
                // Slots 91 to 99 are activation dialog texts. Slots 92 to 97 cover automatic
                // activation with a token, and 98 and 99 cover manual entry of a key.
                buf[a] = "Procédure d'activation automatique de logiciels PAC version 5.2 Copyright LordeFen.";
                a++; // 91
                buf[a] = "Activation automatique :";
                a++; // 92
                buf[a] = "Identifiant de l'ordinateur :";
                a++; // 93
                buf[a] = "Verification de la connectivité veuillez patienter ...";
                a++; // 94
                buf[a] = "Patientez...";
                a++; // 95
                buf[a] = "Connecté au serveur d'activation.";
                a++; // 96
                buf[a] = "Entrez ici votre jeton d'activation :";
                a++; // 97
                buf[a] = "Activation manuelle :";
                a++; // 98
                buf[a] = "Entrez ici la clef d'activation qui vous a été fournie :";
                a++; // 99
                // Slot 100 is the missing-folder error. Slots 115 and 116 are the failure and
                // success messages.
                buf[a] = "ERREUR : Un dossier n'existe pas.";
                a++; // 100
                // Slots 101 and 102 contain double-brace tokens for created and updated file
                // counts, one pair per direction. GetRessource returns them as stored and does no
                // substitution, so the braces stay in the text unless the caller replaces them.
                buf[a] = "Synchronisation montante : {{result_nb_fichier_crees_montant}} fichiers créés {{result_nb_fichier_synchronises_montant}} fichiers mis à jour";
                a++; // 101
                buf[a] = "Synchronisation descendante : {{result_nb_fichier_crees_descendant}} fichiers créés {{result_nb_fichier_synchronises_descendant}} fichiers mis à jour";
                a++; // 102
                // Slots 103 to 108 are single words for building a phrase: two direction
                // adjectives, a conjunction, "to", the noun and "from". Their order in the table
                // is not sentence order.
                buf[a] = "bidirectionnelle";
                a++;
                buf[a] = "et";
                a++; 
                buf[a] = "unidirectionnelle";
                a++;
                buf[a] = "vers";
                a++; // 106
                buf[a] = "Synchronisation";
                a++; // 107
                buf[a] = "de";
                a++;
                // Slots 109 to 112 are report field labels and the end marker.
                buf[a] = "Date et heure :";
                a++;
                buf[a] = "Fichiers créés :";
                a++;
                buf[a] = "Fichiers Mis à jour :";
                a++; // 111
                buf[a] = "FIN";
                a++; // 112
                // Slots 113 and 114 are the prompts for picking the source and destination
                // folders.
                buf[a] = "Selectionnez le dossier source :";
                a++; // 113
                buf[a] = "Selectionnez le dossier destination :";
                a++; // 114
                buf[a] = "ERREUR : synchronisation imcomplète.";
                a++; // 115
                buf[a] = "Opération terminée avec succès.";
                a++; // 116
                buf[a] = "Fichiers non synchronisés :";
                a++; // 117
                // Slot 118 labels the language choice. Slots 119 to 121 concern protected folders:
                // two option labels and a list heading.
                buf[a] = "Language :";
                a++; // 118
                buf[a] = "Ne pas synchroniser les dossier protégés WinSesame ouverts";
                a++; // 119
                buf[a] = "Ne pas synchroniser les dossier protégés WinSesame fermés";
                a++; // 120
                buf[a] = "Dossiers protégés WinSesame ouverts non synchronisés :";
                a++; // 121
                // Slot 122 is a fixed version text. Slot 123 contains a double-brace year token,
                // which is also returned unreplaced.
                buf[a] = "WinSynchro version 5.1";
                a++; // 122
                buf[a] = "Copyright LordeFen 2004-{{annee}}";
                a++; // 123
                buf[a] = "http://www.sync-vendor.example/fr/winsynchro";
                a++; // 124
                buf[a] = "http://www.sync-vendor.example/fr/winsynchro/aide.php";
                a++; // 125
                // Slots 126 to 129 are activation failure messages: connection failure, input
                // error, token not valid for this program, and used-up token.
                buf[a] = "ECHEC de connexion. Veuilez réessayer ou activez mauellement.";
                a++; // 126
                buf[a] = "Erreur de saisie dans votre jeton d'activation.";
                a++; // 127
                buf[a] = "Ce jeton n'est pas valable pour ce programme ou cette version. Veuillez contacter le fournisseur du programme pour obtenir un jeton d'activation valable.";
                a++; // 128
                buf[a] = "Ce jeton d'activation est épuisé. Veuillez contacter le fournisseur du programme pour obtenir un nouveau jeton d'activation.";
                a++; // 129
                // Slots 130 to 132 are the three edition names. Slots 133 to 135 are button
                // captions.
                buf[a] = "DEMO";
                a++; // 130
                buf[a] = "Classic";
                a++; // 131
                buf[a] = "Professionnel";
                a++; // 132
                buf[a] = "Connexion";
                a++; // 133
                buf[a] = "Envoyer";
                a++; // 134
                buf[a] = "Enregistrer";
                a++; // 135
                // Slots 136 and 137 are an evaluation-mode title and message. Slots 138 and 139
                // say which features need the professional edition.
                buf[a] = "WinSynchro mode evaluation";
                a++; // 136
                buf[a] = "Vous utilisez actuellement la version d'essai gratuite de WinSynchro. Cette fonction n'est pas disponible dans ctte version. Pour pouvoir utiliser cette fonction vous devez vous procurer une version complète du programme. Voulez vous acheter une version complète maintenant?";
                a++;
                buf[a] = "Le planificateur n'est disponible que dans la vesion professionnelle.";
                a++; // 138
                // Slot 139, which is nb_ressources minus 1. No increment follows it, and one more
                // assignment would fail at buf[140].
                buf[a] = "Le centre de synchronisation n'est disponible que dans la vesion professionnelle."; // 139
                
            }

            // EN
            if (language == "EN")
            {
                // Same counting scheme as the FR block, with its own counter. Slot numbers must
                // match FR entry for entry; for example, slot 20 is "Report" here and "Rapport"
                // there.
                int b = 0;
                buf[b] = "";
                b++; // 0
                buf[b] = "EN";
                b++; // 1
                buf[b] = "English";
                b++; // 2
                buf[b] = "From:";
                b++;
                buf[b] = "To:";
                b++;
                buf[b] = "HH:MM,HH:MM,...";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = " List of unsynchronized extensions: (separated by ',' eg: tmp, pdb, bin ,...)";
                b++;
                buf[b] = "From:";
                b++;
                buf[b] = "To:";
                b++;
                buf[b] = "Every:";
                b++;
                buf[b] = "Min.";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                // Reached after 20 increments, so this is slot 20. The seven empty entries above
                // it are slots 13 to 19.
                buf[b] = "Report";
                b++; // 20
                buf[b] = "Options";
                b++;
                buf[b] = "Synchronization center";
                b++;
                buf[b] = "Planner";
                b++;
                buf[b] = "About WinSynchro";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "From:";
                b++;
                buf[b] = "To:";
                b++; 
                buf[b] = "Bi.";
                b++;
                buf[b] = "Act.";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                buf[b] = "";
                b++;
                // Slots 34 and 35 repeat the same text here too, which keeps the option labels at
                // 36 to 41.
                buf[b] = "Bidirectional synchronization"; // 34
                b++;
                buf[b] = "Bidirectional synchronization";
                b++;
                buf[b] = "Opening in advanced mode";
                b++;
                buf[b] = "Reload the latest folders synchronized";
                b++;
                buf[b] = "Bidirectional synchronization by default";
                b++;
                buf[b] = "Automatic display of synchronization report";
                b++;
                buf[b] = "Saving synchronization reports ";
                b++;
                buf[b] = "Automatic closing of the program";
                b++; // 41
                buf[b] = "Bidirectional synchronization";
                b++; // 42
                // Sunday first, as in FR: slot 43 is Sun and slot 49 is Sat.
                buf[b] = "Sun.";
                b++;
                buf[b] = "Mon.";
                b++;
                buf[b] = "Tue.";
                b++;
                buf[b] = "Wed.";
                b++;
                buf[b] = "Thu.";
                b++;
                buf[b] = "Fri.";
                b++;
                buf[b] = "Sat.";
                b++;
                buf[b] = "Periodic";
                b++;
                buf[b] = "Planned";
                b++;
                buf[b] = "Active";
                b++; // 52
                buf[b] = "Planner activated";
                b++; // 53
                buf[b] = "";
                b++; // 54
                buf[b] = "";
                b++; // 55
                buf[b] = "";
                b++; // 56
                buf[b] = "";
                b++; // 57
                buf[b] = "";
                b++; // 58
                buf[b] = "";
                b++; // 59
                buf[b] = "";
                b++; // 60
                // Button captions start at slot 61 here as well, after the empty run from 54 to
                // 60.
                buf[b] = "Browse";
                b++; // 61
                buf[b] = "Browse";
                b++;
                buf[b] = "Synchronize";
                b++;
                buf[b] = "Close";
                b++;
                buf[b] = "Compact Mode";
                b++;
                buf[b] = "Browse";
                b++;
                buf[b] = "Advanced mode";
                b++;
                buf[b] = "Remove";
                b++;
                buf[b] = "Browse";
                b++;
                buf[b] = "New";
                b++;
                buf[b] = "Remove";
                b++;
                buf[b] = "Add";
                b++;
                buf[b] = "Synchronize all";
                b++;
                buf[b] = "New";
                b++; // 74
                buf[b] = "Save";
                b++;
                buf[b] = "Browse";
                b++; // 76
                buf[b] = "Browse";
                b++; // 77
                buf[b] = "Help";
                b++; // 78
                buf[b] = "Synchronize";
                b++;
                buf[b] = "Stop the planner";
                b++;
                buf[b] = "Stop";
                b++;
                // Slot 82 here matches the FR planner notice slot, so code reading slot 82 gets
                // the notice in either language.
                buf[b] = "The Planner was stopped by. The planned synchronizations are no longer executed. The planner will be restarted automatically the next time the computer starts.";
                b++; // 82
                buf[b] = "Computer ID:";
                b++;
                buf[b] = "Activation key";
                b++; 
                buf[b] = "System information";
                b++; 
                buf[b] = "";
                b++; // 86
                buf[b] = "";
                b++; // 87
                buf[b] = "";
                b++; // 88
                buf[b] = "http://www.sync-vendor.example/en/winsynchro/buy.php";
                b++; // 89
                buf[b] = "You are currently using the free version of WinSynchro. This version does not synchronize folders containing more than 6 files. To synchronize folders larger you must buy the full version of this program. The software can be used immediately on buy. Activation is automatic. Do you want to buy WinSynchro now?";
                b++; // 90
                buf[b] = "Protocol for automatic software activation PAC 5.2 copyright LordeFen.";
                b++; // 91
                buf[b] = "Automatic activation:";
                b++; // 92
                buf[b] = "Computer ID:";
                b++; // 93
                buf[b] = "Checking connectivity please wait...";
                b++; // 94
                buf[b] = "Wait...";
                b++; // 95
                buf[b] = "Connected to the activation server.";
                b++; // 96
                buf[b] = "Enter your token of activation:";
                b++; // 97
                buf[b] = "Manual activation for computers not connected:";
                b++; // 98
                buf[b] = "Enter here the unlock key that you have been provided with";
                b++; // 99
                buf[b] = "ERROR: a folder was not found.";
                b++; // 100
                // The token names are identical to those in FR slots 101 and 102, so text from
                // either language carries the same placeholders.
                buf[b] = "Synchronization up : {{result_nb_fichier_crees_montant}} files created {{result_nb_fichier_synchronises_montant}} files updated";
                b++; // 101
                buf[b] = "Synchronization down : {{result_nb_fichier_crees_descendant}} files created {{result_nb_fichier_synchronises_descendant}} files updated";
                b++; // 102
                buf[b] = "bidirectional";
                b++;
                buf[b] = "and";
                b++;
                buf[b] = "unidirectional";
                b++;
                buf[b] = "to";
                b++; // 106
                buf[b] = "Synchronization";
                b++; // 107
                buf[b] = "from";
                b++;
                buf[b] = "Date ant time:";
                b++;
                buf[b] = "Files created";
                b++;
                buf[b] = "Files updated";
                b++; // 111
                buf[b] = "END";
                b++; // 112
                buf[b] = "Select the source folder:";
                b++; // 113
                buf[b] = "Select the destination folder:";
                b++; // 114
                buf[b] = "ERROR: incomplete synchronization.";
                b++; // 115
                buf[b] = "Operation completed successfully.";
                b++; // 116
                buf[b] = "Files not synchronized:";
                b++; // 117
                buf[b] = "Language:";
                b++; // 118
                buf[b] = "Do not synchronize the protected folders opened.";
                b++; // 119
                buf[b] = "Do not synchronize the protected folders closed.";
                b++; // 120
                buf[b] = "WinSesame protected folders unsynchronized:";
                b++; // 121
                buf[b] = "WinSynchro version 5.1";
                b++; // 122
                // Same year token as FR slot 123.
                buf[b] = "Copyright LordeFen 2004-{{annee}}";
                b++; // 123
                buf[b] = "http://www.sync-vendor.example/en/winsynchro";
                b++; // 124
                buf[b] = "http://www.sync-vendor.example/en/winsynchro/help.php";
                b++; // 125
                buf[b] = "Failed retry";
                b++; // 126
                buf[b] = "Input error in your token of activation.";
                b++; // 127
                buf[b] = "This token is not valid for this program or this version. Contact the provider of the program to obtain a valid token.";
                b++; // 128
                buf[b] = "This token is empty. Contact the provider of the program to obtain a new token.";
                b++; // 129
                buf[b] = "DEMO";
                b++; // 130
                buf[b] = "Classic";
                b++; // 131
                buf[b] = "Professional";
                b++; // 132
                buf[b] = "Connection";
                b++; // 133
                buf[b] = "Send";
                b++; // 134
                buf[b] = "Save";
                b++; // 135
                buf[b] = "WinSynchro evaluation mode";
                b++; // 136
                buf[b] = "You are currently using the free trial version of WinSynchro. This feature is unavailable in this version. To use this function you must buy a full version of the program. Do you want to buy a full version now?";
                b++;
                buf[b] = "The planner is available only in professional version.";
                b++; // 138
                // Slot 139. Like FR, the EN block ends without a final increment.
                buf[b] = "The synchronization manager is only available in professional version.";
            }

            // ES
            if (language == "ES")
            {
                // Each of the 140 assignments in this block writes an empty string to slots 0 to
                // 139. With "ES", every lookup in range returns "", including slot 1, where FR and
                // EN store their code.
                int c = 0;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                buf[c] = "";
                c++;
                // Slot 139; the counter c is 139 here and is not incremented again.
                buf[c] = "";

            }

            // PT
            if (language == "PT")
            {
                // Same as ES: 140 empty-string assignments cover slots 0 to 139. So "PT" yields ""
                // for every number in range, not null as an unknown code does.
                int d = 0;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                buf[d] = "";
                d++;
                // Slot 139, the last one filled.
                buf[d] = "";
            }

        }

        /// <summary>
        /// Returns the string stored at num_res for the language chosen at construction. Numbers
        /// outside 0 to 139 give "", so -1 and 140 both return an empty string. Inside the range,
        /// the result is "" for an empty slot, or null when the constructor received an
        /// unrecognised code. A caller that dereferences that null gets a NullReferenceException.
        /// </summary>
        public String GetRessource(int num_res)
        {
            // Both bounds are checked. The lower bound catches negative numbers, and the upper
            // bound uses the same constant as the allocation, so the array access below cannot go
            // out of range.
            if (num_res >= 0 && num_res < nb_ressources)
            {
                return buf[num_res];
            }
            else
            {
                // Out-of-range fallback. It is the same empty string that the unused slots hold.
                return "";
            }
        }
    }

}
