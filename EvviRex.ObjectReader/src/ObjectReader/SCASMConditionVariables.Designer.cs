namespace EvviRex.ObjectReader
{
    partial class SCASMConditionVariables
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCASMConditionVariables));
            this.cmdSet = new System.Windows.Forms.Button();
            this.valueGrid = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.Variable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NumValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.valueGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdSet
            // 
            this.cmdSet.Location = new System.Drawing.Point(261, 189);
            this.cmdSet.Name = "cmdSet";
            this.cmdSet.Size = new System.Drawing.Size(75, 23);
            this.cmdSet.TabIndex = 8;
            this.cmdSet.Text = "Set";
            this.cmdSet.UseVisualStyleBackColor = true;
            this.cmdSet.Click += new System.EventHandler(this.cmdApply_Click);
            // 
            // valueGrid
            // 
            this.valueGrid.AllowUserToAddRows = false;
            this.valueGrid.AllowUserToDeleteRows = false;
            this.valueGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.valueGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Variable,
            this.NumValue});
            this.valueGrid.Location = new System.Drawing.Point(12, 12);
            this.valueGrid.MultiSelect = false;
            this.valueGrid.Name = "valueGrid";
            this.valueGrid.RowHeadersVisible = false;
            this.valueGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.valueGrid.ShowEditingIcon = false;
            this.valueGrid.Size = new System.Drawing.Size(324, 173);
            this.valueGrid.TabIndex = 9;
            this.valueGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.valueGrid_CellValidating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Image = global::EvviRex.ObjectReader.Resource1.help_browser;
            this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Location = new System.Drawing.Point(12, 196);
            this.label1.MinimumSize = new System.Drawing.Size(0, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(243, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "       Hover over the variable name to see help text";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Variable
            // 
            this.Variable.Frozen = true;
            this.Variable.HeaderText = "Variable";
            this.Variable.Name = "Variable";
            this.Variable.ReadOnly = true;
            this.Variable.Width = 150;
            // 
            // NumValue
            // 
            this.NumValue.Frozen = true;
            this.NumValue.HeaderText = "Value";
            this.NumValue.Name = "NumValue";
            this.NumValue.Width = 120;
            // 
            // SCASMConditionVariables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 226);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.valueGrid);
            this.Controls.Add(this.cmdSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(350, 250);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 250);
            this.Name = "SCASMConditionVariables";
            this.Text = "Set condition variables";
            ((System.ComponentModel.ISupportInitialize)(this.valueGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cmdSet;
        private System.Windows.Forms.DataGridView valueGrid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Variable;
        private System.Windows.Forms.DataGridViewTextBoxColumn NumValue;
    }
}
