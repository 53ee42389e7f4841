/*
 * Shows the macro names of an instance in a one-column virtual-mode grid and returns the one the
 * user picks. Initialize sizes the form, hooks the handlers and fills the name list. After that,
 * the grid pulls each cell's text from the list by row index. Enter or a double-click stores the
 * selected row's text in Result and closes with DialogResult.OK. Escape closes without touching
 * Result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// <b>Summary:</b>   Provides a form that lists the available macros for selection.
    /// </summary>
    public partial class MacroQueryForm : System.Windows.Forms.Form
    {
        #region Members
        private List<String> _items = new List<string>();
        private String _result;
        private bool _initialized = false;

        private static int LINE_HEIGHT = 16;
        private static int PAGE_SIZE = 11;
        #endregion Members

        #region Constructors
        /// <summary>
        /// Creates an instance of the MacroQueryForm form class
        /// </summary>
        public MacroQueryForm()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The _initialized flag makes repeat calls do nothing, so handlers are attached once. The
        /// client area is 300 by 11 × 16 = 176 pixels, room for eleven 16-pixel rows.
        /// </summary>
        internal void Initialize(SunSystemsInstance instance)
        {
            if (!_initialized)
            {
                this.ClientSize = new System.Drawing.Size(300, PAGE_SIZE * LINE_HEIGHT);
                CenterToParent();

                _initialized = true;

                _gridCtrl.RowTemplate.Height = LINE_HEIGHT;

                _gridCtrl.CellValueNeeded += new DataGridViewCellValueEventHandler(HandleGridCellValueNeeded);
                _gridCtrl.KeyDown += new KeyEventHandler(HandleGridKeyDown);
                _gridCtrl.DoubleClick += new EventHandler(HandleDoubleClick);
                this.KeyDown += new KeyEventHandler(HandleGridKeyDown);

                IList<Dorveren.SunSystems.V4.App.Resources.Macro> macroList = instance.MacroManager.GetMacrosList();

                // A null list leaves the grid with no rows; an empty list sets RowCount to zero
                // and selects nothing.
                if (macroList != null)
                {
                    foreach (Macro macro in macroList)
                    {
                        _items.Add(macro.Name);
                    }

                    _gridCtrl.RowCount = macroList.Count;
                    _gridCtrl.Focus();

                    if (macroList.Count > 0)
                    {
                        _gridCtrl.Rows[0].Selected = true;
                        _items.Sort();
                    }
                }
            }
        }

        public string Result
        {
            get
            {
                return _result;
            }
        }                

        #endregion Public Methods        

        #region Private Methods

        private void HandleCancel()
        {
            Close();
        }

        private void HandleOk()
        {
            // Does nothing unless exactly one row is selected, so an empty grid leaves the form
            // open.
            if (_gridCtrl.SelectedRows.Count == 1)
            {
                DataGridViewRow row = _gridCtrl.SelectedRows[0];

                _result = row.Cells[0].Value.ToString();

                DialogResult = System.Windows.Forms.DialogResult.OK;

                Close();
            }
        }

        private void HandleGridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;

                HandleOk();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;

                HandleCancel();
            }
        }

        private void HandleDoubleClick(object sender, EventArgs e)
        {
            HandleOk();
        }

        /// <summary>
        /// Virtual mode asks for each displayed cell's value here; the row index maps straight into
        /// _items, and a null entry leaves the cell value unset.
        /// </summary>
        private void HandleGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            string value = _items[e.RowIndex];

            if (value != null)
            {
                e.Value = value;
            }
        }

        #endregion Private Methods        
    }
}
