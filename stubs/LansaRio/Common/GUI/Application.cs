// Stand-in for the maker's LansaRio application framework (LansaRio.Common.GUI.Application):
// AbstractApplicationForm.
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Application
{
    /// <summary>
    /// Base of an application's main form.
    /// </summary>
    public class AbstractApplicationForm : Form
    {
        /// <summary>
        /// Ends the application by closing its main form.
        /// </summary>
        public void Exit()
        {
            Close();
        }
    }
}
