namespace EvviRex.ModelConverterX
{
  partial class AttachedObjectAutoPlatform
  {
    /// <summary>
    ///  Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur Windows Form

    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachedObjectAutoPlatform));
      this.txtNormalUpwards = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.chkFilterMaterial = new System.Windows.Forms.CheckBox();
      this.cmbMaterial = new System.Windows.Forms.ComboBox();
      this.cmdRun = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.txtNormalUpwards)).BeginInit();
      this.SuspendLayout();
      // 
      // txtNormalUpwards
      // 
      this.txtNormalUpwards.DecimalPlaces = 3;
      this.txtNormalUpwards.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.txtNormalUpwards.Location = new System.Drawing.Point(132, 12);
      this.txtNormalUpwards.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtNormalUpwards.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.txtNormalUpwards.Name = "txtNormalUpwards";
      this.txtNormalUpwards.Size = new System.Drawing.Size(62, 20);
      this.txtNormalUpwards.TabIndex = 0;
      this.txtNormalUpwards.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 14);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(109, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "Filter normal upwards:";
      // 
      // chkFilterMaterial
      // 
      this.chkFilterMaterial.AutoSize = true;
      this.chkFilterMaterial.Location = new System.Drawing.Point(15, 40);
      this.chkFilterMaterial.Name = "chkFilterMaterial";
      this.chkFilterMaterial.Size = new System.Drawing.Size(111, 17);
      this.chkFilterMaterial.TabIndex = 2;
      this.chkFilterMaterial.Text = "Only with material:";
      this.chkFilterMaterial.UseVisualStyleBackColor = true;
      this.chkFilterMaterial.CheckedChanged += new System.EventHandler(this.chkFilterMaterial_CheckedChanged);
      // 
      // cmbMaterial
      // 
      this.cmbMaterial.Enabled = false;
      this.cmbMaterial.FormattingEnabled = true;
      this.cmbMaterial.Location = new System.Drawing.Point(132, 38);
      this.cmbMaterial.Name = "cmbMaterial";
      this.cmbMaterial.Size = new System.Drawing.Size(144, 21);
      this.cmbMaterial.TabIndex = 3;
      // 
      // cmdRun
      // 
      this.cmdRun.Location = new System.Drawing.Point(156, 79);
      this.cmdRun.Name = "cmdRun";
      this.cmdRun.Size = new System.Drawing.Size(75, 23);
      this.cmdRun.TabIndex = 4;
      this.cmdRun.Text = "Run";
      this.cmdRun.UseVisualStyleBackColor = true;
      this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
      // 
      // cmdCancel
      // 
      this.cmdCancel.Location = new System.Drawing.Point(75, 79);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(75, 23);
      this.cmdCancel.TabIndex = 5;
      this.cmdCancel.Text = "Cancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // AttachedObjectAutoPlatform
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(288, 114);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cmdRun);
      this.Controls.Add(this.cmbMaterial);
      this.Controls.Add(this.chkFilterMaterial);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.txtNormalUpwards);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximumSize = new System.Drawing.Size(304, 148);
      this.MinimumSize = new System.Drawing.Size(304, 148);
      this.Name = "AttachedObjectAutoPlatform";
      this.Text = "Auto platform";
      ((System.ComponentModel.ISupportInitialize)(this.txtNormalUpwards)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.NumericUpDown txtNormalUpwards;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox chkFilterMaterial;
    private System.Windows.Forms.ComboBox cmbMaterial;
    private System.Windows.Forms.Button cmdRun;
    private System.Windows.Forms.Button cmdCancel;
  }
}
