/*
 * Declares two delegate types for password events: the OK one passes an infoLicence, while the
 * bad-password one passes only the sender.
 */
using System.Windows.Forms;

namespace WiCL_STAR_Licence
{
    #region Event declarations
    #region PasswordOKEventHandler
    public delegate void PasswordOKEventHandler(object sender, infoLicence e);
    #endregion
    #region BadPasswordEventHandler
    public delegate void BadPasswordEventHandler(object sender);
    #endregion
    #endregion
}
