namespace Dorveren.SunSystems.V4.UI.Calculator
{
    using System.Windows.Forms;

    partial class CalculatorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _1Btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _4btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _7btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _0btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _2btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _5btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _8btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _pointbtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _3btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _6btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _9btn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _equalBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _plusBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _substractBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _multiplyBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _divideBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _mplusBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _mClearBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _mrBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _ClearBtn;
        
        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _mMinusButton;
        
        /// <summary>
        /// Receive panel.
        /// </summary>
        private System.Windows.Forms.Panel _lcdPanel;
        
        /// <summary>
        /// Receive label.
        /// </summary>
        private System.Windows.Forms.Label _textResult;
        
        /// <summary>
        /// Receive label.
        /// </summary>
        private System.Windows.Forms.Label _memoryContext;
        
        /// <summary>
        /// Receive label.
        /// </summary>
        private System.Windows.Forms.Label _memoryLabel;

        /// <summary>
        /// Receive button.
        /// </summary>
        private System.Windows.Forms.Button _percentButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CalculatorForm));
            _1Btn = new Button();
            _4btn = new Button();
            _7btn = new Button();
            _0btn = new Button();
            _2btn = new Button();
            _5btn = new Button();
            _8btn = new Button();
            _pointbtn = new Button();
            _3btn = new Button();
            _6btn = new Button();
            _9btn = new Button();
            _equalBtn = new Button();
            _plusBtn = new Button();
            _substractBtn = new Button();
            _multiplyBtn = new Button();
            _divideBtn = new Button();
            _mplusBtn = new Button();
            _mClearBtn = new Button();
            _mrBtn = new Button();
            _ClearBtn = new Button();
            _mMinusButton = new Button();
            _lcdPanel = new Panel();
            _memoryContext = new Label();
            _memoryLabel = new Label();
            _textResult = new Label();
            _percentButton = new Button();
            _lcdPanel.SuspendLayout();
            SuspendLayout();

            //
            // _1Btn
            //
            resources.ApplyResources(_1Btn, "_1Btn");
            _1Btn.Name = "_1Btn";
            _1Btn.TabStop = false;
            _1Btn.UseVisualStyleBackColor = true;
            _1Btn.Click += new System.EventHandler(_1Btn_Click);

            //
            // _4btn
            // 
            resources.ApplyResources(_4btn, "_4btn");
            _4btn.Name = "_4btn";
            _4btn.TabStop = false;
            _4btn.UseVisualStyleBackColor = true;
            _4btn.Click += new System.EventHandler(_4btn_Click);

            //
            // _7btn
            //
            resources.ApplyResources(_7btn, "_7btn");
            _7btn.Name = "_7btn";
            _7btn.TabStop = false;
            _7btn.UseVisualStyleBackColor = true;
            _7btn.Click += new System.EventHandler(_7btn_Click);

            //
            // _0btn
            //
            resources.ApplyResources(_0btn, "_0btn");
            _0btn.Name = "_0btn";
            _0btn.UseVisualStyleBackColor = true;
            _0btn.Click += new System.EventHandler(_0btn_Click);

            //
            // _2btn
            //
            resources.ApplyResources(_2btn, "_2btn");
            _2btn.Name = "_2btn";
            _2btn.TabStop = false;
            _2btn.UseVisualStyleBackColor = true;
            _2btn.Click += new System.EventHandler(_2btn_Click);
            
            //
            // _5btn
            //
            resources.ApplyResources(_5btn, "_5btn");
            _5btn.Name = "_5btn";
            _5btn.TabStop = false;
            _5btn.UseVisualStyleBackColor = true;
            _5btn.Click += new System.EventHandler(_5btn_Click);

            //
            // _8btn
            //
            resources.ApplyResources(_8btn, "_8btn");
            _8btn.Name = "_8btn";
            _8btn.TabStop = false;
            _8btn.UseVisualStyleBackColor = true;
            _8btn.Click += new System.EventHandler(_8btn_Click);

            //
            // _pointbtn
            //
            resources.ApplyResources(_pointbtn, "_pointbtn");
            _pointbtn.Name = "_pointbtn";
            _pointbtn.TabStop = false;
            _pointbtn.UseVisualStyleBackColor = true;
            _pointbtn.Click += new System.EventHandler(_pointbtn_Click);

            //
            // _3btn
            //
            resources.ApplyResources(_3btn, "_3btn");
            _3btn.Name = "_3btn";
            _3btn.TabStop = false;
            _3btn.UseVisualStyleBackColor = true;
            _3btn.Click += new System.EventHandler(_3btn_Click);
            
            //
            // _6btn
            //
            resources.ApplyResources(_6btn, "_6btn");
            _6btn.Name = "_6btn";
            _6btn.TabStop = false;
            _6btn.UseVisualStyleBackColor = true;
            _6btn.Click += new System.EventHandler(_6btn_Click);

            //
            // _9btn
            //
            resources.ApplyResources(_9btn, "_9btn");
            _9btn.Name = "_9btn";
            _9btn.TabStop = false;
            _9btn.UseVisualStyleBackColor = true;
            _9btn.Click += new System.EventHandler(_9btn_Click);

            //
            // _equalBtn
            // 
            resources.ApplyResources(_equalBtn, "_equalBtn");
            _equalBtn.Name = "_equalBtn";
            _equalBtn.UseVisualStyleBackColor = true;
            _equalBtn.Click += new System.EventHandler(_equalBtn_Click);
            
            //
            // _plusBtn
            //
            resources.ApplyResources(_plusBtn, "_plusBtn");
            _plusBtn.Name = "_plusBtn";
            _plusBtn.TabStop = false;
            _plusBtn.UseVisualStyleBackColor = true;
            _plusBtn.Click += new System.EventHandler(_plusBtn_Click);
            
            //
            // _substractBtn
            //
            resources.ApplyResources(_substractBtn, "_substractBtn");
            _substractBtn.Name = "_substractBtn";
            _substractBtn.TabStop = false;
            _substractBtn.UseVisualStyleBackColor = true;
            _substractBtn.Click += new System.EventHandler(_subtractBtn_Click);
            
            //
            // _multiplyBtn
            //
            resources.ApplyResources(_multiplyBtn, "_multiplyBtn");
            _multiplyBtn.Name = "_multiplyBtn";
            _multiplyBtn.TabStop = false;
            _multiplyBtn.UseVisualStyleBackColor = true;
            _multiplyBtn.Click += new System.EventHandler(_multiplyBtn_Click);
            
            //
            // _divideBtn
            //
            resources.ApplyResources(_divideBtn, "_divideBtn");
            _divideBtn.Name = "_divideBtn";
            _divideBtn.TabStop = false;
            _divideBtn.UseVisualStyleBackColor = true;
            _divideBtn.Click += new System.EventHandler(_divideBtn_Click);
            
            //
            // _mplusBtn
            //
            resources.ApplyResources(_mplusBtn, "_mplusBtn");
            _mplusBtn.Name = "_mplusBtn";
            _mplusBtn.TabStop = false;
            _mplusBtn.UseVisualStyleBackColor = true;
            _mplusBtn.Click += new System.EventHandler(_mAddBtn_Click);

            //
            // _mClearBtn
            //
            resources.ApplyResources(_mClearBtn, "_mClearBtn");
            _mClearBtn.Name = "_mClearBtn";
            _mClearBtn.TabStop = false;
            _mClearBtn.UseVisualStyleBackColor = true;
            _mClearBtn.Click += new System.EventHandler(_mClearBtn_Click);

            //
            // _mrBtn
            //
            resources.ApplyResources(_mrBtn, "_mrBtn");
            _mrBtn.Name = "_mrBtn";
            _mrBtn.TabStop = false;
            _mrBtn.UseVisualStyleBackColor = true;
            _mrBtn.Click += new System.EventHandler(_mrBtn_Click);

            //
            // _ClearBtn
            //
            resources.ApplyResources(_ClearBtn, "_ClearBtn");
            _ClearBtn.Name = "_ClearBtn";
            _ClearBtn.UseVisualStyleBackColor = true;
            _ClearBtn.Click += new System.EventHandler(_ClearBtn_Click);
            
            //
            // _mMinusButton
            //
            resources.ApplyResources(_mMinusButton, "_mMinusButton");
            _mMinusButton.Name = "_mMinusButton";
            _mMinusButton.TabStop = false;
            _mMinusButton.UseVisualStyleBackColor = true;
            _mMinusButton.Click += new System.EventHandler(_mSubstractButton_Click);
            
            //
            // _lcdPanel
            //
            _lcdPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(212)))), ((int)(((byte)(186)))));
            _lcdPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _lcdPanel.Controls.Add(_memoryContext);
            _lcdPanel.Controls.Add(_memoryLabel);
            _lcdPanel.Controls.Add(_textResult);
            resources.ApplyResources(_lcdPanel, "_lcdPanel");
            _lcdPanel.Name = "_lcdPanel";
            
            //
            // _memoryContext
            //
            resources.ApplyResources(_memoryContext, "_memoryContext");
            _memoryContext.Name = "_memoryContext";
            
            //
            // _memoryLabel
            //
            resources.ApplyResources(_memoryLabel, "_memoryLabel");
            _memoryLabel.Name = "_memoryLabel";
            
            //
            // _textResult
            //
            resources.ApplyResources(_textResult, "_textResult");
            _textResult.Name = "_textResult";
            
            //
            // _percentButton
            //
            resources.ApplyResources(_percentButton, "_percentButton");
            _percentButton.Name = "_percentButton";
            _percentButton.UseVisualStyleBackColor = true;
            _percentButton.Click += new System.EventHandler(_percentButton_Click);
            
            //
            // CalculatorForm
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_percentButton);
            Controls.Add(_lcdPanel);
            Controls.Add(_mMinusButton);
            Controls.Add(_ClearBtn);
            Controls.Add(_mrBtn);
            Controls.Add(_mClearBtn);
            Controls.Add(_mplusBtn);
            Controls.Add(_divideBtn);
            Controls.Add(_multiplyBtn);
            Controls.Add(_substractBtn);
            Controls.Add(_plusBtn);
            Controls.Add(_equalBtn);
            Controls.Add(_9btn);
            Controls.Add(_6btn);
            Controls.Add(_3btn);
            Controls.Add(_pointbtn);
            Controls.Add(_8btn);
            Controls.Add(_5btn);
            Controls.Add(_2btn);
            Controls.Add(_0btn);
            Controls.Add(_7btn);
            Controls.Add(_4btn);
            Controls.Add(_1Btn);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CalculatorForm";
            ShowIcon = false;
            Shown += new System.EventHandler(OnShown);
            FormClosed += new FormClosedEventHandler(OnFormClosed);
            
            KeyPress += new KeyPressEventHandler(Calculator_KeyPress);
            KeyDown += new KeyEventHandler(Calculator_KeyDown);
            _lcdPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
