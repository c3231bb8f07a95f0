/*
 * A dialog that builds a simplified level of detail for a 3D model from one of its existing
 * levels, and lets the user manage that model's levels. Setting ObjectModel fills a statistics
 * list and a source-level combobox, and creates the factory that does the simplification. A build
 * copies the settings into LODCreatorArg on the UI thread and hands them to bwLOD, whose DoWork
 * calls the factory's GetLOD. The factory's progress events reach the progress bar through
 * ReportProgress. On completion the lists refresh and events ask the host to redraw and select the
 * new level. The list also renames a level by label edit, removes one with Backspace, and adds an
 * empty level, all blocked while bwLOD is busy.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using EvviRex.ObjectEditor;
using EvviRex.ObjectModel3D;

namespace EvviRex
{
    public class LODCreator : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TrackBar sldGroundClamp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TrackBar sldPreserveMaterial;
        private System.Windows.Forms.ListView lstStats;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar sldAreaPenalty;
        private System.Windows.Forms.ComboBox cmbFromLOD;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown txtToLOD;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TrackBar sldPreserveMapping;
        private System.Windows.Forms.NumericUpDown txtTarget;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkAutoUpdate;
        private System.Windows.Forms.Button cmdCalculate;
        private System.Windows.Forms.NumericUpDown txtEmptyLOD;
        private System.Windows.Forms.Button cmdEmptyLOD;
        private System.Windows.Forms.CheckBox chkMaxError;
        private System.Windows.Forms.NumericUpDown txtMaxError;
        private ProgressBar pgbLOD;
        /// <summary>
        /// The single worker for builds; its IsBusy flag gates new builds, label edits, removals
        /// and empty-level additions.
        /// </summary>
        private BackgroundWorker bwLOD;
        
        /// <summary>
        /// Snapshot of the dialog settings taken on the UI thread, so the worker never reads
        /// controls while it runs.
        /// </summary>
        private struct LODCreatorArg
        {
            /// <summary>
            /// Triangle count wanted in the new level, taken from txtTarget, which allows 1 to
            /// 1,000,000.
            /// </summary>
            public int target;
            public double preserveMaterial;
            public double preserveMapping;
            public double groundClamp;
            public double areaPenalty;
            /// <summary>
            /// Source level number converted from the combobox selection; it is 0 when nothing is
            /// selected, because Convert.ToInt32 returns 0 for null.
            /// </summary>
            public int fromLOD;
            public int toLOD;
            /// <summary>
            /// Sent to GetLOD together with maxErrorValue, so the factory receives the limit even
            /// when the box is unticked.
            /// </summary>
            public bool maxErrorChecked;
            public double maxErrorValue;
        }

        private System.ComponentModel.IContainer components = null;                

        public LODCreator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the designer container is released, and only when disposing is true; the base call
        /// runs in both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sets the starting state the handlers rely on. The mapping slider and its label start
        /// disabled at 5, and nothing in this class enables them, so builds pass a mapping weight
        /// of 0.5. The error box starts disabled with a step and value of 0.001, since the decimal
        /// scale is 3. bwLOD reports progress but is not set up for cancellation.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LODCreator));
            this.sldGroundClamp = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.sldPreserveMaterial = new System.Windows.Forms.TrackBar();
            this.lstStats = new System.Windows.Forms.ListView();
            this.label3 = new System.Windows.Forms.Label();
            this.sldAreaPenalty = new System.Windows.Forms.TrackBar();
            this.cmbFromLOD = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtToLOD = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.sldPreserveMapping = new System.Windows.Forms.TrackBar();
            this.txtTarget = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.chkAutoUpdate = new System.Windows.Forms.CheckBox();
            this.cmdCalculate = new System.Windows.Forms.Button();
            this.txtEmptyLOD = new System.Windows.Forms.NumericUpDown();
            this.cmdEmptyLOD = new System.Windows.Forms.Button();
            this.chkMaxError = new System.Windows.Forms.CheckBox();
            this.txtMaxError = new System.Windows.Forms.NumericUpDown();
            this.pgbLOD = new System.Windows.Forms.ProgressBar();
            this.bwLOD = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.sldGroundClamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldPreserveMaterial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAreaPenalty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToLOD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldPreserveMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmptyLOD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxError)).BeginInit();
            this.SuspendLayout();
            // 
            // sldGroundClamp
            // 
            this.sldGroundClamp.AutoSize = false;
            this.sldGroundClamp.LargeChange = 2;
            this.sldGroundClamp.Location = new System.Drawing.Point(414, 108);
            this.sldGroundClamp.Name = "sldGroundClamp";
            this.sldGroundClamp.Size = new System.Drawing.Size(174, 20);
            this.sldGroundClamp.TabIndex = 11;
            this.sldGroundClamp.TickFrequency = 2;
            this.sldGroundClamp.Value = 10;
            this.sldGroundClamp.Scroll += new System.EventHandler(this.sldGroundClamp_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(414, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Ground clamp (0-10):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(414, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(159, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Preserve material borders (0-10):";
            // 
            // sldPreserveMaterial
            // 
            this.sldPreserveMaterial.AutoSize = false;
            this.sldPreserveMaterial.LargeChange = 2;
            this.sldPreserveMaterial.Location = new System.Drawing.Point(414, 30);
            this.sldPreserveMaterial.Name = "sldPreserveMaterial";
            this.sldPreserveMaterial.Size = new System.Drawing.Size(174, 20);
            this.sldPreserveMaterial.TabIndex = 13;
            this.sldPreserveMaterial.TickFrequency = 2;
            this.sldPreserveMaterial.Value = 5;
            this.sldPreserveMaterial.Scroll += new System.EventHandler(this.sldPreserveMaterial_Scroll);
            // 
            // lstStats
            // 
            this.lstStats.LabelEdit = true;
            this.lstStats.Location = new System.Drawing.Point(12, 11);
            this.lstStats.MultiSelect = false;
            this.lstStats.Name = "lstStats";
            this.lstStats.Size = new System.Drawing.Size(174, 145);
            this.lstStats.TabIndex = 17;
            this.lstStats.UseCompatibleStateImageBehavior = false;
            this.lstStats.View = System.Windows.Forms.View.Details;
            this.lstStats.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstStats_AfterLabelEdit);
            this.lstStats.SelectedIndexChanged += new System.EventHandler(this.lstStats_SelectedIndexChanged);
            this.lstStats.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstStats_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(417, 131);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Triangle area penalty (0-10):";
            // 
            // sldAreaPenalty
            // 
            this.sldAreaPenalty.AutoSize = false;
            this.sldAreaPenalty.LargeChange = 2;
            this.sldAreaPenalty.Location = new System.Drawing.Point(417, 147);
            this.sldAreaPenalty.Name = "sldAreaPenalty";
            this.sldAreaPenalty.Size = new System.Drawing.Size(171, 20);
            this.sldAreaPenalty.TabIndex = 18;
            this.sldAreaPenalty.TickFrequency = 2;
            this.sldAreaPenalty.Scroll += new System.EventHandler(this.sldAreaPenalty_Scroll);
            // 
            // cmbFromLOD
            // 
            this.cmbFromLOD.FormattingEnabled = true;
            this.cmbFromLOD.Location = new System.Drawing.Point(305, 11);
            this.cmbFromLOD.Name = "cmbFromLOD";
            this.cmbFromLOD.Size = new System.Drawing.Size(78, 21);
            this.cmbFromLOD.TabIndex = 20;
            this.cmbFromLOD.SelectedIndexChanged += new System.EventHandler(this.cmbFromLOD_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(212, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 21;
            this.label4.Text = "From LOD:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(212, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "To LOD:";
            // 
            // txtToLOD
            // 
            this.txtToLOD.Location = new System.Drawing.Point(305, 39);
            this.txtToLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.txtToLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtToLOD.Name = "txtToLOD";
            this.txtToLOD.Size = new System.Drawing.Size(78, 20);
            this.txtToLOD.TabIndex = 24;
            this.txtToLOD.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(417, 53);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "Preserve texture mapping (0-10):";
            // 
            // sldPreserveMapping
            // 
            this.sldPreserveMapping.AutoSize = false;
            this.sldPreserveMapping.Enabled = false;
            this.sldPreserveMapping.LargeChange = 2;
            this.sldPreserveMapping.Location = new System.Drawing.Point(417, 69);
            this.sldPreserveMapping.Name = "sldPreserveMapping";
            this.sldPreserveMapping.Size = new System.Drawing.Size(171, 20);
            this.sldPreserveMapping.TabIndex = 25;
            this.sldPreserveMapping.TickFrequency = 2;
            this.sldPreserveMapping.Value = 5;
            this.sldPreserveMapping.Scroll += new System.EventHandler(this.sldPreserveMapping_Scroll);
            // 
            // txtTarget
            // 
            this.txtTarget.Location = new System.Drawing.Point(305, 65);
            this.txtTarget.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.txtTarget.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new System.Drawing.Size(78, 20);
            this.txtTarget.TabIndex = 27;
            this.txtTarget.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtTarget.ValueChanged += new System.EventHandler(this.txtTarget_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(212, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(78, 13);
            this.label7.TabIndex = 28;
            this.label7.Text = "Triangle target:";
            // 
            // chkAutoUpdate
            // 
            this.chkAutoUpdate.AutoSize = true;
            this.chkAutoUpdate.Location = new System.Drawing.Point(212, 95);
            this.chkAutoUpdate.Name = "chkAutoUpdate";
            this.chkAutoUpdate.Size = new System.Drawing.Size(94, 17);
            this.chkAutoUpdate.TabIndex = 29;
            this.chkAutoUpdate.Text = "Auto calculate";
            this.chkAutoUpdate.UseVisualStyleBackColor = true;
            // 
            // cmdCalculate
            // 
            this.cmdCalculate.Location = new System.Drawing.Point(305, 91);
            this.cmdCalculate.Name = "cmdCalculate";
            this.cmdCalculate.Size = new System.Drawing.Size(78, 23);
            this.cmdCalculate.TabIndex = 30;
            this.cmdCalculate.Text = "Calculate";
            this.cmdCalculate.UseVisualStyleBackColor = true;
            this.cmdCalculate.Click += new System.EventHandler(this.cmdCalculate_Click);
            // 
            // txtEmptyLOD
            // 
            this.txtEmptyLOD.Location = new System.Drawing.Point(108, 163);
            this.txtEmptyLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.txtEmptyLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtEmptyLOD.Name = "txtEmptyLOD";
            this.txtEmptyLOD.Size = new System.Drawing.Size(78, 20);
            this.txtEmptyLOD.TabIndex = 32;
            this.txtEmptyLOD.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // cmdEmptyLOD
            // 
            this.cmdEmptyLOD.Location = new System.Drawing.Point(12, 160);
            this.cmdEmptyLOD.Name = "cmdEmptyLOD";
            this.cmdEmptyLOD.Size = new System.Drawing.Size(90, 23);
            this.cmdEmptyLOD.TabIndex = 33;
            this.cmdEmptyLOD.Text = "Add empty LOD";
            this.cmdEmptyLOD.UseVisualStyleBackColor = true;
            this.cmdEmptyLOD.Click += new System.EventHandler(this.cmdEmptyLOD_Click);
            // 
            // chkMaxError
            // 
            this.chkMaxError.AutoSize = true;
            this.chkMaxError.Location = new System.Drawing.Point(212, 121);
            this.chkMaxError.Name = "chkMaxError";
            this.chkMaxError.Size = new System.Drawing.Size(94, 17);
            this.chkMaxError.TabIndex = 34;
            this.chkMaxError.Text = "Maximum error";
            this.chkMaxError.UseVisualStyleBackColor = true;
            this.chkMaxError.CheckedChanged += new System.EventHandler(this.chkMaxError_CheckedChanged);
            // 
            // txtMaxError
            // 
            this.txtMaxError.DecimalPlaces = 6;
            this.txtMaxError.Enabled = false;
            this.txtMaxError.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.txtMaxError.Location = new System.Drawing.Point(305, 120);
            this.txtMaxError.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtMaxError.Name = "txtMaxError";
            this.txtMaxError.Size = new System.Drawing.Size(78, 20);
            this.txtMaxError.TabIndex = 35;
            this.txtMaxError.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            // 
            // pgbLOD
            // 
            this.pgbLOD.Location = new System.Drawing.Point(215, 173);
            this.pgbLOD.Name = "pgbLOD";
            this.pgbLOD.Size = new System.Drawing.Size(373, 11);
            this.pgbLOD.TabIndex = 36;
            this.pgbLOD.Visible = false;
            // 
            // bwLOD
            // 
            this.bwLOD.WorkerReportsProgress = true;
            this.bwLOD.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwLOD_DoWork);
            this.bwLOD.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwLOD_RunWorkerCompleted);
            this.bwLOD.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwLOD_ProgressChanged);
            // 
            // LODCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 196);
            this.Controls.Add(this.pgbLOD);
            this.Controls.Add(this.txtMaxError);
            this.Controls.Add(this.chkMaxError);
            this.Controls.Add(this.cmdEmptyLOD);
            this.Controls.Add(this.txtEmptyLOD);
            this.Controls.Add(this.cmdCalculate);
            this.Controls.Add(this.chkAutoUpdate);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtTarget);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.sldPreserveMapping);
            this.Controls.Add(this.txtToLOD);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbFromLOD);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sldAreaPenalty);
            this.Controls.Add(this.lstStats);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sldPreserveMaterial);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sldGroundClamp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(623, 230);
            this.MinimumSize = new System.Drawing.Size(623, 230);
            this.Name = "LODCreator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Level of Detail Creator";
            ((System.ComponentModel.ISupportInitialize)(this.sldGroundClamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldPreserveMaterial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAreaPenalty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtToLOD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldPreserveMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmptyLOD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion        

        /// <summary>
        /// Raised after a level is removed and after every finished build, including failed ones.
        /// </summary>
        public delegate void RequestPreviewRedraw();
        /// <summary>
        /// Synchronized accessors serialise subscribe and unsubscribe on this instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event RequestPreviewRedraw OnRequestPreviewRedraw;

        /// <summary>
        /// Carries a level number; raised when a list row is selected and after a successful build.
        /// </summary>
        public delegate void SelectedLODChanged(int lod);
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SelectedLODChanged OnSelectedLODChanged;      

        /// <summary>
        /// The model is edited in place by moves, removals, added empty-level parts and the
        /// factory's builds.
        /// </summary>
        private ObjectModel mObj = null;
        /// <summary>
        /// One factory per assigned model, created in the ObjectModel setter; its progress event
        /// feeds UpdateProgressBar.
        /// </summary>
        private LODFactory mFac = null;

        /// <summary>
        /// Refreshed by FillStats; cmbFromLOD_SelectedIndexChanged looks up source triangle counts
        /// here, so it must be current before the combobox selection changes.
        /// </summary>
        private ObjectStatistics mStats = null;

        #region Properties
        /// <summary>
        /// Assigning a model creates a fresh factory and subscribes to its progress. The value must
        /// not be null, because GetStatistics is called on it immediately.
        /// </summary>
        public ObjectModel ObjectModel
        {
            get { return mObj; }
            set
            {
                mObj = value;
                mStats = mObj.GetStatistics();
                
                // set empty LOD button 
                if (mObj.ContainsEmptyLOD()) cmdEmptyLOD.Enabled = false;
                else cmdEmptyLOD.Enabled = true;

                // init LOD factory
                mFac = new LODFactory(mObj);
                // subscribe
                mFac.OnProgressMessage += new LODFactory.ProgressMessageHandler(this.UpdateProgressBar);
                
                // Called last, so mFac and mStats exist before the combobox selection triggers the
                // suggestion handler.
                RefreshForm();
            }
        }
        #endregion Properties

        #region Private

        private void RaiseRequestPreviewRedrawEvent()
        {
            // Raising is a no-op when nobody has subscribed.
            if (OnRequestPreviewRedraw != null)
                OnRequestPreviewRedraw();
        }
        private void RaiseSelectedLODChangedEvent(int lod)
        {
            if (OnSelectedLODChanged != null)
                OnSelectedLODChanged(lod);
        }
        /// <summary>
        /// Rebuilds the list with one row per level in the statistics, putting the level number in
        /// the item text. The selection, edit and key handlers read that number back with
        /// Convert.ToInt32.
        /// </summary>
        private void FillStats()
        {
            // Clear also removes the columns, so they are added again on every refresh.
            lstStats.Clear();
            lstStats.Columns.Add("LOD", 50);
            lstStats.Columns.Add("Triangles", 50);
            lstStats.Columns.Add("Drawcalls", 50);

            // get the latest stats
            mStats = mObj.GetStatistics();

            // for each LOD in list
            foreach (StatisticsLOD pLOD in mStats.LOD)
            {
                // add item to list
                ListViewItem item = new ListViewItem();
                item.Text = pLOD.Value.ToString();
                item.SubItems.Add(pLOD.Triangles.ToString());
                item.SubItems.Add(pLOD.DrawCalls.ToString());
                lstStats.Items.Add(item);
            }
        }
        /// <summary>
        /// Full rebuild used when a model is assigned; unlike UpdateForm, it also replaces the
        /// combobox items.
        /// </summary>
        private void RefreshForm()
        {
            FillStats();

            // fill from combobox with LOD
            if (mObj != null)
            {
                cmbFromLOD.Items.Clear();
                foreach (int pLOD in mObj.GetLODs())
                {
                    cmbFromLOD.Items.Add(pLOD);
                }
                // Selects the last listed level. This fires cmbFromLOD_SelectedIndexChanged, which
                // fills in the suggested target values.
                cmbFromLOD.SelectedIndex = cmbFromLOD.Items.Count - 1;
            }
        }
        /// <summary>
        /// Lighter refresh after edits and builds. It leaves cmbFromLOD untouched;
        /// bwLOD_RunWorkerCompleted adds new levels to it separately.
        /// </summary>
        private void UpdateForm()
        {
            FillStats();
            // set empty LOD button 
            if (mObj.ContainsEmptyLOD()) cmdEmptyLOD.Enabled = false;
            else cmdEmptyLOD.Enabled = true;
        }
        #endregion Private

        #region GUI
        /// <summary>
        /// Both suggestions are held at 1 or more, matching the Minimum of txtToLOD and txtTarget.
        /// For example, source LOD 2 gives (int)0.8 = 0, which is raised to 1. Setting txtTarget
        /// fires txtTarget_ValueChanged, so with auto calculate ticked, choosing a new source can
        /// start a build straight away.
        /// </summary>
        private void cmbFromLOD_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Suggests a target level and triangle count at 40% of the source. For example, source
            // LOD 100 with 5000 triangles suggests LOD 40 and 2000 triangles.
            int fromLOD = Convert.ToInt32(cmbFromLOD.SelectedItem.ToString());

            // set suggested to target lod
            txtToLOD.Value = Math.Max(1, (int)(0.4 * fromLOD));

            // set suggested target polygon count
            txtTarget.Value = Math.Max(1, (int)(0.4d * (double)mStats.GetLOD(fromLOD).Triangles));
        }
        private void lstStats_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A null label means the edit was cancelled, so the level is left unchanged.
            if (e.Label == null)
                return;
            // The item text is the level number, and the edited label is the new number it moves
            // to.
            int currentLod = Convert.ToInt32(lstStats.SelectedItems[0].Text);
            int newLod;
            // The edit is refused while bwLOD is busy, or when the text is not a whole number.
            // Setting CancelEdit puts the old label back.
            if (bwLOD.IsBusy || !int.TryParse(e.Label, out newLod))
            {
                e.CancelEdit = true;
                return;
            }
            // The list is then rebuilt from fresh statistics rather than from the edited label.
            mObj.MoveLOD(currentLod, newLod);
            UpdateForm();
        }
        private void lstStats_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 8 is Backspace. It removes the selected level after the user confirms.
            if (e.KeyChar == 8 && (lstStats.SelectedIndices.Count > 0) && !bwLOD.IsBusy)
            {
                // MultiSelect is off, so the first selected index is the only one.
                int lod = Convert.ToInt32(lstStats.Items[lstStats.SelectedIndices[0]].Text);
                if (MessageBox.Show("Are you sure you want to remove LOD " + lod.ToString() +
                    "?", "Remove LOD", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    mObj.RemoveLOD(lod);

                    // update form
                    UpdateForm();
                    // Only removal asks for a redraw from the list; moves and added empty levels
                    // do not.
                    RaiseRequestPreviewRedrawEvent();
                }
            }
        }

        private void cmdCalculate_Click(object sender, EventArgs e)
        {
            CalculateLOD();
        }

        /// <summary>
        /// This handler and the four slider handlers below start a build only when auto calculate
        /// is ticked. A slider fires Scroll at each step, and CalculateLOD drops the requests that
        /// arrive while a build is running.
        /// </summary>
        private void txtTarget_ValueChanged(object sender, EventArgs e)
        {
            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }

        private void sldAreaPenalty_Scroll(object sender, EventArgs e)
        {
            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }

        private void sldGroundClamp_Scroll(object sender, EventArgs e)
        {
            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }

        private void sldPreserveMapping_Scroll(object sender, EventArgs e)
        {
            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }

        private void sldPreserveMaterial_Scroll(object sender, EventArgs e)
        {
            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }
        /// <summary>
        /// Adds a placeholder part flagged as an empty level at the chosen number. UpdateForm then
        /// disables the button, because the model now contains an empty level.
        /// </summary>
        private void cmdEmptyLOD_Click(object sender, EventArgs e)
        {
            if (bwLOD.IsBusy)
                return;
            ModelPart part = new ModelPart();
            // The level number comes from txtEmptyLOD, which allows 1 to 1000 and defaults to 10.
            part.LOD = (int)txtEmptyLOD.Value;
            part.EmptyLOD = true;
            // The part is attached directly under the root node, beside the model's other parts.
            mObj.RootNode.Children.Add(part);
            UpdateForm();
        }
        private void chkMaxError_CheckedChanged(object sender, EventArgs e)
        {
            // The error limit box is editable only while the checkbox is ticked. The value is
            // still passed to the factory together with the flag.
            txtMaxError.Enabled = chkMaxError.Checked;

            if (chkAutoUpdate.Checked)
            {
                CalculateLOD();
            }
        }
        
        #endregion GUI

        /// <summary>
        /// Starts a background build of a simplified level. While a build is running, further
        /// requests (button or auto calculate) are dropped, not queued.
        /// </summary>
        private void CalculateLOD()
        {
            // show progress and disable calculate button during update
            pgbLOD.Visible = true;
            cmdCalculate.Enabled = false;

            // The progress bar and disabled button are set before this check. They are restored
            // only in bwLOD_RunWorkerCompleted, so a dropped request leaves them as the running
            // build set them.
            if (bwLOD.IsBusy != true)
            {
                // create arguments from UI
                LODCreatorArg arg = new LODCreatorArg();
                arg.target = (int)txtTarget.Value;
                // Sliders run 0-10 and are scaled to 0.0-1.0, so a value of 5 is passed as 0.5.
                arg.preserveMaterial = (double)sldPreserveMaterial.Value / (double)10;
                arg.preserveMapping = (double)sldPreserveMapping.Value / (double)10;
                arg.groundClamp = (double)sldGroundClamp.Value / (double)10;
                arg.areaPenalty = (double)sldAreaPenalty.Value / (double)10;
                // The item is a boxed int, so it converts directly without parsing text.
                arg.fromLOD = Convert.ToInt32(cmbFromLOD.SelectedItem);
                arg.toLOD = (int)txtToLOD.Value;
                arg.maxErrorChecked = chkMaxError.Checked;
                arg.maxErrorValue = (double)txtMaxError.Value;

                // The struct is boxed into e.Argument; DoWork unboxes its own copy, so later
                // control changes do not affect the running build.
                bwLOD.RunWorkerAsync(arg);
            }
        }

        // BACKGROUNDWORKER

        private void bwLOD_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. An exception from GetLOD does not propagate here; the
            // worker stores it in e.Error for bwLOD_RunWorkerCompleted.
            LODCreatorArg arg = (LODCreatorArg)e.Argument;

            // start LOD create process, progress is fetched using event handler mFac.OnProgressMessage
            mFac.GetLOD(arg.target, arg.preserveMaterial, arg.preserveMapping, arg.groundClamp, arg.areaPenalty, arg.fromLOD, arg.toLOD,
                arg.maxErrorChecked, arg.maxErrorValue);
        }
        /// <summary>
        /// Runs on the UI thread with the percentage computed in UpdateProgressBar.
        /// </summary>
        private void bwLOD_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // display updated progress
            pgbLOD.Value = e.ProgressPercentage;
        }
        /// <summary>
        /// Raised by the factory during GetLOD, so it runs on the worker thread. ReportProgress
        /// marshals the value to bwLOD_ProgressChanged on the UI thread.
        /// </summary>
        private void UpdateProgressBar(ProgressArgs args)
        {
            // The factory reports a fraction, so 0.37 becomes 37 percent for the progress bar.
            if (bwLOD.IsBusy)
                bwLOD.ReportProgress((int)(args.percentage*100));
        }
        /// <summary>
        /// Runs on the UI thread after GetLOD returns. It reads txtToLOD as it is now, not the
        /// value captured in the arguments.
        /// </summary>
        private void bwLOD_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // add new LOD to combobox of from LOD's
            int toLOD = (int)txtToLOD.Value;
            // Items hold boxed ints, so Contains matches by value and the new level is listed
            // once.
            if (e.Error == null && !cmbFromLOD.Items.Contains(toLOD))
                cmbFromLOD.Items.Add(toLOD);

            // update form
            UpdateForm();
            pgbLOD.Visible = false;
            cmdCalculate.Enabled = true;
            // The redraw request is sent before the error check, so the host redraws after failed
            // builds too.
            RaiseRequestPreviewRedrawEvent();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Level of Detail Creator");
                return;
            }
            // Only a successful build moves the selection, to the level number currently in
            // txtToLOD.
            RaiseSelectedLODChangedEvent((int)txtToLOD.Value);
        }

        /// <summary>
        /// Tells listeners which level was picked, using the level number shown in the first
        /// column.
        /// </summary>
        private void lstStats_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list during FillStats can fire this with no selection, and the check
            // keeps that case from raising the event.
            if (lstStats.SelectedItems.Count > 0)
            {
                int lod = Convert.ToInt32(lstStats.SelectedItems[0].Text);
                RaiseSelectedLODChangedEvent(lod);
            }
        }      
    }
}
