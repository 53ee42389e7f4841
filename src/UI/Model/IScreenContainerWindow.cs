using System;
using System.Windows.Forms;

using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;

namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// Interface that defines methods and properties for the ScreenContainerForm
    /// </summary>
    public interface IScreenContainerWindow : IScreenHandlerWindow
    {
        #region Methods
        /// <summary>
        /// Display Status Message
        /// </summary>
        void ShowStatusMessage(String msg);

        /// <summary>
        /// Display message box
        /// </summary>
        DialogResult ShowMessageBox(String msg,String severity,String responses);

        /// <summary>
        /// Create secondary title window
        /// </summary>
        OverlayForm CreateSecondaryPopupWindow(Window window);

        /// <summary>
        /// Create secondary child title window
        /// </summary>
        IScreenHandlerWindow CreateSecondaryChildWindow(Window window);

        /// <summary>
        /// Close secondary popup/child window
        /// </summary>
        void CloseSecondaryWindow(Int32 windowNr);

        /// <summary>
        /// Exiting the founding function and return to calling
        /// </summary>
        void PerformExit(InteractiveScreenModel model);        
        #endregion Methods
    }
}
