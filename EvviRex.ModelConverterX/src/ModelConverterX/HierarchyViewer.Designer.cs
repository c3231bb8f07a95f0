namespace EvviRex.ModelConverterX {
  partial class HierarchyViewer {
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyViewer));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.tvwSceneGraph = new System.Windows.Forms.TreeView();
      this.tvwNode = new System.Windows.Forms.TreeView();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.tvwSceneGraph);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.tvwNode);
      this.splitContainer1.Size = new System.Drawing.Size(523, 328);
      this.splitContainer1.SplitterDistance = 220;
      this.splitContainer1.TabIndex = 0;
      // 
      // tvwSceneGraph
      // 
      this.tvwSceneGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvwSceneGraph.Location = new System.Drawing.Point(0, 0);
      this.tvwSceneGraph.Name = "tvwSceneGraph";
      this.tvwSceneGraph.Size = new System.Drawing.Size(220, 328);
      this.tvwSceneGraph.TabIndex = 0;
      this.tvwSceneGraph.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwSceneGraph_AfterSelect);
      // 
      // tvwNode
      // 
      this.tvwNode.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvwNode.Location = new System.Drawing.Point(0, 0);
      this.tvwNode.Name = "tvwNode";
      this.tvwNode.Size = new System.Drawing.Size(299, 328);
      this.tvwNode.TabIndex = 0;
      // 
      // HierarchyViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(523, 328);
      this.Controls.Add(this.splitContainer1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "HierarchyViewer";
      this.ShowInTaskbar = false;
      this.Text = "Hierarchy Viewer";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HierarchyViewer_FormClosing);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.TreeView tvwSceneGraph;
    private System.Windows.Forms.TreeView tvwNode;
  }
}
