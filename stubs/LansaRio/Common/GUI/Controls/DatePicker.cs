// Stand-in for the maker's LansaRio date picker control (LansaRio.Common.GUI.Controls.DatePicker).
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LansaRio.Common.GUI.Controls
{
    /// <summary>
    /// How a DatePicker holds its date.
    /// </summary>
    public enum DateType
    {
        /// <summary>Free text, e.g. "T" for today; kept as typed.</summary>
        InfDate,
        /// <summary>A date shown in the UI culture's and held in the value culture's short date pattern.</summary>
        DotNetDate,
        LongDate,
        Period,
        None,
        /// <summary>A date kept as typed or set.</summary>
        Absolute
    }

    /// <summary>
    /// A text box for a date with a button that opens a calendar. Date holds the value (in the
    /// value culture's short date pattern when picked from the calendar); the text box shows
    /// it according to DateType.
    /// </summary>
    public class DatePicker : UserControl
    {
        protected TextBox _input;
        protected string _date = "";
        protected DateTime _calendarDate = DateTime.Today;
        protected Button _popupButton;

        private DateType _dateType = DateType.InfDate;
        private CultureInfo _dateValueCultureInfo;
        private CultureInfo _dateUICultureInfo;
        private readonly DateTime _today = DateTime.Today;
        private string _popupText;
        private int _relativeDateDelta;
        private bool _settingText;

        public DatePicker()
            : this(CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture)
        {
        }

        public DatePicker(CultureInfo dateValueCultureInfo, CultureInfo dateUICultureInfo)
            : this(dateValueCultureInfo, dateUICultureInfo, null)
        {
        }

        /// <param name="todayDate">today's date in the value culture's short date pattern; the
        /// calendar opens on it (the machine's date when absent or not a date)</param>
        public DatePicker(CultureInfo dateValueCultureInfo, CultureInfo dateUICultureInfo, string todayDate)
        {
            _dateValueCultureInfo = dateValueCultureInfo;
            _dateUICultureInfo = dateUICultureInfo;
            DateTime today;
            if (TryParse(todayDate, _dateValueCultureInfo, out today))
            {
                _today = today;
            }
            _calendarDate = _today;

            _input = new TextBox();
            _input.Dock = DockStyle.Fill;
            _input.TextChanged += InputTextChanged;
            _popupButton = new Button();
            _popupButton.Text = "...";
            _popupButton.Width = 22;
            _popupButton.Dock = DockStyle.Right;
            _popupButton.TabStop = false;
            _popupButton.Click += PopupButtonClick;
            Controls.Add(_input);
            Controls.Add(_popupButton);
            Height = _input.PreferredHeight;
            Load += OnLoad;
        }

        public DateType DateType
        {
            get { return _dateType; }
            set
            {
                _dateType = value;
                UpdateInputText();
            }
        }

        /// <summary>
        /// The date value; setting it shows it in the text box.
        /// </summary>
        public string Date
        {
            get { return _date; }
            set
            {
                _date = value ?? "";
                DateTime date;
                if (TryParse(_date, _dateValueCultureInfo, out date))
                {
                    _calendarDate = date;
                }
                _settingText = true;
                _input.Text = _date;
                _settingText = false;
                UpdateInputText();
            }
        }

        public DateTime CalendarDate
        {
            get { return _calendarDate; }
            set { _calendarDate = value; }
        }

        /// <summary>
        /// Caption of the calendar pop-up.
        /// </summary>
        public string PopupText
        {
            get { return _popupText; }
            set { _popupText = value; }
        }

        /// <summary>
        /// Days from today on which the calendar opens while no date is set.
        /// </summary>
        public int RelativeDateDelta
        {
            get { return _relativeDateDelta; }
            set { _relativeDateDelta = value; }
        }

        public CultureInfo DateUICultureInfo
        {
            get { return _dateUICultureInfo; }
            set { _dateUICultureInfo = value; }
        }

        public CultureInfo DateValueCultureInfo
        {
            get { return _dateValueCultureInfo; }
            set { _dateValueCultureInfo = value; }
        }

        /// <summary>
        /// Handler of the Load event.
        /// </summary>
        protected virtual void OnLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the value in the text box according to DateType.
        /// </summary>
        protected virtual void SetInputText()
        {
            switch (_dateType)
            {
                case DateType.DotNetDate:
                    _input.Text = _calendarDate.ToString(_dateUICultureInfo.DateTimeFormat.ShortDatePattern, _dateUICultureInfo);
                    _date = _calendarDate.ToString(_dateValueCultureInfo.DateTimeFormat.ShortDatePattern, _dateValueCultureInfo);
                    break;
                case DateType.None:
                    SetNullText();
                    _date = "";
                    break;
                default:
                    _input.Text = _date;
                    break;
            }
        }

        protected void SetNullText()
        {
            _input.Text = "";
        }

        private void UpdateInputText()
        {
            _settingText = true;
            try
            {
                SetInputText();
            }
            finally
            {
                _settingText = false;
            }
        }

        /// <summary>
        /// Typed text becomes the value: for DotNetDate converted from the UI to the value
        /// pattern when it is a date, otherwise as typed.
        /// </summary>
        private void InputTextChanged(object sender, EventArgs e)
        {
            if (_settingText)
            {
                return;
            }
            string text = _input.Text.Trim();
            DateTime date;
            if (TryParse(text, _dateType == DateType.DotNetDate ? _dateUICultureInfo : _dateValueCultureInfo, out date))
            {
                _calendarDate = date;
                if (_dateType == DateType.DotNetDate)
                {
                    text = date.ToString(_dateValueCultureInfo.DateTimeFormat.ShortDatePattern, _dateValueCultureInfo);
                }
            }
            _date = text;
        }

        private void PopupButtonClick(object sender, EventArgs e)
        {
            DateTime start = _date.Length == 0 ? _today.AddDays(_relativeDateDelta) : _calendarDate;
            using (Form popup = new Form())
            {
                MonthCalendar calendar = new MonthCalendar();
                calendar.MaxSelectionCount = 1;
                calendar.TodayDate = _today;
                calendar.SetDate(start);
                popup.Text = _popupText;
                popup.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                popup.ShowInTaskbar = false;
                popup.StartPosition = FormStartPosition.Manual;
                popup.Location = PointToScreen(new Point(0, Height));
                popup.ClientSize = calendar.Size;
                popup.Controls.Add(calendar);
                calendar.DateSelected += delegate { popup.DialogResult = DialogResult.OK; };
                popup.KeyPreview = true;
                popup.KeyDown += delegate(object s, KeyEventArgs k)
                {
                    if (k.KeyCode == Keys.Enter) popup.DialogResult = DialogResult.OK;
                    else if (k.KeyCode == Keys.Escape) popup.DialogResult = DialogResult.Cancel;
                };
                if (popup.ShowDialog(this) == DialogResult.OK)
                {
                    _calendarDate = calendar.SelectionStart;
                    if (_dateType == DateType.None)
                    {
                        _dateType = DateType.DotNetDate;
                    }
                    _date = _calendarDate.ToString(_dateValueCultureInfo.DateTimeFormat.ShortDatePattern, _dateValueCultureInfo);
                    UpdateInputText();
                }
            }
            _input.Focus();
        }

        private static bool TryParse(string text, CultureInfo culture, out DateTime date)
        {
            date = DateTime.MinValue;
            return !string.IsNullOrEmpty(text) && culture != null
                && DateTime.TryParseExact(text, culture.DateTimeFormat.ShortDatePattern, culture, DateTimeStyles.None, out date);
        }
    }
}
