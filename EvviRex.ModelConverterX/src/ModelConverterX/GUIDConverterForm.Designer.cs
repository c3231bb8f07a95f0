namespace EvviRex.ModelConverterX {
  partial class GUIDConverterForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIDConverterForm));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.txtFS2004 = new System.Windows.Forms.TextBox();
      this.txtFSX = new System.Windows.Forms.TextBox();
      this.cmdFS2004 = new System.Windows.Forms.Button();
      this.cmdFSX = new System.Windows.Forms.Button();
      this.lblInvalid = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 15);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(44, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "FS2004";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 42);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(27, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "FSX";
      // 
      // txtFS2004
      // 
      this.txtFS2004.Location = new System.Drawing.Point(62, 12);
      this.txtFS2004.Name = "txtFS2004";
      this.txtFS2004.Size = new System.Drawing.Size(240, 20);
      this.txtFS2004.TabIndex = 2;
      this.txtFS2004.TextChanged += new System.EventHandler(this.txtFS2004_TextChanged);
      // 
      // txtFSX
      // 
      this.txtFSX.Location = new System.Drawing.Point(62, 39);
      this.txtFSX.Name = "txtFSX";
      this.txtFSX.Size = new System.Drawing.Size(240, 20);
      this.txtFSX.TabIndex = 3;
      this.txtFSX.TextChanged += new System.EventHandler(this.txtFSX_TextChanged);
      // 
      // cmdFS2004
      // 
      this.cmdFS2004.Location = new System.Drawing.Point(310, 12);
      this.cmdFS2004.Name = "cmdFS2004";
      this.cmdFS2004.Size = new System.Drawing.Size(25, 20);
      this.cmdFS2004.TabIndex = 4;
      this.cmdFS2004.Text = "\\/";
      this.cmdFS2004.UseVisualStyleBackColor = true;
      this.cmdFS2004.Click += new System.EventHandler(this.cmdFS2004_Click);
      // 
      // cmdFSX
      // 
      this.cmdFSX.Location = new System.Drawing.Point(310, 40);
      this.cmdFSX.Name = "cmdFSX";
      this.cmdFSX.Size = new System.Drawing.Size(25, 20);
      this.cmdFSX.TabIndex = 5;
      this.cmdFSX.Text = "/\\";
      this.cmdFSX.UseVisualStyleBackColor = true;
      this.cmdFSX.Click += new System.EventHandler(this.cmdFSX_Click);
      // 
      // lblInvalid
      // 
      this.lblInvalid.AutoSize = true;
      this.lblInvalid.ForeColor = System.Drawing.Color.Red;
      this.lblInvalid.Location = new System.Drawing.Point(59, 70);
      this.lblInvalid.Name = "lblInvalid";
      this.lblInvalid.Size = new System.Drawing.Size(148, 13);
      this.lblInvalid.TabIndex = 6;
      this.lblInvalid.Text = "The entered GUID is not valid";
      this.lblInvalid.Visible = false;
      // 
      // GUIDConverterForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(344, 92);
      this.Controls.Add(this.lblInvalid);
      this.Controls.Add(this.cmdFSX);
      this.Controls.Add(this.cmdFS2004);
      this.Controls.Add(this.txtFSX);
      this.Controls.Add(this.txtFS2004);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(350, 120);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(350, 120);
      this.Name = "GUIDConverterForm";
      this.Text = "GUIDConverter";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtFS2004;
    private System.Windows.Forms.TextBox txtFSX;
    private System.Windows.Forms.Button cmdFS2004;
    private System.Windows.Forms.Button cmdFSX;
    private System.Windows.Forms.Label lblInvalid;
  }
}
