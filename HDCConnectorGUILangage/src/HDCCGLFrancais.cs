/*
 * Supplies the French texts of the GUI through the Langage interface, in the same shape as the
 * English class: a table of labels and messages reached by numeric identifier, and a list of tips.
 * getString turns an identifier into a table position by subtracting the shared base of 62000,
 * while getTips returns the tip list as a whole. The two arrays are the only state, and the
 * methods can be called in any order.
 */
namespace HDCConnectorGUILangage
{
	using System;
	
	public class HDCCGLFrancais : Langage
	{

		/// <summary>
		/// Same base as in the English class. Keeping the two equal lets a caller holding any
		/// Langage use one identifier to get the matching text in either language.
		/// </summary>
		private const int OFFSET = 62000;
		/// <summary>
		/// Tip texts in display order, each starting with its number. The list has the same length
		/// as the English one, so stepping through tips by position lines up across languages.
		/// </summary>
		private string[] tips = {"Tip n°1\n\nBienvenue, \nCette fenetre va vous permettre de vous familiariser avec HDC Connector GUI\n\nCliquez sur *** Tip suivant pour continuer.",
							  "Tip n°2\n\nHDC Connector a besoin d'avoir un repertoire de travail. C'est a dire celui où il créera les fichiers de configuration. Pour cela, vous pouvez taper directement le chemin d'un repertoire ou utiliser le bouton situé sous la zone de texte.",
							  "Tip n°3\n\nApres avoir cliqué sur Ok, vous pouvez voir une zone qui ressemble a l'image de droite. S'il vous manque le fichier facultatif 'filterevent.ini', il vous suffira de cliquer sur le lien filterevents.ini\n\nC'est a partir de cette arborescence que vous pourrez acceder aux autres fenetres",
							  "Tip n°4\n\nDans la plupart des fenetres, pour editer les lignes il suffit de double-cliquer dessus",
							  "Tip n°5\n\nLa fenetre Validity est composée de cases a cocher et permet de specifier la presence obligatoire de parametres sur la ligne de commande",
							  "Tip n°6\n\nLa fenetre Replace permet de specifier de remplacement de caracteres sur les variables passées a HDC Connector",
							  "Tip n°7\n\nLa fenetre Filter montre le contenu du fichier Filter.ini, qui se resume a une 'condition' par ligne. Pour editer ces condition, il suffit de double cliquer sur celle qui est a modifier. Cela ouvrira une autre fenetre", 
							  "Tip n°8\n\nDans la fenetre nouvellement ouverte, la condition se divise en quatre parties.\no La partie condition\no Open\no Table\no Action\n\nSi la condition est verifiée alors les autres actions pourront etre effectuées\nOpen specifie le fichier de configuration\nTable specifie la structure de la table SQL qui recevra les données\nAction specifier les actions a effectuer.",
							  "Tip n°9\n\n",
							  "Tip n°10\n\n",
							  "Tip n°11\n\n",
							  "Tip n°12\n\n",
							  "Tip n°13\n\n",
							  "Tip n°14\n\n",
							  "Tip n°15\n\n",
							  "Tip n°16\n\n",
							  "Tip n°17\n\n",
							  "Tip n°18\n\n",
							  "Tip n°19\n\n",
							  "Tip n°20\n\n"
	};

		/// <summary>
		/// Position n answers identifier 62000 + n, and the trailing number comments mark some
		/// positions. Each entry must sit at the same position as its English counterpart, since
		/// callers choose a message only by its identifier; adding, dropping or reordering one
		/// entry moves every later text onto the wrong identifier. Entries 64 and 65 are fragments
		/// that open and close a quotation mark.
		/// </summary>
		private string[] langage = { "OK / Sauver", // 0
									 "Annuler",
									 "Actions",
									 "Commandes",
									 "Ajouter",
									 "Supprimer",
									 "String",
									 "Variable",
									 "Nom",
									 "Type",
									 "taille",
									 "defaut",
									 "commentaire",
									 "Events",
									 "Configuration", // 14
									 "Chemin et fichier contenant la description de table",
									 "Action",
									 "Commande",
									 "Repertoire",
									 "Extension",
									 "Spécifiez le répertoire contenant les paramètres de configuration d'HDC Connector (fichiers .INI) ",
									 "Répertoire",
									 "OK",
									 "Champ",
									 "Inclusion", // 24
									 "Créer",
									 "Fichier",
									 "Index d'ajout",
									 "Remplacer",
									 "Par",
									 "Serveur",
									 "Login",
									 "Mot de passe",
									 "DSN",
									 "Base de données",
									 "Répertoire partagé",
									 "Destination", // 36
									 "Sévérité", 
									 "Facilité",
									 "Source",
									 "Application", // 40
									 "Port", // 41
									 "Modifier", // 42
									 "Créer", // 43
									 "Fichier", // 44
									 "Recréer l'arborescence", // 45
									 "index d'ajout",
									 "Verifier",
									 "Modifier",
									 "Nombre d'essai",
									 "Timeout",
									 "millisecondes", // 51
									 "Remplacer ne peut pas etre vide\nSauvegarde impossible!", //52
									 "Le fichier 'validity.ini' n'existe pas\n\nVoulez vous le créer ?", // 53
									 "Le fichier 'replace.ini' n'existe pas\n\nVoulez vous le créer ?", // 54
									 "Le fichier 'filter.ini' n'existe pas\n\nVoulez vous le créer ?", // 55
									 "Le fichier factultatif 'filterevents.ini' n'existe pas", //56
									 "Le noeud a encore des noeuds enfants.", // 57
									 "Impossible de supprimer !",
									 "Le fichier ne peut pas etre vide",
									 "\n\nCréer ce repertoire ?",
									 "Le répertoire n'existe pas !", // 61
									 "Si table n'est pas créé, veuillez le créer en premier",
									 "Vous devez supprimer les elements enfants en premier",
									 "Le fichier : \"",
									 "\" n'existe pas.",
									 " est toujours utilisé dans Open", //66
									 "Suppression Annulée",
									 "Le repertoire et/ou l'extension devraient etre remplis",
									 "Le repertoire : \"",
									 "\" existe",
									 "\nVous devez le créer", //71
									 "",
									 "Fichier non sauvegardé",
									 "Il y a un probleme avec le fichier filter.ini. Effacez le et regenerez le!",
									 "Il manque un élément",
									 "Sauvegardé !", // 76
									 "Non sauvegardé !",
									 "Nom de la table dans la BdD",
									 "Le nom doit etre rempli",
									 "Le nom existe deja",
									 "Contrôle des parametres d'entree lors de l'execution du programme", // 81
									 "Voulez vous quitter", // 82
									 "Voulez vous ecraser le fichier ?", // 83
									 "Le changement prendra effet au prochain demarrage !",
									 "Fermer",
									 "Tip precedent",
									 "Tip Suivant",
									 "Le saviez vous ?",
									 "Montrer les Tips au demarrage", //89
									 "Creer la table dans la BdD",
									 "Langage",
		};

		/// <summary>
		/// Finds the text by removing OFFSET and indexing the table directly, without checking the
		/// range first. For example, 62001 gives position 1, "Annuler", and 62028 gives
		/// "Remplacer".
		/// </summary>
		public string getString(int index)
		{
			// This table has 92 entries, so valid identifiers run from 62000 to 62091; any
			// identifier outside that range throws IndexOutOfRangeException.
			return langage[index - OFFSET];
		}

		public string[] getTips()
		{
			// Returns the stored array itself rather than a copy, so a caller that changes an
			// element alters what later calls return.
			return tips;
		}
	}
}
