using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvviRex.scenProc
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		public OptionsForm()
		{
			InitializeComponent();
			// The grid edits a new scenProcSetting object, created each time this form is built.
			pgdOptions.SelectedObject = new scenProcSetting();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, never from the
			// finalizer.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.pgdOptions = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// pgdOptions
			// 
			this.pgdOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgdOptions.Location = new System.Drawing.Point(0, 0);
			this.pgdOptions.Name = "pgdOptions";
			this.pgdOptions.Size = new System.Drawing.Size(339, 367);
			this.pgdOptions.TabIndex = 0;
			// 
			// OptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(339, 367);
			this.Controls.Add(this.pgdOptions);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OptionsForm";
			this.Text = "Options";
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.PropertyGrid pgdOptions;
		private System.ComponentModel.IContainer components = null;
	}
}
