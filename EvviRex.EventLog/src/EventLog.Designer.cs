namespace EvviRex.EventLog
{
    partial class EventLog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstEventLog = new System.Windows.Forms.ListView();
            this.mnuLogCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyEntryToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstLog = new System.Windows.Forms.ToolStrip();
            this.tlstiSaveLog = new System.Windows.Forms.ToolStripButton();
            this.tlstiClearLog = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmbFilterLog = new System.Windows.Forms.ToolStripComboBox();
            this.eventTimer = new System.Windows.Forms.Timer(this.components);
            this.mnuLogCopy.SuspendLayout();
            this.tlstLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstEventLog
            // 
            this.lstEventLog.ContextMenuStrip = this.mnuLogCopy;
            this.lstEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstEventLog.FullRowSelect = true;
            this.lstEventLog.GridLines = true;
            this.lstEventLog.Location = new System.Drawing.Point(0, 0);
            this.lstEventLog.MultiSelect = false;
            this.lstEventLog.Name = "lstEventLog";
            this.lstEventLog.Size = new System.Drawing.Size(564, 405);
            this.lstEventLog.TabIndex = 12;
            this.lstEventLog.UseCompatibleStateImageBehavior = false;
            this.lstEventLog.View = System.Windows.Forms.View.Details;
            // 
            // mnuLogCopy
            // 
            this.mnuLogCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyEntryToClipboardToolStripMenuItem});
            this.mnuLogCopy.Name = "mnuLogCopy";
            this.mnuLogCopy.Size = new System.Drawing.Size(200, 26);
            this.mnuLogCopy.Opening += new System.ComponentModel.CancelEventHandler(this.mnuLogCopy_Opening);
            // 
            // copyEntryToClipboardToolStripMenuItem
            // 
            this.copyEntryToClipboardToolStripMenuItem.Name = "copyEntryToClipboardToolStripMenuItem";
            this.copyEntryToClipboardToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.copyEntryToClipboardToolStripMenuItem.Text = "&Copy entry to clipboard";
            this.copyEntryToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyEntryToClipboardToolStripMenuItem_Click);
            // 
            // tlstLog
            // 
            this.tlstLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlstLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlstLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiSaveLog,
            this.tlstiClearLog,
            this.toolStripSeparator1,
            this.cmbFilterLog});
            this.tlstLog.Location = new System.Drawing.Point(0, 405);
            this.tlstLog.Name = "tlstLog";
            this.tlstLog.Size = new System.Drawing.Size(564, 25);
            this.tlstLog.TabIndex = 13;
            this.tlstLog.Text = "tlstLog";
            // 
            // tlstiSaveLog
            // 
            this.tlstiSaveLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiSaveLog.Image = global::EvviRex.EventLog.Properties.Resources.accessories_text_editor;
            this.tlstiSaveLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiSaveLog.Name = "tlstiSaveLog";
            this.tlstiSaveLog.Size = new System.Drawing.Size(23, 22);
            this.tlstiSaveLog.Text = "Save event log to file";
            this.tlstiSaveLog.Click += new System.EventHandler(this.tlstiSaveLog_Click);
            // 
            // tlstiClearLog
            // 
            this.tlstiClearLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiClearLog.Image = global::EvviRex.EventLog.Properties.Resources.edit_clear;
            this.tlstiClearLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiClearLog.Name = "tlstiClearLog";
            this.tlstiClearLog.Size = new System.Drawing.Size(23, 22);
            this.tlstiClearLog.Text = "Clear event log";
            this.tlstiClearLog.Click += new System.EventHandler(this.tlstiClearLog_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // cmbFilterLog
            // 
            this.cmbFilterLog.Items.AddRange(new object[] {
            "Any",
            "Info",
            "Warning",
            "Error"});
            this.cmbFilterLog.Name = "cmbFilterLog";
            this.cmbFilterLog.Size = new System.Drawing.Size(121, 25);
            this.cmbFilterLog.Text = "Set event log filter level";
            this.cmbFilterLog.TextChanged += new System.EventHandler(this.cmbFilterLog_TextChanged);
            // 
            // eventTimer
            // 
            this.eventTimer.Interval = 250;
            this.eventTimer.Tick += new System.EventHandler(this.eventTimer_Tick);
            // 
            // EventLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstEventLog);
            this.Controls.Add(this.tlstLog);
            this.Name = "EventLog";
            this.Size = new System.Drawing.Size(564, 430);
            this.Resize += new System.EventHandler(this.EventLog_Resize);
            this.mnuLogCopy.ResumeLayout(false);
            this.tlstLog.ResumeLayout(false);
            this.tlstLog.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lstEventLog;
        private System.Windows.Forms.ToolStrip tlstLog;
        private System.Windows.Forms.ToolStripButton tlstiSaveLog;
        private System.Windows.Forms.ToolStripButton tlstiClearLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox cmbFilterLog;
        private System.Windows.Forms.ContextMenuStrip mnuLogCopy;
        private System.Windows.Forms.ToolStripMenuItem copyEntryToClipboardToolStripMenuItem;
        private System.Windows.Forms.Timer eventTimer;
    }
}
