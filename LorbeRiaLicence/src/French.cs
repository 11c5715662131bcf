/*
 * Holds the French message table, keyed by integer code, and is the base class whose virtual
 * lookup other languages override. Codes form groups: 0 to 2 for the language tag and titles, and
 * 70 and 71 for true and false. 50001 to 50026 cover the licence entry form and its field errors,
 * and 50051 to 50065 cover usage counts and licence status.
 */
namespace LorbeRiaLicence {
	using System;

	#region class French
	public class French {

		#region Vars
		/// <summary>
		/// Starts at 1 for every instance, English ones included, because neither constructor shown
		/// assigns it.
		/// </summary>
		public int codeLanguage { get; set; } = 1;
		#endregion

		#region Constructeur
		public French() { }
		#endregion

		#region Méthodes
		/// <summary>
		/// Virtual so that a language subclass can return its own text for the same codes.
		/// </summary>
		public virtual string CodeDefinition(int code) {
			// Any code outside the cases, including unused numbers inside the groups, returns
			// "Erreur", the same text as 50026.
			switch (code) {
				case 0:
					return "FR";
				case 1:
					return "Dranodor - Projet HDC";
				case 2:
					return "HDC";
				case 70:
					return "Vrai";
				case 71:
					return "Faux";
				/*MainLicence*/
				case 50001:
					return "Licence";
				case 50002:
					return "Nom";
				case 50003:
					return "Mail";
				case 50004:
					return "Machine";
				case 50005:
					return "Clef 1";
				case 50006:
					return "Clef 2";
				case 50007:
					return "IP Max";
				case 50008:
					return "Expiration";
				case 50009:
					return "Valider";
				case 50010:
					return "Ce produit est licencié à";
				case 50011:
					return "Licence";
				case 50012:
					return "Détails du produit";
				case 50013:
					return "Tous les champs doivent être renseignés";
				case 50014:
					return "Licence OK";
				case 50015:
					return "Licence incorrecte";
				case 50016:
					return "Ce programme informatique est protégé par la loi du copyright et les traités internationaux. La reproduction non-autorisée ou la distribution de tout ou partie de ce programme est passible de poursuites.";
				case 50017:
					return "Validée";
				case 50018:
					return "Modifier";
				case 50019:
					return "Licence expirée";
				case 50020:
					return "Des caractères non authorisés sont présents dans le champ Nom";
				case 50021:
					return "Des caractères non authorisés sont présents dans le champ EMail";
				case 50022:
					return "Des caractères non authorisés sont présents dans la clef 1";
				case 50023:
					return "Des caractères non authorisés sont présents dans la clef 2";
				case 50024:
					return "Des caractères non authorisés sont présents dans le nom de Machine";
				case 50025:
					return "Illimitée";
				case 50026:
					return "Erreur";
				/*Licence*/
				case 50051:
					// Ends in a space so that a number can follow, e.g. "Utilisations restantes :
					// 5". Code 50065 uses a longer wording with the same ending.
					return "Utilisations restantes : ";
				case 50052:
					return "Le nombre maximum d'utilisations est atteint !";
				case 50053:
					// The embedded \n splits this message across two lines.
					return "Pour acquerir une licence commerciale, allez sur :\nhttp://www.licensing.example";
				case 50061:
					return "Nombre d'utilisations maximum atteint";
				case 50062:
					return "Erreur de licence: -9922";
				case 50063:
					return "Erreur de licence: -9923";
				case 50064:
					return "Version enregistrée";
				case 50065:
					return "Nombre d'utilisations restantes : ";
					default:
					return "Erreur";
			}
		}
		#endregion

	}
	#endregion

}
