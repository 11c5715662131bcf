/*
 * Supplies the English texts of the GUI through the Langage interface: a table of labels and
 * messages looked up by a numeric identifier, and a list of tips. getString subtracts a shared
 * base of 62000 from the identifier to reach a position in the table, and getTips hands back the
 * whole tip list. The class holds no state beyond these two fixed arrays, so no call order is
 * needed.
 */
namespace HDCConnectorGUILangage
{
	using System;
	
	public class HDCCGLEnglish : Langage
	{
		/// <summary>
		/// Base subtracted from every identifier passed to getString, so identifiers start at 62000
		/// rather than zero. The French class uses the same value, so one identifier names the
		/// matching text in both languages.
		/// </summary>
		private const int OFFSET = 62000;
		/// <summary>
		/// Tip texts in display order, each starting with its own number. getTips returns this
		/// array unchanged, so its length and order are exactly what a caller receives.
		/// </summary>
		private string[] tips = {"*** Tip n°1\n\nWelcome,\nThis frame will help you to use HDC Connector GUI\n\nClick 'Next tip' to continue.",
							  "*** Tip n°2\n\nHDC Connector needs a working directory. I.E. a directory where the program could create configuration files. In order to specify the directory you could type in the path ou you could use the button underneath the text box.",
							  "*** Tip n°3\n\nAfter you pressed the OK button, you could see an area which look like the picture on the right. If the 'filterevent.ini' file is missing, you will just have to click on th e link filterevent.ini\n\nIt's from this tree that you could have an access to other frames",
							  "*** Tip n°4\n\nIn most frames, for editing line, you just have to double click on it",
							  "*** Tip n°5\n\nThe validity frame contains check boxes and let the user specify which parameters he is about to use with the command line of parser",
							  "*** Tip n°6\n\nThe Replace frame the user specify which set of characters or strings would be replaced and by what characters or strings. It acts only on HDC Connector variables",
							  "*** Tip n°7\n\nThe Filter frame show the contents of the Filter.ini file, which is composed of a set of conditions (one per line).\nThe user must double click on one condition to modify it. It will open another frame to make the modifications.", 
							  "*** Tip n°8\n\nIn the lately open frame, the condition is divised into four parts.\no the condition part\no Open\no Table\noAction\n\nIf the condition is true then the others actions could be done.\nOpen spcify the configuration file\nTable specify the structure of the SQL table, which will receive data.\nAction let the user specify the set of action to do.",
							  "*** Tip n°9\n\n",
							  "*** Tip n°10\n\n",
							  "*** Tip n°11\n\n",
							  "*** Tip n°12\n\n",
							  "*** Tip n°13\n\n",
							  "*** Tip n°14\n\n",
							  "*** Tip n°15\n\n",
							  "*** Tip n°16\n\n",
							  "*** Tip n°17\n\n",
							  "*** Tip n°18\n\n",
							  "*** Tip n°19\n\n",
							  "*** Tip n°20\n\n"
	};

		/// <summary>
		/// Position n answers identifier 62000 + n, and the trailing number comments mark some of
		/// those positions. The French table keeps the same order, so inserting or removing an
		/// entry here shifts every later identifier and breaks the match with the other language.
		/// Some entries, such as positions 64 and 65, are not whole messages but partial phrases
		/// that open or close a quotation mark.
		/// </summary>
		private string[] langage = { "OK / Save", // 0
									 "Cancel",
									 "Actions",
									 "Commands",
									 "Add",
									 "Delete",
									 "String",
									 "Variable",
									 "Name",
									 "Type",
									 "size",
									 "default",
									 "comment",
									 "Events",
									 "Configuration",
									 "Directory and file for the Table description", // 15
									 "Action",
									 "Command",
									 "Directory",
									 "Extension",
									 "Specify the directory containing configuration parameters of HDC Connector (.ini files)", // 20
									 "Directory",
									 "OK",
									 "Field",
									 "Inclusion",
									 "Create", // 25
									 "File",
									 "Add at index",
									 "Replace",
									 "By",
									 "Server",
									 "Login",
									 "Password",
									 "DSN",
									 "Database",
									 "Sharefolder",
									 "Destination",
									 "Severity", // 37
									 "Facility",
									 "Source",
									 "Application",  // 40
									 "Port",
									 "Modify",
									 "Create",
									 "File",
									 "Create Tree Again",
									 "Add element at",
									 "Verify",
									 "Modify",
									 "Number of tries",
									 "Timeout",
									 "milliseconds", // 51
									 "Replace cannot be empty\nIt is not possible to save!", //52
									 "The file 'validity.ini' doesn't exists\n\n Create it ?",
									 "The file 'replace.ini' doesn't exists\n\n Create it ?",
									 "The file 'filter.ini' doesn't exists\n\n Create it ?",
									 "The optional file 'filterevents.ini' doesn't exists!", // 56
									 "The node has children node",
									 "Deletion impossible!",
									 "The file can not be empty",
									 "\n\nCreate this directory ?",
									 "The directory doesn't exist !", //61
									 "If table isn't created, please create it before",
									 "You must delete children nodes before",
									 "The file : \"",
									 "\" doesn't exist.",
									 " is always used in Open", // 66
									 "Deletetion canceled",
									 "The directory and/or the extension should be filled",
									 "The directory : \"",
									 "\" exists",
									 "\nyou must create it", // 71
									 "",
									 "File not saved",
									 "There is a problem with thif filter.ini file. Delete and regenerate it!",
									 "An element is missing",
									 "Saved !", // 76
									 "Not saved !",
									 "Table name in database",
									 "The name must be specified",
									 "The name already exists",
									 "Entry parameters check during program execution", //81
									 "Would you quit ?",  // 82
									 "Would you replace the file ?", // 83
									 "Change will take effect at next startup !",
									 "Close",
									 "Previous Tip", // 86
									 "Next Tip",
									 "Do you know ?",
									 "&Show Tips on startup",
									 "Create the Table in the database",
									 "Language", // 91
									 ""
		};

		/// <summary>
		/// Maps an identifier to its text by removing OFFSET and reading the table directly, with
		/// no range check of its own. For example, 62022 gives position 22, "OK", and 62028 gives
		/// "Replace".
		/// </summary>
		public string getString(int index)
		{
			// An identifier below 62000 gives a negative position, and one above 62092 runs past
			// the 93 entries; either makes the array access throw IndexOutOfRangeException.
			return langage[index - OFFSET];
		}

		public string[] getTips()
		{
			// Returns the field's own array, not a copy, so any element a caller replaces stays
			// replaced for later calls on this instance.
			return tips;
		}
	}
}
