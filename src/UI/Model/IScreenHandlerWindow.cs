using System;
using System.Windows.Forms;

using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;

namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// Interface showing common methods and properties between form and child form
    /// </summary>
    public interface IScreenHandlerWindow
    {
        #region Methods

        /// <summary>
        /// Display message tot he frame/child window 
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="fieldParams">execute field command parameters</param>
        /// <param name="data">common data</param>
        void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data);

        /// <summary>
        /// display information on the context panel
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="fieldNr">field number</param>
        /// <param name="lineNr">line number</param>
        /// <param name="value">field value</param>
        /// <param name="isHighlit">highlight field or not</param>
        void DisplayFieldValue(InteractiveScreenModel model, Int32 fieldNr, Int32 lineNr, 
            string value, Boolean isHighlit);

        /// <summary>
        /// Create screen to the context panel
        /// </summary>
        void CreateScreen();

        /// <summary>
        /// Accepts contents on the context panel into model
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="fieldParams">accept field parameters</param>
        /// <param name="data">common data</param>
        void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, 
            ScreenHandlerData data);

        /// <summary>
        /// Clear fields - Hide and remove items from the context panel
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="fieldNr">first field number to clear/except header fields</param>
        /// <param name="fieldTo">last field to clear/except header fields</param>
        /// <param name="lineNoFrom">first line number to clear/except header fields</param>
        /// <param name="lineNoTo">last line number to clear/except header fields</param>
        void PerformClear(InteractiveScreenModel model, Int32 fieldNr, Int32 fieldTo, 
            Int32 lineNoFrom, Int32 lineNoTo);

        /// <summary>
        /// Close the window/form
        /// </summary>
        /// <param name="model">screen layout data model</param>
        void PerformClose(InteractiveScreenModel model);

        /// <summary>
        /// Sets the current child window on the what needs to be displayed based on the last active window
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <returns>Success/failure</returns>
        Boolean PerformTemplate(InteractiveScreenModel model);

        #endregion Methods

        #region Properties

        /// <summary>
        /// Flag that signifies if screen has been created  
        /// </summary>
        Boolean IsScreenCreated { get; set; }

        /// <summary>
        /// Construct the panel that will hold all the fields this is actually added to the control.
        /// </summary>
        void Reset();

        /// <summary>
        /// Screen layout definition 
        /// </summary>        
        DynamicScreenPanel ContentPanel { get; }

        /// <summary>
        /// Updates the title twith the given text
        /// </summary>
        /// <param name="title">title to update displaying on the window</param>
        void UpdateWindowTitle(string title);            

        /// <summary>
        /// Controls scroll windows or display last record
        /// </summary>
        /// <param name="scrollParams">scrolling calling param</param>
        /// <returns>Value 1 for field, 0 otherwise</returns>
        Int32 ScrollWindow(ScrollScreenHandlerParams scrollParams);

        /// <summary>
        /// Enables and disable window buttons
        /// </summary>
        /// <param name="visible">The visible.</param>
        void ShowWindowButtons(bool visible);

        /// <summary>
        /// Performs function key actions on popup windows
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="windowParams">window layout data model</param>
        /// <param name="data">common data</param>
        /// <returns>TRUE - perform accept is not executed</returns>
        Boolean AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, 
            ScreenHandlerData data);

        /// <summary>
        /// Set last scrolled record 
        /// </summary>
        /// <param name="pointer">location in the model</param>
        /// <param name="lastRec">last scrolled record</param>
        /// <param name="isVertical">vertical/horizontal</param>
        void SetScrollPosition(Int32 pointer, Int32 lastRec, Boolean isVertical);

        /// <summary>
        /// Window accept
        /// </summary>
        /// <param name="model">screen layout data model</param>
        /// <param name="windowParams">window layout data model</param>
        /// <param name="data">common data</param>
        /// <returns>TRUE/FALSE</returns>
        Boolean WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, 
            WindowScreenHandlerData data);

        /// <summary>
        /// Window Blank
        /// </summary>
        /// <param name="param">execute window command parameters</param>
        /// <returns>TRUE/FALSE</returns>
        Boolean WinBlank(WindowScreenParameters param);

        /// <summary>
        /// Previous Window
        /// </summary>
        IScreenHandlerWindow PreviousWindow { get; set; }

        /// <summary>
        /// Is Active 
        /// </summary>
        Boolean IsActive { get; set; }
        
        /// <summary>
        /// Window Number 
        /// </summary>
        int WindowNumber { get; set; }

        #endregion Properties
    }
}
