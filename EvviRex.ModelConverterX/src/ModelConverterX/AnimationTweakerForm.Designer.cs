namespace EvviRex.ModelConverterX
{
    partial class AnimationTweakerForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationTweakerForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtImport = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtExport = new System.Windows.Forms.TextBox();
            this.cmdExport = new System.Windows.Forms.Button();
            this.cmdInputBrowse = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Object to import:";
            // 
            // txtImport
            // 
            this.txtImport.Location = new System.Drawing.Point(136, 13);
            this.txtImport.Name = "txtImport";
            this.txtImport.Size = new System.Drawing.Size(255, 20);
            this.txtImport.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "FS2004 MDL to export:";
            // 
            // txtExport
            // 
            this.txtExport.Location = new System.Drawing.Point(136, 39);
            this.txtExport.Name = "txtExport";
            this.txtExport.Size = new System.Drawing.Size(255, 20);
            this.txtExport.TabIndex = 3;
            // 
            // cmdExport
            // 
            this.cmdExport.Location = new System.Drawing.Point(168, 78);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(75, 23);
            this.cmdExport.TabIndex = 4;
            this.cmdExport.Text = "Export";
            this.cmdExport.UseVisualStyleBackColor = true;
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // cmdInputBrowse
            // 
            this.cmdInputBrowse.Location = new System.Drawing.Point(397, 12);
            this.cmdInputBrowse.Name = "cmdInputBrowse";
            this.cmdInputBrowse.Size = new System.Drawing.Size(26, 21);
            this.cmdInputBrowse.TabIndex = 8;
            this.cmdInputBrowse.Text = "...";
            this.cmdInputBrowse.UseVisualStyleBackColor = true;
            this.cmdInputBrowse.Click += new System.EventHandler(this.cmdInputBrowse_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(397, 38);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 21);
            this.button1.TabIndex = 9;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // AnimationTweakerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(435, 118);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmdInputBrowse);
            this.Controls.Add(this.cmdExport);
            this.Controls.Add(this.txtExport);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtImport);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AnimationTweakerForm";
            this.Text = "Animation Tweaker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnimationTweakerForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtImport;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtExport;
        private System.Windows.Forms.Button cmdExport;
        private System.Windows.Forms.Button cmdInputBrowse;
        private System.Windows.Forms.Button button1;
    }
}
