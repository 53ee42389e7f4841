/*
 * Starts or runs a named macro through a MacroManager, or, while a recording is in progress,
 * offers ways to finish that recording. OnLoad picks which of two stacked panels is in front: the
 * options panel when recording, otherwise the start panel with a macro combo box. Running a macro
 * that has parameters takes several Run clicks. Reload fills _parameters, SetParameter prompts for
 * one parameter per click in _paramsTextBox, and HandleRunMacroRequest runs the macro only once
 * none remain. _isSettingParams, _isRunBtnPressed and the Run button's DialogResult together
 * decide whether a close started by Run is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App;
using Dorveren.SunSystems.V4.App.Resources;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Summary description for FreeFormatDialog.
    /// </summary>
public class FreeFormatDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// Wraps a typed prompt so it is stored as a parameter, e.g. "Account" becomes "(Account)".
    /// </summary>
    private const string PARAMETER_FORMAT = "({0})";

    private MacroManager _macroManager;

    /// <summary>
    /// Names of the parameters still to be prompted for, in order; index 0 is the one currently
    /// shown in _paramsTextBox, and SetParameter removes it once its value is taken.
    /// </summary>
    private List<string> _parameters = new List<string>();

    /// <summary>
    /// Passed unchanged to MacroManager.RunMacro when the macro starts.
    /// </summary>
    private int _fieldLength;

    /// <summary>
    /// When non-empty and an existing macro, OnLoad locks the dialog to running only this macro.
    /// </summary>
    private string _macroName;

    /// <summary>
    /// True while a parameter prompt is on screen awaiting a value; OnFormClosing uses it to cancel
    /// a close caused by Run.
    /// </summary>
    private bool _isSettingParams;

    /// <summary>
    /// This is set on each Run click that closes the form and read once by OnFormClosing.
    /// </summary>
    private bool _isRunBtnPressed;

    /// <summary>
    /// When set, HandleRunMacroRequest closes the form after parameters are collected instead of
    /// running the macro.
    /// </summary>
    private bool _isCmdParameterMode;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Panel _startPanel;

    private System.Windows.Forms.RadioButton _startLearning;

    private System.Windows.Forms.RadioButton _runRdb;

    private System.Windows.Forms.GroupBox group1;

    private System.Windows.Forms.Label label1;

    private System.Windows.Forms.ComboBox _macrosCbx;

    private System.Windows.Forms.Button _cancelBtn;

    private System.Windows.Forms.Button _runBtn;

    private System.Windows.Forms.CheckBox _logCbx;

    private System.Windows.Forms.CheckBox _debugCbx;

    private System.Windows.Forms.Panel _optionsPanel;

    private System.Windows.Forms.Button button2;

    private System.Windows.Forms.Button _okBtn;

    private System.Windows.Forms.GroupBox _optionsGbx;

    private System.Windows.Forms.RadioButton _parametersRdb;

    private System.Windows.Forms.RadioButton _completeRdb;

    private System.Windows.Forms.TextBox _commandTbx;

    private System.Windows.Forms.RadioButton _commandRdb;

    private System.Windows.Forms.TextBox _parameterTbx;

    private System.Windows.Forms.TextBox _paramsTextBox;

    private System.Windows.Forms.Label label2;

    /// <summary>
    /// Leaves _macroManager null, and the runtime handlers all use it, so real use goes through the
    /// constructors below.
    /// </summary>
    public FreeFormatDialog()
    {
        //
        // Required for Windows Form Designer support
        //
        this.InitializeComponent();
    }

    public FreeFormatDialog(MacroManager macroManager, int fieldLength, string macroName) : 
            this(macroManager, fieldLength, macroName, false)
    {
    }

    /// <summary>
    /// The chained this() call builds the controls first, so the fields are assigned on a fully
    /// initialized form.
    /// </summary>
    public FreeFormatDialog(MacroManager macroManager, int fieldLength, string macroName, bool isCmdParameterMode) : 
            this()
    {
        ArgumentHelper.CheckNotNull("macroManager", macroManager);
        this._macroManager = macroManager;
        this._fieldLength = fieldLength;
        this._macroName = macroName;
        this._isCmdParameterMode = isCmdParameterMode;
    }

    private void OnLoad(object sender, System.EventArgs e)
    {
        // Keeps the designer from reaching _macroManager, which is null there.
        if (!this.DesignMode)
        {
            if (this._macroManager.IsMacroRecording)
            {
                // Showing recording options.
                this._startPanel.SendToBack();
                this._optionsPanel.BringToFront();
                this.AcceptButton = this._okBtn;
                // The form is hidden rather than closed on several paths, so text from an earlier
                // recording step can still be in these boxes.
                this.ClearOverdueValues();
                this._optionsPanel.Focus();
                // Makes finishing the recording the preselected OK action.
                this._completeRdb.Checked = true;
                this._completeRdb.Select();
                this._macroManager.UpdateStatusBarMessage(this._macroManager.LearningStartMessage);
            } else
            {
                // Showing start learning dialog.
                this._optionsPanel.SendToBack();
                this._startPanel.BringToFront();
                this._macrosCbx.Items.Clear();
                // Without a preset name the user picks from the list; with one, the combo box and
                // the other start options are disabled.
                if (String.IsNullOrEmpty(this._macroName))
                {
                    // Filling _macroCbx with macros
                    foreach (Macro macro in this._macroManager.GetMacrosList())
                    {
                        this._macrosCbx.Items.Add(macro.Name);
                    }
                    this._macrosCbx.Select();
                }
                else
                {
                    // Running specified macro
                    if (this._macroManager.ExistsMacro(this._macroName))
                    {
                        this._macrosCbx.Text = this._macroName;
                        // Reload must run before SetParameter so _parameters holds this macro's
                        // list when the first prompt is shown.
                        this.Reload();
                        this._macrosCbx.Enabled = false;
                        this._runRdb.Checked = true;
                        this._startLearning.Enabled = false;
                        this._debugCbx.Enabled = false;
                        this._logCbx.Enabled = false;
                        // Getting parameters.
                        Macro macro = this._macroManager.GetMacro(this._macroName);
                        this.SetParameter(macro);
                    }
                }
            }
        }
    }

    private void ClearOverdueValues()
    {
        this._parameterTbx.Text = string.Empty;
        this._commandTbx.Text = string.Empty;
    }

    /// <summary>
    /// Looks the macro up by the upper-cased combo text, refills _parameters from its parameter
    /// list and drops any prompt in progress. An unknown name leaves the list empty. Called on
    /// radio, selection and text changes, so the prompt sequence always follows the current name.
    /// </summary>
    private void Reload()
    {
        string macroNameUpper = this._macrosCbx.Text.ToUpper();
        Macro macro = this._macroManager.GetMacro(macroNameUpper);
        this._parameters.Clear();
        this._isSettingParams = false;
        if (macro != null)
        {
            this._parameters.AddRange(macro.GetParamList());
        }
        this._debugCbx.Visible = this.IsRunMacro;
        this._logCbx.Visible = this.IsRunMacro;
        // Run keeps DialogResult.OK only for a macro with no parameters; with two parameters it
        // becomes None, so the first click only prompts.
        this.SetRunButtonResult(this.IsRunMacro && this._parameters.Count > 0);
    }

    /// <summary>
    /// Mono closes a modal form from the button's DialogResult before the Click handler runs, so
    /// OnFormClosing cannot yet know that a parameter prompt follows. A Run press that only
    /// prompts therefore carries no DialogResult.
    /// </summary>
    private void SetRunButtonResult(bool isPromptNext)
    {
        this._runBtn.DialogResult = isPromptNext ? DialogResult.None : DialogResult.OK;
    }

    private void _cancelBtn_Click(object sender, System.EventArgs e)
    {
        this.Hide();
    }

    /// <summary>
    /// Both start-panel radio buttons are wired here, so switching between run and learn recomputes
    /// the debug and log box visibility and the Run button result.
    /// </summary>
    private void _runRdb_CheckedChanged(object sender, System.EventArgs e)
    {
        this.Reload();
        this._macrosCbx.Focus();
    }

    private void _macrosCbx_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        this.Reload();
    }

    /// <summary>
    /// Shared by all three option radio buttons; only the text box of the checked option is enabled
    /// and focused, and nothing changes unless recording.
    /// </summary>
    private void _parametersRdb_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this._macroManager.IsMacroRecording)
        {
            this._parameterTbx.Enabled = this._parametersRdb.Checked;
            this._commandTbx.Enabled = this._commandRdb.Checked;
            if (this._parameterTbx.Enabled)
            {
                this._parameterTbx.Focus();
                this._parameterTbx.Select();
            }
            if (this._commandTbx.Enabled)
            {
                this._commandTbx.Focus();
                this._commandTbx.Select();
            }
        }
    }

    /// <summary>
    /// Adding a parameter leaves recording open so more can follow; a command ends recording after
    /// it is appended, and Complete only ends it.
    /// </summary>
    private void _okBtn_Click(object sender, System.EventArgs e)
    {
        if (this._completeRdb.Checked)
        {
            this._macroManager.EndRecording();
        } else if (this._parametersRdb.Checked)
        {
            this.AddMacroParameter();
        } else if (this._commandRdb.Checked)
        {
            this.AddMacroCommand();
            this._macroManager.EndRecording();
        }
    }

    /// <summary>
    /// Appends the trimmed command to the active macro only if it matches Macro.COMMAND_REGEX and
    /// ExistsMacro accepts the whole command text; otherwise nothing is added.
    /// </summary>
    private void AddMacroCommand()
    {
        string command = this._commandTbx.Text.Trim();
        if (!string.IsNullOrEmpty(command))
        {
            Match match = Dorveren.SunSystems.V4.App.Resources.Macro.COMMAND_REGEX.Match(command);
            if (match.Success)
            {
                if (this._macroManager.ExistsMacro(command))
                {
                    this._macroManager.ActiveMacro.AddLine(command);
                }
            }
        }
    }

    private void AddMacroParameter()
    {
        string param = this._parameterTbx.Text.Trim();
        if (!string.IsNullOrEmpty(param))
        {
            // Text already matching Macro.PARAM_REGEX is added as typed; anything else counts as a
            // prompt and is wrapped by PARAMETER_FORMAT.
            Match match = Dorveren.SunSystems.V4.App.Resources.Macro.PARAM_REGEX.Match(param);
            // if parameter is prompt then added parameter should be converted in format ({some prompt})
            if (!match.Success)
            {
                param = string.Format(PARAMETER_FORMAT, param);
            }
            this._macroManager.ActiveMacro.AddParameter(param);
        }
    }

    private bool IsRunMacro
    {
        get
        {
            return this._runRdb.Checked;
        }
    }

    private void _runBtn_Click(object sender, System.EventArgs e)
    {
        // Only a press that closes the form sets it, so a prompting press leaves no stale flag.
        this._isRunBtnPressed = this._runBtn.DialogResult != DialogResult.None;
        // Running may only show a prompt and keep the form open; learning hides the form before
        // any message dialog it may show.
        if (this.IsRunMacro)
        {
            this.HandleRunMacroRequest(this._fieldLength);
        } else
        {
            this.Hide();
            this.HandleLearningMacroRequest();
        }
    }

    private void HandleLearningMacroRequest()
    {
        // Names are upper-cased before lookup and creation, as Reload and HandleRunMacroRequest
        // also do.
        string text = this._macrosCbx.Text.Trim().ToUpper();
        if (text.Length > 0)
        {
            Macro macro = this._macroManager.GetMacro(text);
            // If macro with the same name doesn't exist then start learning it.
            if (macro == null)
            {
                if (string.IsNullOrEmpty(text.Trim()))
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                this._macroManager.StartRecording(text);
            }
            // Ask user to rewrite it or not if exist.
            else
            {
                // "Y" deletes the old macro and records a new one under the same name; "N" offers
                // deletion only, ending with OK if deleted and Cancel otherwise; any other reply
                // cancels.
                string result = this._macroManager.ShowMessageDialog(string.Format(Messages.FreeFormtDialog_MacroExist, text), "W", "124");
                if (result.Equals("Y"))
                {
                    this._macroManager.DeleteMacro(macro.Name);
                    // The replacement starts recording by setting ActiveMacro and its IsRecording
                    // flag directly.
                    this._macroManager.ActiveMacro = new Macro(text);
                    this._macroManager.ActiveMacro.IsRecording = true;
                }
                else if (result.Equals("N"))
                {
                    result = this._macroManager.ShowMessageDialog(Messages.FreeFormatDialog_DeleteMacro, "W", "12");
                    if (result.Equals("Y"))
                    {
                        this._macroManager.DeleteMacro(macro.Name);
                        this.DialogResult = DialogResult.OK;
                        return;
                    } else
                    {
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                } else
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            // Reached only when recording has begun, for a new or a replacement macro.
            this._macroManager.UpdateStatusBarMessage(this._macroManager.LearningStartMessage);
        }
    }

    /// <summary>
    /// Every Run click in run mode re-enters here. While SetParameter still shows a prompt it
    /// returns at once and the form stays open. Once no prompt remains, command parameter mode
    /// closes the form with the values set but no run. Otherwise a failed language check shows a
    /// warning and leaves the form open, and success applies the debug and log choices and starts
    /// the macro.
    /// </summary>
    private void HandleRunMacroRequest(int fieldLength)
    {
        string text = this._macrosCbx.Text.ToUpper();
        Macro macro = this._macroManager.GetMacro(text);
        if (macro != null)
        {
            if (this.SetParameter(macro))
            {
                return;
            }
            if (this._isCmdParameterMode)
            {
                this.Close();
                return;
            }
            bool result = this._macroManager.CheckMacroLanguageCode(macro);
            if (!result)
            {
                string errMessage = this._macroManager.GetLanguageCodeErrorMessage(macro.LanguageCode);
                this._macroManager.ShowMessageDialog(errMessage, "W", "3");
                return;
            }
            macro.IsDebugging = this._debugCbx.Checked;
            this._macroManager.IsLogging = this._logCbx.Checked;
            // Rewinds the macro so a macro that has run before starts again from its first line.
            macro.ResetLineIndex();
            this._macroManager.RunMacro(macro, fieldLength);
            this._macroManager.UpdateStatusBarMessage(this._macroManager.ExecutingStartMessage);
            this.Hide();
        }
    }

    /// <summary>
    /// Stores the value typed for the showing prompt, then shows the next one. With parameters A
    /// and B: the first call prompts for A and sets Run to None; the second stores A, prompts for B
    /// and restores OK because B is last; the third stores B and returns false, so the macro runs.
    /// The stored value is whatever _paramsTextBox holds, which starts as the prompt text.
    /// </summary>
    private bool SetParameter(Macro macro)
    {
        if (this._isSettingParams)
        {
            macro.SetParam(this._parameters[0], this._paramsTextBox.Text);
            this._parameters.RemoveAt(0);
        }
        if (this._parameters.Count > 0)
        {
            string format = Messages.FreeFormatDialog_ParamTipFormat;
            string paramLabelValue = string.Format(format, this._parameters[0]);
            this._paramsTextBox.Text = paramLabelValue;
            this._paramsTextBox.Focus();
            this._paramsTextBox.SelectAll();
            this._isSettingParams = true;
        } else
        {
            this._isSettingParams = false;
        }
        // Run may close the form only when at most one prompt is pending, so the click that
        // consumes the last value is the one carrying OK.
        this.SetRunButtonResult(this._isSettingParams && this._parameters.Count > 1);
        return this._isSettingParams;
    }

    /// <summary>
    /// KeyPreview lets the form see Escape first; while recording the form is only hidden,
    /// otherwise it is closed.
    /// </summary>
    private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyData == Keys.Escape)
        {
            if (this._macroManager.IsMacroRecording)
            {
                this.Hide();
            } else
            {
                this.Close();
            }
        }
    }

    /// <summary>
    /// Fires on each keystroke in the combo box, so typed names reload their parameters just as
    /// selected ones do.
    /// </summary>
    private void OnTextUpdate(object sender, System.EventArgs e)
    {
        if (this._runRdb.Checked)
        {
            this.Reload();
        }
    }

    /// <summary>
    /// Cancels a Run-triggered close while a prompt still awaits its value, then clears the flag so
    /// later closes through Cancel or Escape are not blocked.
    /// </summary>
    private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        if (this._isRunBtnPressed)
        {
            e.Cancel = this._isSettingParams;
            this._isRunBtnPressed = false;
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the designer's components container is released here; base.Dispose handles the form
        // and its child controls.
        if (disposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeFormatDialog));
        this._startPanel = new System.Windows.Forms.Panel();
        this._cancelBtn = new System.Windows.Forms.Button();
        this._startLearning = new System.Windows.Forms.RadioButton();
        this._runRdb = new System.Windows.Forms.RadioButton();
        this._runBtn = new System.Windows.Forms.Button();
        this.group1 = new System.Windows.Forms.GroupBox();
        this._paramsTextBox = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this._debugCbx = new System.Windows.Forms.CheckBox();
        this._logCbx = new System.Windows.Forms.CheckBox();
        this._macrosCbx = new System.Windows.Forms.ComboBox();
        this.label1 = new System.Windows.Forms.Label();
        this._optionsPanel = new System.Windows.Forms.Panel();
        this.button2 = new System.Windows.Forms.Button();
        this._okBtn = new System.Windows.Forms.Button();
        this._optionsGbx = new System.Windows.Forms.GroupBox();
        this._completeRdb = new System.Windows.Forms.RadioButton();
        this._commandTbx = new System.Windows.Forms.TextBox();
        this._commandRdb = new System.Windows.Forms.RadioButton();
        this._parameterTbx = new System.Windows.Forms.TextBox();
        this._parametersRdb = new System.Windows.Forms.RadioButton();
        this._startPanel.SuspendLayout();
        this.group1.SuspendLayout();
        this._optionsPanel.SuspendLayout();
        this._optionsGbx.SuspendLayout();
        this.SuspendLayout();
        //
        // _startPanel
        //
        this._startPanel.BackColor = System.Drawing.SystemColors.Control;
        this._startPanel.Controls.Add(this._cancelBtn);
        this._startPanel.Controls.Add(this._startLearning);
        this._startPanel.Controls.Add(this._runRdb);
        this._startPanel.Controls.Add(this._runBtn);
        this._startPanel.Controls.Add(this.group1);
        resources.ApplyResources(this._startPanel, "_startPanel");
        this._startPanel.Name = "_startPanel";
        //
        // _cancelBtn
        //
        resources.ApplyResources(this._cancelBtn, "_cancelBtn");
        this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this._cancelBtn.Name = "_cancelBtn";
        this._cancelBtn.UseVisualStyleBackColor = true;
        this._cancelBtn.Click += new System.EventHandler(this._cancelBtn_Click);
        //
        // _startLearning
        //
        resources.ApplyResources(this._startLearning, "_startLearning");
        this._startLearning.Name = "_startLearning";
        this._startLearning.TabStop = true;
        this._startLearning.UseVisualStyleBackColor = true;
        this._startLearning.CheckedChanged += new System.EventHandler(this._runRdb_CheckedChanged);
        //
        // _runRdb
        //
        resources.ApplyResources(this._runRdb, "_runRdb");
        this._runRdb.Checked = true;
        this._runRdb.Name = "_runRdb";
        this._runRdb.TabStop = true;
        this._runRdb.UseVisualStyleBackColor = true;
        this._runRdb.CheckedChanged += new System.EventHandler(this._runRdb_CheckedChanged);
        //
        // _runBtn
        //
        resources.ApplyResources(this._runBtn, "_runBtn");
        this._runBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
        this._runBtn.Name = "_runBtn";
        this._runBtn.UseVisualStyleBackColor = true;
        this._runBtn.Click += new System.EventHandler(this._runBtn_Click);
        //
        // group1
        //
        resources.ApplyResources(this.group1, "group1");
        this.group1.Controls.Add(this._paramsTextBox);
        this.group1.Controls.Add(this.label2);
        this.group1.Controls.Add(this._debugCbx);
        this.group1.Controls.Add(this._logCbx);
        this.group1.Controls.Add(this._macrosCbx);
        this.group1.Controls.Add(this.label1);
        this.group1.Name = "group1";
        this.group1.TabStop = false;
        //
        // _paramsTextBox
        //
        resources.ApplyResources(this._paramsTextBox, "_paramsTextBox");
        this._paramsTextBox.Name = "_paramsTextBox";
        //
        // label2
        //
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        //
        // _debugCbx
        //
        resources.ApplyResources(this._debugCbx, "_debugCbx");
        this._debugCbx.Name = "_debugCbx";
        this._debugCbx.UseVisualStyleBackColor = true;
        //
        // _logCbx
        //
        resources.ApplyResources(this._logCbx, "_logCbx");
        this._logCbx.Name = "_logCbx";
        this._logCbx.UseVisualStyleBackColor = true;
        //
        // _macrosCbx
        //
        this._macrosCbx.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
        this._macrosCbx.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
        this._macrosCbx.FormattingEnabled = true;
        this._macrosCbx.Items.AddRange(new object[] {
                resources.GetString("_macrosCbx.Items"),
                resources.GetString("_macrosCbx.Items1"),
                resources.GetString("_macrosCbx.Items2")});
        resources.ApplyResources(this._macrosCbx, "_macrosCbx");
        this._macrosCbx.Name = "_macrosCbx";
        this._macrosCbx.SelectedIndexChanged += new System.EventHandler(this._macrosCbx_SelectedIndexChanged);
        this._macrosCbx.TextUpdate += new System.EventHandler(this.OnTextUpdate);
        //
        // label1
        //
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        //
        // _optionsPanel
        //
        this._optionsPanel.Controls.Add(this.button2);
        this._optionsPanel.Controls.Add(this._okBtn);
        this._optionsPanel.Controls.Add(this._optionsGbx);
        resources.ApplyResources(this._optionsPanel, "_optionsPanel");
        this._optionsPanel.Name = "_optionsPanel";
        //
        // button2
        //
        resources.ApplyResources(this.button2, "button2");
        this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.button2.Name = "button2";
        this.button2.UseVisualStyleBackColor = true;
        //
        // _okBtn
        //
        resources.ApplyResources(this._okBtn, "_okBtn");
        this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
        this._okBtn.Name = "_okBtn";
        this._okBtn.UseVisualStyleBackColor = true;
        this._okBtn.Click += new System.EventHandler(this._okBtn_Click);
        //
        // _optionsGbx
        //
        resources.ApplyResources(this._optionsGbx, "_optionsGbx");
        this._optionsGbx.Controls.Add(this._completeRdb);
        this._optionsGbx.Controls.Add(this._commandTbx);
        this._optionsGbx.Controls.Add(this._commandRdb);
        this._optionsGbx.Controls.Add(this._parameterTbx);
        this._optionsGbx.Controls.Add(this._parametersRdb);
        this._optionsGbx.Name = "_optionsGbx";
        this._optionsGbx.TabStop = false;
        //
        // _completeRdb
        //
        resources.ApplyResources(this._completeRdb, "_completeRdb");
        this._completeRdb.Name = "_completeRdb";
        this._completeRdb.TabStop = true;
        this._completeRdb.UseVisualStyleBackColor = true;
        this._completeRdb.CheckedChanged += new System.EventHandler(this._parametersRdb_CheckedChanged);
        //
        // _commandTbx
        //
        resources.ApplyResources(this._commandTbx, "_commandTbx");
        this._commandTbx.Name = "_commandTbx";
        //
        // _commandRdb
        //
        resources.ApplyResources(this._commandRdb, "_commandRdb");
        this._commandRdb.Name = "_commandRdb";
        this._commandRdb.TabStop = true;
        this._commandRdb.UseVisualStyleBackColor = true;
        this._commandRdb.CheckedChanged += new System.EventHandler(this._parametersRdb_CheckedChanged);
        //
        // _parameterTbx
        //
        resources.ApplyResources(this._parameterTbx, "_parameterTbx");
        this._parameterTbx.Name = "_parameterTbx";
        //
        // _parametersRdb
        //
        resources.ApplyResources(this._parametersRdb, "_parametersRdb");
        this._parametersRdb.Checked = true;
        this._parametersRdb.Name = "_parametersRdb";
        this._parametersRdb.TabStop = true;
        this._parametersRdb.UseVisualStyleBackColor = true;
        this._parametersRdb.CheckedChanged += new System.EventHandler(this._parametersRdb_CheckedChanged);
        //
        // FreeFormatDialog
        //
        this.AcceptButton = this._runBtn;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._startPanel);
        this.Controls.Add(this._optionsPanel);
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FreeFormatDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.Load += new System.EventHandler(this.OnLoad);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
        this._startPanel.ResumeLayout(false);
        this._startPanel.PerformLayout();
        this.group1.ResumeLayout(false);
        this.group1.PerformLayout();
        this._optionsPanel.ResumeLayout(false);
        this._optionsGbx.ResumeLayout(false);
        this._optionsGbx.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}
}
