/*
 * Maps integer message codes to French display texts and is the base class whose virtual
 * CodeDefinition a language subclass overrides. Code 0 gives the language tag, 1 and 2 give
 * titles, 70 and 71 give boolean words, and the 55xxx range gives HDC license and version
 * messages. The codeLanguage property is stored separately and CodeDefinition does not consult it.
 */
namespace LorbeRia
{
    public class French
    {
        /// <summary>
        /// Permet d'avoir une valeur utilisable partout
        /// </summary>
        public int codeLanguage
        {
            get { return _codeLanguage; }
            set { _codeLanguage = value; }
        }
        /// <summary>
        /// Valeur de 'codeLanguage'
        /// </summary>
        private int _codeLanguage = 1;
        public French()
        {
        }
        /// <summary>
        /// Methode pour definir un message fonction d'un code passe en parametre
        /// </summary>
        public virtual string CodeDefinition(int code)
        {
            // Texts with \n break into two lines when shown, for example the warning first and
            // then the action to take.
            switch (code)
            {
                case 0: return "FR";
                case 1: return "Dranodor - Projet HDC";
                case 2: return "HDC";
                case 70: return "Vrai";
                case 71: return "Faux";
                #region HDC
                case 55029: return "HDC Connector";
                case 55030: return "Licence non installée !\nVeuillez entrer une licence d'utilisation.";
                case 55031: return "Cette version ne correspond pas à la version installée !\nVeuillez réinstaller HDC Connector.";
                case 55032: return "La date de votre version a expirée !\nVeuillez mettre à jour votre version.";
                case 55033: return "Le nombre maximum de configuration possible a été atteint !\nVeuillez mettre à jour votre version.";
                case 55038: return "Licence";
                case 55039: return "Config. max";
                case 55040: return "pour utiliser ce logiciel !";
                case 55110: return "Licence & Copyright";
                case 55111: return "Cette version ne correspond pas à la version installée !\nVeuillez réinstaller HDC Connector.";
                case 55112: return "Des informations sur la licence sont invalides pour un enregistrement du produit.\nVeuillez réinstaller HDC Connector";
                #endregion
                // Any code without a case, such as 3 or a negative value, returns this text
                // instead of throwing.
                default: return "Erreur";
            }
        }
    }
}
