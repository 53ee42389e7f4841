/*
 * Shows a modal message box whose buttons, default button and icon come from short code strings,
 * and reports either the button the user clicked or the character key they pressed. The
 * constructors build the designer controls, then set the caption, text, icon and buttons. Buttons
 * are collected in a fixed sequence and laid out by ButtonLayoutHelper into an inner panel.
 * ShowMessage picks a start position from the owner and blocks in ShowDialog; on Load the label
 * grows to fit the text and the buttons are centred. The first click or keystroke fills Result and
 * closes the form, and the shared _isInProcess flag drops any later input.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Logging;
using LansaRio.Common.Util.Error;
using LansaRio.Common.GUI.Util;

namespace Dorveren.SunSystems.V4.UI
{
    public class Sun4MessageDialog : Form
    {
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]

        #region Constants
        // Icon images
        private const int INFORMATION_IMAGE = 0;
        private const int WARNING_IMAGE = 1;
        private const int ERROR_IMAGE = 2;
        private const int QUESTION_IMAGE = 3;

        // buttons constants
        public static readonly string NoneButton = string.Empty;
        /// <summary>
        /// Button codes are single characters and a buttons string is read one character at a time,
        /// so YesNoCancelResponseButton is just the Yes, No and Cancel codes joined together; any
        /// character not listed here is ignored.
        /// </summary>
        public const string YesResponseButton = "1";
        public const string NoResponseButton = "2";
        public const string OkResponseButton = "3";
        public const string CancelResponseButton = "4";
        public const string EnterResponseButton = "5";       
        public const string YesNoCancelResponseButton = "124";
        public const string YesNoResponseButton = "12";

        // sequence of button code
        private const int YesButtonSequence = 1;
        private const int NoButtonSequence = 2;
        private const int OkButtonSequence = 3;
        private const int EnterButtonSequence = 4;

        private const int CancelButtonSequence = 5;
        #endregion
        
        #region Severity constants
        /// <summary>
        /// Codes accepted for the icon argument by InitialiseIcon; any other value hides the
        /// picture.
        /// </summary>
        public const string WarningSeverity = "W";
        public const string ErrorSeverity = "C";
        public const string InformationSeverity = "I";

        // Keyboard types
        public const string KEY_BOARD_TYPE = "K";
        public const string HOLD_TYPE = "H";
        public const string NORMAL_TYPE = "";
        #endregion

        /// <summary>
        /// When true, InitialiseIcon draws the system icons instead of images taken from imageList.
        /// </summary>
        private static bool s_useWindowsIcons = false;

        private static readonly ISSLog Log = new SSLog(typeof(Sun4MessageDialog));

        /// <summary>
        /// Set by the first button click or handled key press so that only one response is
        /// recorded. ShowMessage clears it before and after showing, so the same instance accepts
        /// input again if it is shown again.
        /// </summary>
        private bool _isInProcess = false;

        /// <summary>
        /// Window the dialog is shown over; it may be null, in which case ShowMessage centres the
        /// dialog on the screen.
        /// </summary>
        private System.Windows.Forms.IWin32Window _owner;

        /// <summary>
        /// Filled in by ButtonClicked or OnKeyPress and handed back by ShowMessage.
        /// </summary>
        private Sun4MessageDialogResult _result = new Sun4MessageDialogResult();

        /// <summary>
        /// Holds the laid-out buttons inside buttonPanel. CentreButtons moves it, so
        /// InitialiseButtons must create it before Load runs.
        /// </summary>
        private System.Windows.Forms.Panel _innerButtonPanel;

        private System.Windows.Forms.Button _focusButton;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.PictureBox messageImage;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        
        #region Constructors
        #endregion

        /// <summary>
        /// No button is made the default, because NoneButton parses to MessageDialogResult.None,
        /// which no button carries.
        /// </summary>
        public Sun4MessageDialog(System.Windows.Forms.IWin32Window owner, string message, string caption, string buttons, string icon) : this (owner, message, caption, buttons, NoneButton, icon)
        {
        }

        public Sun4MessageDialog(System.Windows.Forms.IWin32Window owner, string message, string caption, string buttons, string defaultResult, string icon)
        {
            // Must run before Initialise, which writes to the designer controls.
            InitializeComponent();

            _owner = owner;

            Initialise(message, caption, buttons, defaultResult, icon);
        }

        #region Properties
        public Sun4MessageDialogResult Result
        {
            get { return _result; }
            set { _result = value; }
        }

        #endregion

        #region Form events

        /// <summary>
        /// Verify and setup the positioned when control loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, EventArgs e)
        {
            // Sizing happens here rather than in the constructor because it measures text with the
            // label's Graphics. It then re-centres using the StartPosition that ShowMessage set
            // just before ShowDialog.
            ResizeDialog();

            this.BringToFront();
            Activate();
        }
        
        /// <summary>
        /// Determine the code, key press by user, 
        /// kind of short cut keys
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Keystrokes after the first are swallowed, so a held or repeated key cannot overwrite
            // the recorded response.
            if (_isInProcess == true)
            {
                //Only reply once for first key input
                Log.Debug("Ignore key press event: " + e.KeyChar.ToString(CultureInfo.InvariantCulture));
                e.Handled = true;
            }
            else
            {
                if (e.KeyChar != (char) 8) // Backspace causes flicker if processed
                {
                    _isInProcess = true;

                    // A key press reports the key itself. For example, pressing 'y' gives KeyValue
                    // "y", and Escape (char 27) is reported as "!".
                    _result.MessageDialogResult = MessageDialogResult.None;
                    if (e.KeyChar == (char) 27)
                    {
                        // ESC
                        _result.KeyValue = "!";
                    }
                    else
                    {
                        _result.KeyValue = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                    }

                    Close();
                }
            }
        }

        #endregion

        private void Initialise(string message, string caption, string buttons, string defaultResult, string icon)
        {
            Text = caption;
            messageLabel.Text = message;
            InitialiseIcon(icon);
            InitialiseButtons(buttons, defaultResult);
        }

        /// <summary>
        /// Makes one button per recognised character and skips unknown ones such as spaces; a
        /// repeated code replaces the earlier button in the same slot. Because the dictionary is
        /// keyed by sequence, "421" and "124" both give Yes, No, Cancel from left to right.
        /// </summary>
        private void InitialiseButtons(string buttons, string defaultResultStr)
        {
            // Determine the default button
            MessageDialogResult defaultResult  = ParseDefaultResult(defaultResultStr);

            // Initialise the buttons
            char[] buttonChars = buttons.ToCharArray();
            // insert button in sequence order of 1, 2, 3, 4, 5
            SortedDictionary<int,Button> allButtons = new SortedDictionary<int, Button>();

            foreach (char c in buttonChars)
            {
                switch (c.ToString(CultureInfo.InvariantCulture))
                {
                    case YesResponseButton:
                        allButtons[YesButtonSequence] = CreateButton(MessageDialog.YES, MessageDialogResult.Yes, defaultResult);
                        break;
                    case NoResponseButton:                        
                        allButtons[NoButtonSequence] = CreateButton(MessageDialog.NO, MessageDialogResult.No, defaultResult);
                        break;
                    case OkResponseButton:
                        allButtons[OkButtonSequence] = CreateButton(MessageDialog.OK, MessageDialogResult.Ok, defaultResult);
                        break;
                    case CancelResponseButton:
                        allButtons[CancelButtonSequence] = CreateButton(MessageDialog.CANCEL, MessageDialogResult.Cancel, defaultResult);
                        break;
                    case EnterResponseButton:
                            // Enter makes a second Ok-labelled button that also returns Ok, placed
                            // in slot 4. If both "3" and "5" are present and Ok is the default,
                            // whichever is created later in the string becomes AcceptButton.
                            allButtons[EnterButtonSequence] = CreateButton(MessageDialog.OK, MessageDialogResult.Ok, defaultResult);
                        break;
                    default:
                        break;
                }
            }

            {
                ArrayList buttonsList = new ArrayList();
                foreach (Button button in allButtons.Values)
                {
                    buttonsList.Add((object)button);
                }

                // With no recognised codes the dialog gets an empty panel and a 20-pixel button
                // strip, so there is nothing to click and a key press closes it.
                if (buttonsList.Count > 0)
                {
                    _innerButtonPanel = ButtonLayoutHelper.CreateButtonPanel(buttonsList, false);
                }
                else
                {
                    _innerButtonPanel = new System.Windows.Forms.Panel();
                    buttonPanel.Height = 20;
                }

                buttonPanel.Controls.Add(_innerButtonPanel);
            }
        }

        /// <summary>
        /// Maps one default code to a result. The whole string must match, so a combined code such
        /// as "124", null or empty all give None; Enter ("5") and Ok ("3") both give Ok.
        /// </summary>
        private MessageDialogResult ParseDefaultResult(string defaultResultStr)
        {
            MessageDialogResult ret = MessageDialogResult.None;

            if (!string.IsNullOrEmpty(defaultResultStr))
            {
                switch (defaultResultStr)
                {
                    case YesResponseButton:
                        ret = MessageDialogResult.Yes;
                        break;
                    case NoResponseButton:
                        ret = MessageDialogResult.No;
                        break;
                    case OkResponseButton:
                        ret = MessageDialogResult.Ok;
                        break;
                    case CancelResponseButton:
                        ret = MessageDialogResult.Cancel;
                        break;
                    case EnterResponseButton:
                        ret = MessageDialogResult.Ok;
                        break;
                }
            // Note that None is returned for any other default
            }
            return ret;
        }

        private Button CreateButton(string text, MessageDialogResult result, MessageDialogResult defaultResult)
        {
            Button button = new Button();
            button.Text = text;
            // The result is kept in Tag so that the shared ButtonClicked handler can read it back.
            button.Tag = result;
            button.TextAlign = ContentAlignment.MiddleCenter;
            button.Click += new EventHandler(ButtonClicked);

            // Only a button whose result equals the default becomes AcceptButton and gets TabIndex
            // 0. With a None default no button matches, and every button gets TabIndex 1.
            if (result == defaultResult)
            {
                AcceptButton = button;
                // Want this button to get focus by default
                button.TabIndex = 0;
                _focusButton = button;
            }
            else
            {
                // Want default button to have focus, so give all others a later tab index
                button.TabIndex = 1;
            }

            if (result == MessageDialogResult.Cancel)
            {
                CancelButton = button;
            }

            return button;
        }

        /// <summary>
        /// Record and determine the button response by user,
        ///  will close the message dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClicked(object sender, EventArgs e)
        {
            // A click that arrives after a response has already been recorded, by click or key, is
            // dropped.
            if (_isInProcess == true)
            {
                //process click event only once
            }
            else
            {
                _isInProcess = true;

                Button button = sender as Button;

                // A click clears KeyValue, and a key press leaves MessageDialogResult None.
                // Callers tell the two outcomes apart this way.
                _result.KeyValue = null;
                _result.MessageDialogResult = (MessageDialogResult)button.Tag;

                // close when button clicked
                Close();
            }
        }

        /// <summary>
        /// The switch compares the whole string. Null, empty or any other code takes the default
        /// branch and hides the picture box.
        /// </summary>
        private void InitialiseIcon(string icon)
        {
            switch (icon)
            {
                case WarningSeverity :
                    messageImage.Image = s_useWindowsIcons ? SystemIcons.Warning.ToBitmap() : imageList.Images[WARNING_IMAGE];
                    break;

                case ErrorSeverity:
                    messageImage.Image = s_useWindowsIcons ? SystemIcons.Error.ToBitmap() : imageList.Images[ERROR_IMAGE];
                    break;

                case InformationSeverity:
                    messageImage.Image = s_useWindowsIcons ? SystemIcons.Information.ToBitmap() : imageList.Images[INFORMATION_IMAGE];
                    break;

                default:
                    messageImage.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Determine Form Size
        /// </summary>
        private void ResizeDialog()
        {
            // Measures the message wrapped to five eighths of the primary screen's width; for
            // example, on a 1920-pixel-wide screen the text wraps at 1200 pixels.
            using (Graphics g = messageLabel.CreateGraphics())
            {
                int x = Screen.PrimaryScreen.Bounds.Width;
                int textWidth = (x * 5) / 8;

                SizeF msgSize = g.MeasureString(messageLabel.Text, messageLabel.Font, textWidth);

                Size proposed = Size.Ceiling(msgSize);

                // Adds the label's padding and margin to the measured size. The checks below only
                // ever enlarge the label, never shrink it below its designed size.
                int altwidth = proposed.Width + messageLabel.Padding.Left + messageLabel.Padding.Right + messageLabel.Margin.Left + messageLabel.Margin.Right;
                int altheight = proposed.Height + messageLabel.Padding.Top + messageLabel.Padding.Bottom + messageLabel.Margin.Top + messageLabel.Margin.Bottom;

                if (altwidth > messageLabel.Width)
                {
                    messageLabel.Width = altwidth;
                }
                if (altheight > messageLabel.Height)
                {
                    messageLabel.Height = altheight;
                }
            }

            // Re-centres after the resize so the grown form is placed by its new size; any other
            // StartPosition leaves the location as it is.
            if (StartPosition == FormStartPosition.CenterParent)
            {
                CenterToParent();
            }
            else if (StartPosition == FormStartPosition.CenterScreen)
            {
                CenterToScreen();
            }

            CentreButtons();
        }

        /// <summary>
        /// Centres the inner panel in buttonPanel by halving the spare space. For example, a
        /// 300-pixel strip holding 180 pixels of buttons gives Left 60; an inner panel as wide or
        /// as high as the strip is pinned to 0 on that axis.
        /// </summary>
        private void CentreButtons()
        {
            // Horizontal centre
            if (_innerButtonPanel.Width < buttonPanel.Width)
            {
                int sparewidth = buttonPanel.Width - _innerButtonPanel.Width;

                _innerButtonPanel.Left = sparewidth/ 2;
            }
            else
            {
                _innerButtonPanel.Left = 0;
            }

            // Vertical centre
            if (_innerButtonPanel.Height < buttonPanel.Height)
            {
                int spareheight = buttonPanel.Height - _innerButtonPanel.Height;

                _innerButtonPanel.Top = spareheight / 2;
            }
            else
            {
                _innerButtonPanel.Top= 0;
            }

          }

        /// <summary>
        /// Blocks until the dialog closes, then returns Result. An owner that is hidden or off
        /// screen makes the dialog centre on the screen instead of over the owner.
        /// </summary>
        public Sun4MessageDialogResult ShowMessage()
        {
            _isInProcess = false;
            Log.Debug("Show Message Dialog: " + messageLabel.Text);

            if (_owner != null)
            {
                StartPosition = VisibleOnScreen(_owner) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                BringToFront();
                ShowDialog(_owner);
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
                this.BringToFront();
                ShowDialog();
            }

            _isInProcess = false;
            
            return Result;
        }

        /// <summary>
        /// A handle that is not a WinForms Control counts as visible. Otherwise the control must be
        /// Visible and, when a screen is found, its Left and Top must be greater than 0 and less
        /// than that screen's width and height.
        /// </summary>
        private static bool VisibleOnScreen(IWin32Window window)
        {
            bool result = true;

            IntPtr handle = window.Handle;

            Control ctrl = Control.FromHandle(handle);

            if (ctrl != null)
            {
                Screen screen = Screen.FromHandle(handle);

                if (screen != null)
                {
                    result = ctrl.Visible
                    && ctrl.Left > 0
                    && ctrl.Left < screen.Bounds.Width
                    && ctrl.Top > 0
                    && ctrl.Top < screen.Bounds.Height;
                }
                else
                {
                    result = ctrl.Visible;
                }
            }

            return result;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns imageList, so disposing it also releases the icon images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sun4MessageDialog));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.messageLabel = new System.Windows.Forms.Label();
            this.messageImage = new System.Windows.Forms.PictureBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.messageImage)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.buttonPanel, 2);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // messageLabel
            // 
            this.messageLabel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.messageLabel, "messageLabel");
            this.messageLabel.Name = "messageLabel";
            // 
            // messageImage
            // 
            resources.ApplyResources(this.messageImage, "messageImage");
            this.messageImage.BackColor = System.Drawing.SystemColors.Control;
            this.messageImage.Name = "messageImage";
            this.messageImage.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "information.gif");
            this.imageList.Images.SetKeyName(1, "warning.gif");
            this.imageList.Images.SetKeyName(2, "error.gif");
            this.imageList.Images.SetKeyName(3, "unknown.gif");
            this.imageList.Images.SetKeyName(4, "question.gif");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.messageImage, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.messageLabel, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Sun4MessageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Sun4MessageDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnLoad);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.messageImage)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// Plain holder for the response. The dialog keeps one instance and overwrites its two fields
    /// when the first click or key press arrives.
    /// </summary>
    public class Sun4MessageDialogResult
    {
        private MessageDialogResult _result;
        private string _keyValue;

        public MessageDialogResult MessageDialogResult
        {
            get { return _result; }
            set { _result = value; }
        }

        public string KeyValue
        {
            get { return _keyValue; }
            set { _keyValue = value; }
        }
    }
}
