// Stand-in for the maker's LansaRio help library (LansaRio.Common.GUI.Help): ApplicationHelp.
using System.IO;
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Help
{
    /// <summary>
    /// Opens the application's help.
    /// </summary>
    public static class ApplicationHelp
    {
        /// <summary>
        /// The help file of the application: the executable's path with extension .chm.
        /// </summary>
        public static string ApplicationHelpFile
        {
            get { return Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, ".chm"); }
        }

        /// <summary>
        /// Opens the keyword index of helpFile at keyword.
        /// </summary>
        public static void ShowHelpKeywordIndex(Control parent, string helpFile, string keyword)
        {
            System.Windows.Forms.Help.ShowHelp(parent, helpFile, HelpNavigator.KeywordIndex, keyword);
        }
    }
}
