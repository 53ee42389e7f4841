/*
 * Lets the panel build many controls while hidden. After SuspendAddControls, AddControl parks each
 * new control, invisible, in a locked list instead of the Controls collection. ResumeAddControls
 * then adds the whole batch at once and applies each control's visibility from its screen element.
 * Every control gets the panel's focus, key and mouse handlers either way.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.UI
{
    partial class DynamicScreenPanel
    {
        #region Fields

        /// <summary>
        /// Controls created while adding is suspended. AddControl fills this list and
        /// ResumeAddControls empties it.
        /// </summary>
        private readonly List<Control> _cachedControls = new List<Control>();

        #endregion

        #region Public methods
        internal void SuspendAddControls()
        {
            _isAddingSuspended = true;
        }

        /// <summary>
        /// Add control - with appropriate touchups
        /// </summary>
        /// <param name="element"></param>
        /// <param name="ctrl"></param>
        public void AddControl(Model.ScreenElement element, Control ctrl)
        {            
            // The Tag links the control back to its element. ResumeAddControls, Reset and every
            // event handler read the element from it.
            ctrl.Tag = element;

            if (_isAddingSuspended)
            {
                // Kept hidden until resume, when the element's own IsVisible decides whether it
                // shows.
                ctrl.Visible = false;
                lock (_cachedControls)
                    _cachedControls.Add(ctrl);
            }
            else
            {
                this.Controls.Add(ctrl);
            }

            ctrl.Enter += EnterScreenControl;
            ctrl.KeyPress += KeyPressActiveControl;
            ctrl.KeyDown += KeyDownActiveControl;
            ctrl.MouseClick += MouseClickControl;
        }

        internal void ResumeAddControls()
        {
            _isAddingSuspended = false;
            this.Controls.AddRange(_cachedControls.ToArray());

            lock (_cachedControls)
            {
                foreach (Control ctrl in _cachedControls)
                {
                    Model.ScreenElement element = ctrl.Tag as Model.ScreenElement;
                    if (element != null)
                        ctrl.Visible = element.IsVisible;
                }
                _cachedControls.Clear();
            }
        }

        #endregion
    }
}
