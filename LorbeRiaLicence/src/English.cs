/*
 * Maps integer message codes to the English text of the licensing screens, as a subclass of French
 * that replaces its lookup. Code holding a French reference gets these strings through the virtual
 * CodeDefinition, so both tables must give each code number the same meaning.
 */
namespace LorbeRiaLicence {
	#region class English
	public class English : French {

		#region Constructeur
		public English() { }
		#endregion

		#region Méthodes
		/// <summary>
		/// Any number not listed, including gaps such as 50027 to 50050 or 50054 to 50060, reaches
		/// the default and yields "Error". That is the same text as code 50026, so an unknown code
		/// cannot be told apart from that message by its text.
		/// </summary>
		public override string CodeDefinition(int code) {
			base.CodeDefinition(code);
			switch (code) {
				// Code 0 gives the language tag, "EN" here against "FR" in the base table.
				case 0:
					return "EN";
				case 1:
					return "Dranodor - HDC Project";
				case 2:
					return "HDC";
				// Codes 70 and 71 give the display words for true and false.
				case 70:
					return "True";
				case 71:
					return "False";
				/*MainLicence*/
				case 50001:
					return "License";
				case 50002:
					return "Name";
				case 50003:
					return "E-mail";
				case 50004:
					return "Machine";
				case 50005:
					return "Key 1";
				case 50006:
					return "Key 2";
				case 50007:
					return "IP Max";
				case 50008:
					return "Date end";
				case 50009:
					return "Generate";
				case 50010:
					return "Product licensed to";
				case 50011:
					return "License";
				case 50012:
					return "Product Details";
				case 50013:
					return "All fields must be required";
				case 50014:
					return "License OK";
				case 50015:
					return "Incorrect license";
				case 50016:
					return "Warning: This computer program is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under the law.";
				case 50017:
					return "Valid";
				case 50018:
					return "Update";
				case 50019:
					return "License expired";
				case 50020:
					return "Forbidden characters in the Name field";
				case 50021:
					return "Forbidden characters in the EMail field";
				case 50022:
					return "Forbidden characters in the Key 1 field";
				case 50023:
					return "Forbidden characters in the Key 2 field";
				case 50024:
					return "Forbidden characters in the Machine Name field";
				case 50025:
					return "Illimited";
				case 50026:
					return "Error";
				/*Licence*/
				case 50051:
					// The trailing space lets a count follow directly: code 50051 and then 3 reads
					// "Remaining uses: 3". Code 50065 has the same text.
					return "Remaining uses: ";
				case 50052:
					return "Maximum number of uses reached!";
				case 50053:
					// The embedded \n puts this message on two lines when shown.
					return "To purchase the licensed version, go to:\nhttp://www.licensing.example";
				case 50061:
					return "Maximum number of uses reached!";
				case 50062:
					return "Error licence: -9922";
				case 50063:
					return "Error licence: -9923";
				case 50064:
					return "licensed version";
				case 50065:
					return "Remaining uses: ";
				default:
					return "Error";
			}
		}
		#endregion

	}
	#endregion
}
