/*
 * Shows a running list of change descriptions. The window registers with EventDistributor when
 * created, adds each description it receives, and unregisters when it closes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX {
	/// <summary>
	/// Lists change descriptions received from the event distributor.
	/// </summary>
	public class ChangeHistory : Form, ReceiveObjectChanged {
		private ListBox lstActions;

		private IContainer components = null;

		public ChangeHistory() {
			InitializeComponent();
			lstActions.Items.Clear();
			EventDistributor.Instance.RegisterComponent(this);
		}

		public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription) {
			// An AllObjects change empties the list first, so the list shows only changes since the
			// last global change.
			if (level == ObjectChangeLevel.AllObjects) {
				lstActions.Items.Clear();
			}
			// Entries are added in the order they arrive, so the newest appears at the bottom.
			lstActions.Items.Add(changeDescription);
		}

		/// <summary>
		/// Removes the registration made in the constructor.
		/// </summary>
		void ChangeHistory_FormClosing(object sender, FormClosingEventArgs e) {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		#region Vom Windows Form-Designer generierter Code

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(ChangeHistory));
			this.lstActions = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			//
			// lstActions
			//
			this.lstActions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstActions.FormattingEnabled = true;
			this.lstActions.Location = new System.Drawing.Point(0, 0);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(293, 303);
			this.lstActions.TabIndex = 0;
			//
			// ChangeHistory
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(293, 306);
			this.Controls.Add(this.lstActions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Name = "ChangeHistory";
			this.Text = "Change History";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChangeHistory_FormClosing);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
