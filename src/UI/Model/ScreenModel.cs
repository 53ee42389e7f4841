/*
 * Abstract base for screen models that gives every screen-handler callback a default, so a
 * subclass overrides only the callbacks its screen handles. Each int callback returns
 * DefaultStatus and each void callback does nothing. The default comes from the constructor; -1
 * means there is none, and then any int callback that is not overridden throws
 * NotImplementedException when called. GetMessage throws in every subclass that does not override
 * it.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public abstract class ScreenModel
    {
        /// <summary>
        /// -1 marks that there is no default status; the constructor always overwrites this initial
        /// value.
        /// </summary>
        private int _defaultStatus = -1;

        /// <summary>
        /// A subclass passes 0 or another default for the callbacks it leaves alone, as
        /// DateTimeScreenModel does, or -1 to make them throw.
        /// </summary>
        public ScreenModel(int defaultStatus)
        {
            _defaultStatus = defaultStatus;

        }

        /// <summary>
        /// Like the int callbacks that follow, this only returns DefaultStatus, so with a default
        /// of -1 it throws.
        /// </summary>
        public virtual int Open(OpenScreenHandlerParameters paras, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int Template(TemplateScreenHandlerParameters pars, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int Display(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int Accept(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int SetupAdjustableFieldParameters(FieldScreenHandlerParameters param)
        {
            return DefaultStatus;
        }

        /// <summary>
        /// Clears display of a field
        /// </summary>
        /// <param name="param">Screen handler parameters</param>
        /// <param name="data">Screen handler data</param>
        public virtual int Clear(FieldScreenHandlerParameters param, ScreenHandlerData data)
        {
            // The base version changes no display; it only returns DefaultStatus.
            return DefaultStatus;
        }

        /// <summary>
        /// Close the current screen.
        /// </summary>
        public virtual void Close()
        {
            // Void callbacks such as this one never read DefaultStatus, so they do not throw even
            // when the default is -1.
            return;
        }

        public virtual void Reset()
        {
            return;
        }

        public virtual int Exit()
        {
            return DefaultStatus;
        }

        public virtual int WaitForCompletion()
        {
            return DefaultStatus;
        }

        public virtual void Complete(int result)
        {
            return;
        }

        public virtual int OpenWindow(WindowScreenParameters param, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int BlankWindow(WindowScreenParameters param)
        {
            return DefaultStatus;
        }

        public virtual int RemoveWindowButtons()
        {
            return DefaultStatus;
        }

        public virtual int CloseWindow(WindowScreenParameters param)
        {
            return DefaultStatus;
        }

        public virtual int DisplayTemplate(TemplateScreenHandlerParameters pars, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int ShowWindow()
        {
            return DefaultStatus;
        }

        public virtual string GetMessage(string system, int number)
        {
            // Throws whatever the default status is, so code that calls GetMessage needs a
            // subclass that overrides it.
            throw new NotImplementedException();
        }

        public virtual void CompleteAccept(string status, string value, int cursorTo)
        {
            return;
        }

        public virtual void AddResponses(System.Collections.Generic.IList<string> responses)
        {
            return;
        }

        public virtual void AbortAccept()
        {
            return;
        }

        public virtual void DisplayFieldValue(int fieldNr, string msg)
        {
            return;
        }

        public virtual int DeleteAction(ScreenHandlerParams param)
        {
            return DefaultStatus;
        }

        public virtual int Scroll(ScrollScreenHandlerParams scrollParams)
        {
            return DefaultStatus;
        }

        /// <summary>
        /// Does nothing and, like AmendQuery, never reads DefaultStatus.
        /// </summary>
        public virtual void ExecuteFunction(Uri uri)
        {

        }

        public virtual int ValidateSelection(ScreenHandlerData shData, ScreenHandlerParams param)
        {
            return DefaultStatus;
        }

        public virtual void UpdateAcceptData(string value, int length)
        {
            return;
        }

        public virtual int ToggleWindow(WindowScreenParameters windowParams)
        {
            return DefaultStatus;
        }

        public virtual int WinDisplay(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int WinAcceptFunction(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int UpdateWindowTitle(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int WinAccept(WindowScreenParameters windowParams, WindowScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public int DefaultStatus
        {
            get
            {
                // The check runs on each access, so a -1 default fails at the first callback that
                // is not handled, not when the model is built.
                if (_defaultStatus == -1)
                {
                    throw new NotImplementedException();
                }
                else
                {
                    return _defaultStatus;
                }
            }
        }

        public virtual int WinScrollBar(WindowScreenParameters windowParams, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual void AmendQuery(ScreenHandlerQueryParams param, ScreenHandlerData data)
        { }

        public virtual int HighlightWindow(WindowScreenParameters param)
        {
            return DefaultStatus;
        }

        public virtual int BellWindow(WindowScreenParameters param, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int ViewReport(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            return DefaultStatus;
        }

        public virtual int WindowsPrint(ScreenHandlerReportParams param, ScreenHandlerData data)
        {
            return DefaultStatus;
        }
    }
}
