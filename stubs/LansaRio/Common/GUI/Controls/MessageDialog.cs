// Stand-in for the maker's LansaRio message dialog library (LansaRio.Common.GUI.Controls):
// MessageDialog button texts and MessageDialogResult.
namespace LansaRio.Common.GUI.Controls
{
    /// <summary>
    /// Outcome of a message dialog.
    /// </summary>
    public enum MessageDialogResult
    {
        None,
        Yes,
        No,
        Ok,
        Cancel,
        /// <summary>The user answered with a key of their own rather than a button.</summary>
        UserSuppliedKeyResult,
        /// <summary>The dialog ended without an answer.</summary>
        NoResult
    }

    /// <summary>
    /// Texts of the standard message dialog buttons.
    /// </summary>
    public static class MessageDialog
    {
        public static readonly string YES = "&Yes";
        public static readonly string NO = "&No";
        public static readonly string OK = "OK";
        public static readonly string CANCEL = "Cancel";
    }
}
