/*
 * Shows a menu category in a modal dialog whose button set is None. The public constructor first
 * runs the private one to build an empty panel. It then stores the controller and category and
 * creates a CategoryItemPropertyControl in Detail view mode. OnLoad places that control into the
 * panel, docked to fill it. The OK button text comes from a resource string that is read once for
 * the type.
 */
using System;
using System.ComponentModel;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.V4.Common.Model.Menu;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The read-only detail form class for Menu Category.
    /// </summary>
    public class CategoryItemDetailForm : BaseModalDialog
    {
        private MenuCategory _categoryItem;
        private SunSystems4Controller _v4Controller;

        /// <summary>
        /// Readonly, so it is assigned once in the public constructor; the private constructor
        /// alone leaves it null.
        /// </summary>
        private readonly CategoryItemPropertyControl _propertyControl;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.Panel _mainPanel;

        //the read only badge caption of the form
        private static readonly string s_okbutton_text = NamespaceResources.GetText(
            typeof(MenuItemDetailForm), "OkButtonTextInReadOnlyMode", "CLOSE");

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryItemDetailForm"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="categoryItem">The category item.</param>
        public CategoryItemDetailForm(SunSystems4Controller controller, MenuCategory categoryItem)
            : this()
        {
            // Because of the this() chain, these checks run after InitializeComponent has already
            // built the form.
            ArgumentHelper.CheckNotNull("controller", controller);
            ArgumentHelper.CheckNotNull("categoryItem", categoryItem);

            _v4Controller = controller;
            _categoryItem = categoryItem;
            _propertyControl = new CategoryItemPropertyControl(
                categoryItem, controller.UserPreferredLocale, controller.DefaultLocale, ViewMode.Detail);
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="CategoryItemDetailForm"/> class from being created.
        /// </summary>
        private CategoryItemDetailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the property control to the main panel.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The panel receives the property control only when the form loads, not when it is
            // constructed.
            this._mainPanel.Controls.Add(_propertyControl);
            _propertyControl.Dock = DockStyle.Fill;
        }

        protected override ButtonSet GetButtonSet()
        {
            return ButtonSet.None;
        }

        protected override string GetOkButtonText()
        {
            return s_okbutton_text;
        }
        #region IMPLEMENTATION - IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// SetChildIndex moves the panel to index 0, the front of the form's control order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryItemDetailForm));
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._mainPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _mainPanel
            // 
            resources.ApplyResources(this._mainPanel, "_mainPanel");
            this._mainPanel.Name = "_mainPanel";
            // 
            // CategoryItemDetailForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.ControlBox = true;
            this.Controls.Add(this._mainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryItemDetailForm";
            this.ShowIcon = false;
            this.Controls.SetChildIndex(this._mainPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
