using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Globalization;
using LansaRio.Common.GUI.Controls;
using Dorveren.SunSystems.V4.UI.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// <b>Summary:</b>   Provides a control which enters dates
    /// </summary>
    /// <remarks>   
    /// This is a wrapper class for a DatePicker control intended for use on Dorveren SunSystems forms.
    /// <br/>
    /// Dates may be entered using the keyboard 
    /// without using the control's popup calendar.
    /// <br/>
    /// </remarks>
    public class DateEntryControl : DatePicker, IFieldValues
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DateEntryControl class.
        /// </summary>
        public DateEntryControl()
            : base ()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DateEntryControl class.
        /// </summary>
        /// <param name="dateValueCultureInfo">CultureInfo object for the date value</param>
        /// <param name="dateUICultureInfo">CultureInfo object for calendar dialog</param>
        public DateEntryControl(CultureInfo dateValueCultureInfo, CultureInfo dateUICultureInfo)
            : base(dateValueCultureInfo, dateUICultureInfo)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DateEntryControl class.
        /// </summary>
        /// <param name="dateValueCultureInfo">Date Internal culture info</param>
        /// <param name="dateUICultureInfo">Date display culture info</param>
        /// <param name="todayDate">Value of today's date</param>
        public DateEntryControl(CultureInfo dateValueCultureInfo, CultureInfo dateUICultureInfo, string todayDate)
            : base(dateValueCultureInfo, dateUICultureInfo, todayDate)
        {
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Capture keydown and keypress events for the main edit input
        /// </summary>
        protected override void OnLoad(object sender, EventArgs e)
        {
            // Keys typed into the inner textbox are routed through this control's own key
            // handling.
            this._input.KeyPress += this.OnKeyPress;
            this._input.KeyDown += this.OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Re-raises the key on this control, so subscribers to DateEntryControl.KeyDown also
            // see keys typed into the inner textbox.
            this.OnKeyDown(e);
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the typed text as the stored date string. For example, " t " is stored
            // as "T".
            if (e.KeyChar.Equals('\r'))
            {
                // Capture the input and store in internal value string
                string temp = _input.Text.Trim().ToUpper();
                // The text is stored as typed. No parsing or check of the date happens here.
                _date = temp;                
            }

            // Pass the key press on to the control's own handling
            this.OnKeyPress(e);
        }
        #endregion Public Methods

        #region Properties
        /// <summary>
        /// Property for the date edit textbox
        /// </summary>
        /// <value>Input textbox</value>
        public System.Windows.Forms.TextBox InputTextBox
        {
            get
            {
                return this._input;
            }
        }
        #endregion Properties

        #region IFieldValues Members

        /// <summary>
        /// The IFieldValues implementation for the DateControl provides the Date value to the InputManager
        /// </summary>
        public string FieldValue
        {
            get
            {
                // For InfDate the live textbox text is returned, upper-cased. Text typed but not
                // yet committed with Enter is therefore included. Other types return Date.
                if (this.DateType.Equals(LansaRio.Common.GUI.Controls.DateType.InfDate))
                {
                    return this._input.Text.ToUpper();
                }
                else
                {
                    return this.Date;
                }
            }
            set
            {
                this.Date = value;
            }
        }
        #endregion

        #region IFieldValues Members
        /// <summary>
        /// Returns the width of the popup dialog button.
        /// </summary>
        public int PopupButtonWidth
        {
            get
            {
                return this._popupButton.Width;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Sets the date input textbox's text content based on the date type.
        /// </summary>
        protected override void SetInputText()
        {
            switch (base.DateType)
            {
                // The textbox shows the UI culture's short date pattern. _date uses the value
                // culture's short pattern, so the two strings can differ in order and separators.
                case LansaRio.Common.GUI.Controls.DateType.DotNetDate:
                    // Update the date and textbox
                    _input.Text = _calendarDate.ToString(base.DateUICultureInfo.DateTimeFormat.ShortDatePattern, base.DateUICultureInfo);
                    _date = _calendarDate.ToString(base.DateValueCultureInfo.DateTimeFormat.ShortDatePattern, base.DateValueCultureInfo);
                    break;
                // These types show the stored string unchanged, so text committed with Enter
                // reappears upper-cased.
                case LansaRio.Common.GUI.Controls.DateType.InfDate:
                case LansaRio.Common.GUI.Controls.DateType.LongDate:
                case LansaRio.Common.GUI.Controls.DateType.Period:
                    _input.Text = _date;
                    break;
                // Clears the box through the base null text and empties the stored value.
                case LansaRio.Common.GUI.Controls.DateType.None:
                    // Update the date and textbox
                    base.SetNullText();
                    _date = "";
                    break;
            }
        }
        #endregion Protected Methods
    }
}
