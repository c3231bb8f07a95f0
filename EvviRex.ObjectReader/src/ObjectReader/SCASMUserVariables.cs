/*
 * A small fixed-size dialog that collects four user variable values as text. The constructor
 * presets DialogResult to Cancel. Apply turns empty boxes into "0", copies the four texts into the
 * array exposed by UserVariables, sets OK and closes. Callers should read UserVariables only after
 * an OK result, because before Apply runs its four entries are still null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvviRex.ObjectReader
{
    public class SCASMUserVariables : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUser1;
        private System.Windows.Forms.TextBox txtUser2;
        private System.Windows.Forms.TextBox txtUser4;
        private System.Windows.Forms.TextBox txtUser3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button cmdApply;

        /// <summary>
        /// Entries follow box order 1 to 4. UserVariables returns this same array instance, so a
        /// caller holding it sees the values Apply writes.
        /// </summary>
        private string[] mUserVars = new string[4];
        private System.ComponentModel.IContainer components = null;

        public SCASMUserVariables()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			this.InitializeComponent();
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		public string[] UserVariables
		{
            get { return this.mUserVars; }
		}

        private void cmdApply_Click(object sender, System.EventArgs e)
        {
            
                // An empty box is set to "0" in the control itself, so every stored entry is
                // non-empty; for example, a cleared box 3 gives mUserVars[2] == "0". The text is
                // not checked for being numeric.
                if (this.txtUser1.Text.Length == 0)
                {
                    this.txtUser1.Text = "0";
                }

                if (this.txtUser2.Text.Length == 0)
                {
                    this.txtUser2.Text = "0";
                }

                if (this.txtUser3.Text.Length == 0)
                {
                    this.txtUser3.Text = "0";
                }

                if (this.txtUser4.Text.Length == 0)
                {
                    this.txtUser4.Text = "0";
                }

                this.mUserVars[0] = this.txtUser1.Text;
                this.mUserVars[1] = this.txtUser2.Text;
                this.mUserVars[2] = this.txtUser3.Text;
                this.mUserVars[3] = this.txtUser4.Text;

                // Setting DialogResult before Close makes a modal ShowDialog call return OK
                // instead of the preset Cancel.
                this.DialogResult = DialogResult.OK;
                this.Close();
         }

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


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCASMUserVariables));

            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUser1 = new System.Windows.Forms.TextBox();
            this.txtUser2 = new System.Windows.Forms.TextBox();
            this.txtUser4 = new System.Windows.Forms.TextBox();
            this.txtUser3 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "User variable 1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "User variable 2";
            // 
            // txtUser1
            // 
            this.txtUser1.Location = new System.Drawing.Point(121, 12);
            this.txtUser1.Name = "txtUser1";
            this.txtUser1.Size = new System.Drawing.Size(100, 20);
            this.txtUser1.TabIndex = 2;
            this.txtUser1.Text = "0";
            // 
            // txtUser2
            // 
            this.txtUser2.Location = new System.Drawing.Point(121, 38);
            this.txtUser2.Name = "txtUser2";
            this.txtUser2.Size = new System.Drawing.Size(100, 20);
            this.txtUser2.TabIndex = 3;
            this.txtUser2.Text = "0";
            // 
            // txtUser4
            // 
            this.txtUser4.Location = new System.Drawing.Point(121, 90);
            this.txtUser4.Name = "txtUser4";
            this.txtUser4.Size = new System.Drawing.Size(100, 20);
            this.txtUser4.TabIndex = 5;
            this.txtUser4.Text = "0";
            // 
            // txtUser3
            // 
            this.txtUser3.Location = new System.Drawing.Point(121, 64);
            this.txtUser3.Name = "txtUser3";
            this.txtUser3.Size = new System.Drawing.Size(100, 20);
            this.txtUser3.TabIndex = 4;
            this.txtUser3.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "User variable 3";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "User variable 4";
            // 
            // cmdApply
            // 
            this.cmdApply.Location = new System.Drawing.Point(146, 116);
            this.cmdApply.Name = "cmdApply";
            this.cmdApply.Size = new System.Drawing.Size(75, 23);
            this.cmdApply.TabIndex = 8;
            this.cmdApply.Text = "Apply";
            this.cmdApply.UseVisualStyleBackColor = true;
            this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
            // 
            // SCASMUserVariables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(242, 159);
            this.Controls.Add(this.cmdApply);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtUser4);
            this.Controls.Add(this.txtUser3);
            this.Controls.Add(this.txtUser2);
            this.Controls.Add(this.txtUser1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(248, 183);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(248, 183);
            this.Name = "SCASMUserVariables";
            this.Text = "Replace user variables";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
