/*
 * Manual visual checks for Sun4MessageDialog. The fixture and every test carry Ignore, so they run
 * only when invoked by hand, and each ShowMessage call blocks until someone clicks or types. Every
 * test passes a null owner, so each dialog is centred on the screen.
 */
using System.Windows.Forms;

using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Summary description for Sun4MessageDialog_Test.
    /// </summary>
    [TestFixture]
    [Ignore("Manually invoke")]
    public class Sun4MessageDialog_Test
    {
        /// <summary>
        /// A long unbroken message with Yes, No and Cancel and the information icon, for checking
        /// how the label grows within five eighths of the screen width.
        /// </summary>
        [Test]
        [Ignore("Manually invoke")]
        public void longMsg_Test()
        {
            // IWin32Window owner, string message, string caption, string buttons, string icon
            Sun4MessageDialog dialog = new Sun4MessageDialog(null
                , "1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz"
                , "Caption", "124", "I");
            dialog.ShowMessage();
        }

        /// <summary>
        /// No button codes are given, so the dialog shows an empty 20-pixel button strip and is
        /// closed by a key press.
        /// </summary>
        [Test]
        [Ignore("Manually invoke")]
        public void NoneButton_Test()
        {
            // IWin32Window owner, string message, string caption, string buttons, string icon
            Sun4MessageDialog dialog = new Sun4MessageDialog(null
                    , "1234567890abcdefghijklmnopqrstuvwxyz1234567890abcdefghijklmnopqrstuvwxyz"
                    , "Caption", Sun4MessageDialog.NoneButton, "I");

            dialog.ShowMessage();
        }

        #region button constant
        [Test]
        [Ignore("Manually invoke")]
        public void MsgButton_Test()
        {
            // Yes/No 
            // IWin32Window owner, string message, string caption, string buttons, string icon
            Sun4MessageDialog dialog = new Sun4MessageDialog(null, "NoYes button", "Caption", Sun4MessageDialog.NoResponseButton + Sun4MessageDialog.YesResponseButton + " ", "W");
            // The codes are passed out of order with a trailing space; the space is ignored and
            // the buttons still appear as Yes then No.
            dialog.ShowMessage();

            // Cancel/No/Yes 
            dialog = new Sun4MessageDialog(null, "NoCancelYes button", "Caption", Sun4MessageDialog.CancelResponseButton + Sun4MessageDialog.NoResponseButton + Sun4MessageDialog.YesResponseButton, "C");
            // The code string "421" still lays out Yes, No, Cancel, shown here with the error
            // icon.
            dialog.ShowMessage();

            // Yes
            dialog = new Sun4MessageDialog(null, "Yes button", "Caption", Sun4MessageDialog.YesResponseButton + " " + " ", "C");
            dialog.ShowMessage();

            // Cancel/OK
            dialog = new Sun4MessageDialog(null, "Ok Cancel button", "Caption", Sun4MessageDialog.CancelResponseButton + Sun4MessageDialog.OkResponseButton + " ", "I");
            dialog.ShowMessage();

            // OK
            dialog = new Sun4MessageDialog(null, "Ok button", "Caption", Sun4MessageDialog.OkResponseButton + " " + " ", "I");
            dialog.ShowMessage();

            // Enter is OK
            dialog = new Sun4MessageDialog(null, "Enter is Ok button", "Caption", Sun4MessageDialog.EnterResponseButton + " " + " ", "I");
            // Code "5" gives an Ok-labelled button that returns Ok.
            dialog.ShowMessage();
        }

        #endregion
    }
}
