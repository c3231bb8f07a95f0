/*
 * Shows a 3D object model in an OpenGL preview and gives it toolbars for display toggles, camera
 * view mode, render mode, LOD, livery and animation playback. Mouse, key and paint events of the
 * preview go to a Renderer3DHandlerType, which holds the drawing state. This control writes
 * changes into the handler and then calls Refresh to repaint. It registers with EventDistributor
 * for object, highlight, LOD and animation-state notifications, and raises AnimationStateChanged
 * when it moves the animation time itself. Display flags are not kept in fields: each handler
 * reads and writes them through a new Renderer3DSettings instance, and SetButtons copies them onto
 * the toolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectRenderer.Properties;

using CSGL12;

using Timer = System.Windows.Forms.Timer;
using ToolStripSeparator = System.Windows.Forms.ToolStripSeparator;

namespace EvviRex.ObjectRenderer
{
    /// <summary>
    /// The On...Changed methods in the receiver region implement the Receive interfaces, and the
    /// AnimationStateChanged event meets TransmitAnimationState.
    /// </summary>
    public class Renderer3DControl : System.Windows.Forms.UserControl, ReceiveObjectChanged, ReceiveHighlightMaterial, ReceiveHighlightAttachedObject, ReceiveDisplayLOD, ReceiveAnimationState, TransmitAnimationState
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every member that uses it may
        /// run only after construction has finished.
        /// </summary>
        private Renderer3DHandlerType previewHandler;

        /// <summary>
        /// The object from the last OnObjectChanged call. It is null before the first call and
        /// after a null object is sent, and most readers check for null first.
        /// </summary>
        private ObjectModel currentObject;

        /// <summary>
        /// Owns the three timers created in InitializeComponent, and Dispose releases them through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip tlstView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripButton tlstiShowGrid;
        private System.Windows.Forms.ToolStripButton tlstiShowNormals;
        private System.Windows.Forms.ToolStripButton tlstiShowAttachedObjects;
        private System.Windows.Forms.ToolStripButton tlstiShowBoundingBox;
        private System.Windows.Forms.ToolStripButton tstiShowCrashBoxes;
        private ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripSplitButton tlstiViewMode;
        private System.Windows.Forms.ToolStripMenuItem freeRotateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem leftToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem rightToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem frontToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem backToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem topToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem bottomToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tlstiLODs;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox tlstiLiveries;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Docked Fill, so it takes the area left over by the two toolbars and the status strip.
        /// RefreshPreview calls Refresh on it, and that is how this control repaints.
        /// </summary>
        private CSGL12Control previewControl;
        /// <summary>
        /// Enabled only while the backward button is held down, by MouseDown and MouseUp on that
        /// button.
        /// </summary>
        private System.Windows.Forms.Timer tmAnimBw;
        private System.Windows.Forms.Timer tmAnimFw;
        /// <summary>
        /// The only timer that is enabled at design time. It stays on, and its tick handler decides
        /// between a playback step and an effects-only repaint.
        /// </summary>
        private System.Windows.Forms.Timer tmAnim;
        private System.Windows.Forms.ToolStripButton tlstiShowParticleEffect;
        private System.Windows.Forms.ToolStrip tlstAnimation;
        /// <summary>
        /// Holds whole frames. CheckAnimationToolbar sets its maximum, and its ValueChanged handler
        /// moves the time and broadcasts it.
        /// </summary>
        private ToolStripTraceBarItem tlstiAnimSlider;
        private System.Windows.Forms.ToolStripButton tlstiAnimationPlay;
        private System.Windows.Forms.ToolStripButton tlstiAnimationBackward;
        /// <summary>
        /// Shows the current time with one decimal. Pressing Enter applies the typed text through
        /// tlstiAnimationFrame_Validated.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox tlstiAnimationFrame;
        private System.Windows.Forms.ToolStripButton tlstiAnimationForward;
        private ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripButton tlstiShowShadows;
        private System.Windows.Forms.ToolStripButton tlstiWireframe;
        private System.Windows.Forms.ToolStripButton tlstiColoured;
        private System.Windows.Forms.ToolStripButton tlstiTextured;
        private System.Windows.Forms.ToolStripButton tlstiNightTexture;
        private System.Windows.Forms.ToolStripButton tlstiNormalInspect;
        private System.Windows.Forms.ToolStripButton tlstiInspectTexMap;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// SetButtons sets this to the name of the stored view mode, which replaces the designer
        /// text.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel lblViewMode;
        private System.Windows.Forms.ToolStripSplitButton tlstiResetView;
        private System.Windows.Forms.ToolStripMenuItem showEntireObjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultViewToolStripMenuItem;

        public Renderer3DControl()
        {
            InitializeComponent();

            // The handler can only be wired after InitializeComponent has created previewControl;
            // all mouse, key and paint events of the preview go to it.
            this.previewHandler = new Renderer3DHandlerType();
            this.previewControl.OpenGLStarted += new CSGL12Control.DelegateOpenGLStarted(this.previewHandler.OpenGLStarted);
            this.previewControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.previewHandler.MouseMove);
            this.previewControl.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.previewHandler.MouseWheel);
            this.previewControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.previewHandler.KeyPress);
            this.previewControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.previewHandler.KeyUp);
            this.previewControl.Paint += new System.Windows.Forms.PaintEventHandler(this.previewHandler.Paint);

            // The animation toolbar stays hidden until CheckAnimationToolbar sees an object with
            // an animation.
            this.tlstAnimation.Visible = false;

            // Registration comes after the handler exists, because every receiver method uses
            // previewHandler.
            EventDistributor.Instance.RegisterComponent(this);

            // Replaces the designer's check states and view-mode label with the stored settings.
            this.SetButtons();
        }

        /// <summary>
        /// Raised with the running flag and the time by ChangeAnimationFrame, which covers play
        /// ticks and hold-to-seek ticks, and by slider changes.
        /// </summary>
        public event EvviRex.Interfaces.AnimationState AnimationStateChanged;


        /// <summary>
        /// Checks for subscribers before invoking, so raising the event with none attached does
        /// nothing.
        /// </summary>
        private void RaiseAnimationStateChanged(bool running, double time)
        {
            if (AnimationStateChanged != null)
            {
                this.AnimationStateChanged(running, time);
            }
        }

        /// <summary>
        /// Changes only through SetAnimationRunning, which also swaps the play button image.
        /// </summary>
        private bool animationRunning;

        #region Receiver-Methodes

        /// <summary>
        /// Sets the running flag and play icon first, then the time, which SetAnimationFrame wraps
        /// into the 0 to length range.
        /// </summary>
        public void OnAnimationStateChanged(bool running, double time)
        {
            this.SetAnimationRunning(running);
            this.SetAnimationFrame(time);
        }

        /// <summary>
        /// Goes through ChangeLOD, so a LOD number the current object does not list is ignored.
        /// </summary>
        public void OnDisplayLODChanged(int lod)
        {
            this.ChangeLOD(lod);
        }

        /// <summary>
        /// The two lists become the handler's primary and secondary highlight sets. Their contents
        /// are not checked here.
        /// </summary>
        public void OnHighlightMaterialChanged(List<Material> mats, List<Material> secMats)
        {
            this.previewHandler.HighlightedMaterials = mats;
            this.previewHandler.SecondaryHightlightedMaterials = secMats;
            // Re-submits the current object at Material level so the new highlight lists are
            // applied before the repaint.
            this.previewHandler.SetObjectModel(this.currentObject, ObjectChangeLevel.Material);
            this.RefreshPreview();
        }

        /// <summary>
        /// Unlike material highlights, this does not re-submit the object. The attached object is
        /// handed to the handler and a repaint follows.
        /// </summary>
        public void OnHighlightAttachedObjectChanged(AttachedObject attachedObj)
        {
            this.previewHandler.HighlightedAttachedObject = attachedObj;
            this.RefreshPreview();
        }


        /// <summary>
        /// Called from OnObjectChanged after currentObject has been replaced, so it checks the new
        /// object.
        /// </summary>
        private void CheckAnimationToolbar()
        {
            if (this.currentObject != null)
            {
                if (this.currentObject.HasAnimation())
                {
                    this.tlstAnimation.Visible = true;
                    // The slider range follows the animation length and is set again on every
                    // object change.
                    this.tlstiAnimSlider.SetMaximum(this.currentObject.GetAnimationLength());
                }
                else
                {
                    this.tlstAnimation.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs for every object change, whatever level the sender reports. The LOD and livery
        /// lists are rebuilt each time, so the LOD goes back to the last entry and the livery list
        /// back to the first.
        /// </summary>
        public void OnObjectChanged(ObjectChangeLevel level, EvviRex.ObjectModel3D.ObjectModel obj, object sender, string changeDescription)
        {
            // The handler receives the new object before currentObject is replaced. UpdateLODList
            // then overrides the handler's LOD, so it must run after SetObjectModel.
            this.previewHandler.SetObjectModel(obj, level);
            this.currentObject = obj;
            this.UpdateLODList();
            this.UpdateLiveriesList();
            if (this.currentObject != null)
            {
                // tmAnim_Tick reads this cached value on every tick instead of asking the object.
                this.hasEffects = this.currentObject.HasEffects();
            }
            else
            {
                this.hasEffects = false;
            }
            // With a null object the animation toolbar keeps whatever visibility it had before.
            this.CheckAnimationToolbar();

            this.RefreshPreview();
        }

        /// <summary>
        /// Lists the LODs in the order GetLODs returns them. For example, LODs [0, 1, 2] give items
        /// 0, 1 and 2, with 2 selected and the handler set to LOD 2. With no object the list is
        /// simply left empty.
        /// </summary>
        private void UpdateLODList()
        {
            this.tlstiLODs.Items.Clear();

            if (this.currentObject != null)
            {
                List<int> lods = this.currentObject.GetLODs();
                foreach (int lod in lods)
                {
                    this.tlstiLODs.Items.Add(lod);
                }
                // Requires GetLODs to return at least one entry; the last entry is selected both
                // in the combo box and in the handler.
                this.tlstiLODs.SelectedItem = lods[lods.Count - 1];
                this.previewHandler.LOD = lods[lods.Count - 1];
            }
        }

        /// <summary>
        /// Names are added in the object's own order, so a combo index equals the livery index that
        /// tlstiLiveries_DropDownClosed later writes to ActiveLivery.
        /// </summary>
        private void UpdateLiveriesList()
        {
            this.tlstiLiveries.Items.Clear();

            if (this.currentObject != null)
            {
                foreach (string livery in this.currentObject.Liveries)
                {
                    this.tlstiLiveries.Items.Add(livery);
                }
                // Requires at least one livery. Only the list selection is set here; the object's
                // ActiveLivery is not touched.
                this.tlstiLiveries.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Hands the file name to the handler as it is. No repaint is requested first.
        /// </summary>
        public void SaveImage(string filename)
        {
            this.previewHandler.SaveImage(filename);
        }


        #endregion

        #region Toolstrip events

        /// <summary>
        /// Show the toolbar at the top of the preview
        /// </summary>
        [Description("Show the toolbar at the top of the preview")]
        [Category("Display")]
        [Browsable(true)]
        public bool ShowToolbar
        {
            // Covers only the top view toolbar; the animation toolbar's visibility follows the
            // loaded object.
            get { return this.tlstView.Visible; }
            set { this.tlstView.Visible = value; }
        }


        #region General

        private void tlstiShowAttachedObjects_Click(object sender, EventArgs e)
        {
            // Each toggle reads a fresh Renderer3DSettings; this control keeps no copy of the
            // flags. The button check is flipped on its own, so it matches the setting only
            // because SetButtons aligned them.
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowAttachedObjects = !settings.ShowAttachedObjects;
            this.tlstiShowAttachedObjects.Checked = !this.tlstiShowAttachedObjects.Checked;
            this.RefreshPreview();
        }

        /// <summary>
        /// Follows the pattern of the other display toggles: flip the stored flag, flip the button
        /// check, then repaint.
        /// </summary>
        private void tlstiShowGrid_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowGrid = !settings.ShowGrid;
            this.tlstiShowGrid.Checked = !this.tlstiShowGrid.Checked;
            this.RefreshPreview();
        }

        private void tlstiShowNormals_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowNormals = !settings.ShowNormals;
            // Here the check state is copied from the stored flag rather than flipped.
            this.tlstiShowNormals.Checked = settings.ShowNormals;
            this.RefreshPreview();
        }

        /// <summary>
        /// Same toggle pattern, applied to the crash-box flag.
        /// </summary>
        private void tstiShowCrashBoxes_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowCrashBoxes = !settings.ShowCrashBoxes;
            this.tstiShowCrashBoxes.Checked = !this.tstiShowCrashBoxes.Checked;
            this.RefreshPreview();
        }

        /// <summary>
        /// The LOD is applied only when the drop-down closes, not on each change of selection.
        /// </summary>
        private void tlstiLODs_DropDownClosed(object sender, EventArgs e)
        {
            this.UpdateLOD();
        }


        /// <summary>Apply the selected LOD to the preview</summary>
        private void UpdateLOD()
        {
            // SelectedItem is null when the list is empty, for example after a null object, and
            // then nothing changes.
            if (this.tlstiLODs.SelectedItem != null)
            {
                // Items are the ints added by UpdateLODList, so the unboxing cast matches.
                this.previewHandler.LOD = (int)this.tlstiLODs.SelectedItem;
                this.RefreshPreview();
            }
        }

        private void tlstiLiveries_DropDownClosed(object sender, EventArgs e)
        {
            // The list is only filled while an object is loaded, so a selected index implies
            // currentObject is not null.
            if (this.tlstiLiveries.SelectedIndex > -1)
            {
                this.currentObject.ActiveLivery = this.tlstiLiveries.SelectedIndex;
                // Re-submits the object at TextureChanged level after ActiveLivery changes, so the
                // handler is told about the change before the repaint.
                this.previewHandler.SetObjectModel(this.currentObject, ObjectChangeLevel.TextureChanged);
                this.RefreshPreview();
            }
        }

        /// <summary>
        /// true fits the camera to the object's bounding box; this path is used by the Reset view
        /// button, Show entire object and view-mode changes. false uses the handler's parameterless
        /// ResetView, for Default view.
        /// </summary>
        private void ResetPreview(bool useBoundingBox)
        {
            // Without an object the camera is left as it is, but the preview is still repainted.
            if (currentObject != null)
            {
                if (useBoundingBox)
                {
                    this.previewHandler.ResetView(currentObject.GetBoundingBox());
                }
                else
                {
                    this.previewHandler.ResetView();
                }
            }

            this.RefreshPreview();
        }

        /// <summary>
        /// Control.Refresh invalidates the preview and repaints it at once, which raises its Paint
        /// event and so reaches previewHandler.Paint.
        /// </summary>
        private void RefreshPreview()
        {
            this.previewControl.Refresh();
        }

        private void tlstiViewMode_DropDownOpening(object sender, EventArgs e)
        {
            //Reset checks
            this.freeRotateToolStripMenuItem.Checked = false;
            this.leftToolStripMenuItem1.Checked = false;
            this.rightToolStripMenuItem1.Checked = false;
            this.frontToolStripMenuItem1.Checked = false;
            this.backToolStripMenuItem1.Checked = false;
            this.topToolStripMenuItem1.Checked = false;
            this.bottomToolStripMenuItem1.Checked = false;

            // Checks are rebuilt from the stored view mode each time the menu opens, so only the
            // current mode is ticked.
            Renderer3DSettings settings = new Renderer3DSettings();
            // A ViewMode value with no case here leaves every item unchecked.
            switch (settings.ViewMode)
            {
                case ViewMode.FreeRotate:
                    this.freeRotateToolStripMenuItem.Checked = true;
                    break;
                case ViewMode.Left:
                    this.leftToolStripMenuItem1.Checked = true;
                    break;
                case ViewMode.Right:
                    this.rightToolStripMenuItem1.Checked = true;
                    break;
                case ViewMode.Front:
                    this.frontToolStripMenuItem1.Checked = true;
                    break;
                case ViewMode.Back:
                    this.backToolStripMenuItem1.Checked = true;
                    break;
                case ViewMode.Top:
                    this.topToolStripMenuItem1.Checked = true;
                    break;
                case ViewMode.Bottom:
                    this.bottomToolStripMenuItem1.Checked = true;
                    break;
            }
        }


        #region Viewmode changes

        /// <summary>
        /// The mode is stored before SetButtons runs, because SetButtons reads it back to update
        /// the label.
        /// </summary>
        private void SetViewMode(ViewMode mode)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ViewMode = mode;
            // SetButtons updates the view-mode label; the camera is then fitted to the object's
            // bounding box.
            this.SetButtons();
            this.ResetPreview(true);
        }

        /// <summary>
        /// Contains compares the boxed ints by value, so a request for 2 matches an item that was
        /// added as 2.
        /// </summary>
        private void ChangeLOD(int lod)
        {
            // A LOD the current object does not offer is ignored and the selection stays as it
            // was.
            if (tlstiLODs.Items.Contains(lod))
            {
                tlstiLODs.SelectedItem = lod;
                this.UpdateLOD();
            }
        }


        /// <summary>
        /// Each of the seven menu handlers passes a single ViewMode value to SetViewMode.
        /// </summary>
        private void freeRotateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetViewMode(ViewMode.FreeRotate);
        }

        private void leftToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.SetViewMode(ViewMode.Left);
        }

        private void rightToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewMode.Right);
        }

        private void frontToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewMode.Front);
        }

        private void backToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewMode.Back);
        }

        private void topToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewMode.Top);
        }

        private void bottomToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewMode.Bottom);
        }

        #endregion

        /// <summary>
        /// Same toggle pattern, applied to the bounding-box flag.
        /// </summary>
        private void tlstiShowBoundingBox_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowBoundingBox = !settings.ShowBoundingBox;
            this.tlstiShowBoundingBox.Checked = !this.tlstiShowBoundingBox.Checked;
            this.RefreshPreview();
        }

        /// <summary>
        /// Used by both the split button itself and its "Show entire object" menu item.
        /// </summary>
        private void tlstiResetView_Click(object sender, EventArgs e) //Reset the camera
        {
            this.ResetPreview(true);
        }

        #endregion

        #region Animation controls

        /// <summary>
        /// Unlike ChangeAnimationFrame, this never raises AnimationStateChanged, so a time received
        /// through OnAnimationStateChanged is applied locally and not sent back out. With no object
        /// loaded, only the frame display is reset to zero.
        /// </summary>
        private void SetAnimationFrame(double time)
        {
            // The null check comes first because the wrap tests need GetAnimationLength.
            if (this.currentObject != null)
            {
                this.previewHandler.Time = time;
                // Out-of-range times wrap instead of clamping. With a length of 100, a time of 101
                // becomes 0 and a time of -1 becomes 100, so stepping past either end loops.
                if (this.previewHandler.Time > this.currentObject.GetAnimationLength())
                {
                    this.previewHandler.Time = 0;
                }
                if (this.previewHandler.Time < 0)
                {
                    this.previewHandler.Time = this.currentObject.GetAnimationLength();
                }
                // Format "0.0" keeps one decimal, so 12.34 shows as "12.3".
                this.tlstiAnimationFrame.Text = previewHandler.Time.ToString("0.0");
                // The slider holds whole frames only. A time of 12.7 shows as "12.7" in the text
                // box but puts the slider at 12.
                this.tlstiAnimSlider.Value = (int)previewHandler.Time;
                this.RefreshPreview();
            }
            else
            {
                // With no object the display is set back to zero and no repaint is made.
                this.tlstiAnimationFrame.Text = "0.0";
                this.tlstiAnimSlider.Value = 0;
            }
        }

        /// <summary>
        /// Relative step used by the play timer and the hold-to-seek timers. The new time is
        /// broadcast only after wrapping, so listeners never receive a time outside 0 to the
        /// animation length.
        /// </summary>
        private void ChangeAnimationFrame(double delta)
        {
            // Does nothing when no object is loaded. Fractional times wrap to the ends as well:
            // with a length of 100, 99.5 plus 1 gives 100.5, which becomes 0.
            if (this.currentObject != null)
            {
                this.previewHandler.Time += delta;
                if (this.previewHandler.Time > this.currentObject.GetAnimationLength())
                {
                    this.previewHandler.Time = 0;
                }
                if (this.previewHandler.Time < 0)
                {
                    this.previewHandler.Time = this.currentObject.GetAnimationLength();
                }
                this.tlstiAnimationFrame.Text = previewHandler.Time.ToString("0.0");
                this.tlstiAnimSlider.Value = (int)previewHandler.Time;
                this.RefreshPreview();
                // animationRunning is sent as it is, so a hold-to-seek step taken while paused
                // broadcasts running as false.
                RaiseAnimationStateChanged(animationRunning, previewHandler.Time);
            }
        }

        /// <summary>
        /// Fires every 50 ms. While playing it advances one frame per tick; while paused it still
        /// repaints when the object has effects, so particle effects keep moving.
        /// </summary>
        private void tmAnim_Tick(object sender, EventArgs e)
        {
            if (this.animationRunning)
            {
                this.ChangeAnimationFrame(1.0);
            }
            else if (hasEffects)
            {
                this.RefreshPreview();
            }
        }

        /// <summary>
        /// Changes only the flag and the icon. tmAnim is always enabled and picks up the new state
        /// on its next tick.
        /// </summary>
        private void tlstiAnimationPlay_Click(object sender, EventArgs e)
        {
            this.SetAnimationRunning(!this.animationRunning);
        }
        /// <summary>
        /// Raises nothing itself. While playing, each tick reports the state through
        /// ChangeAnimationFrame.
        /// </summary>
        private void SetAnimationRunning(bool running)
        {
            this.animationRunning = running;
            if (this.animationRunning)
            {
                this.tlstiAnimationPlay.Image = Resources.media_playback_pause;
            }
            else
            {
                this.tlstiAnimationPlay.Image = Resources.media_playback_start;
            }
        }


        /// <summary>
        /// Enabling the timer does not step at once; the first step comes one 50 ms interval later.
        /// </summary>
        private void tlstiAnimationForward_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tmAnimFw.Enabled = true;
        }

        private void tlstiAnimationFrame_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // In KeyPress the Enter key arrives as '\r'.
            if (e.KeyChar == '\r')
            {
                tlstiAnimationFrame_Validated(sender, e);
            }
            // Only digits, backspace (8) and '.' reach the text box. Enter is applied first and
            // then swallowed as well, since it is none of these.
            e.Handled = !(Char.IsDigit(e.KeyChar) || e.KeyChar == 8 || e.KeyChar == '.');
        }

        /// <summary>
        /// Called from tlstiAnimationFrame_KeyPress on Enter, which passes its own sender and event
        /// arguments through.
        /// </summary>
        private void tlstiAnimationFrame_Validated(object sender, EventArgs e)
        {
            double frame;
            // sender is the frame text box; text that does not parse leaves the current time
            // unchanged.
            if (double.TryParse(sender.ToString(), out frame))
            {
                this.SetAnimationFrame(frame);
            }
        }

        /// <summary>
        /// Enabled only while the forward button is held down (MouseDown to MouseUp), giving about
        /// 20 frame steps per second.
        /// </summary>
        private void tmAnimFw_Tick(object sender, EventArgs e)
        {
            ChangeAnimationFrame(1.0);
        }

        /// <summary>
        /// Backward counterpart of tmAnimFw_Tick. It runs only while the backward button is held
        /// down.
        /// </summary>
        private void tmAnimBw_Tick(object sender, EventArgs e)
        {
            ChangeAnimationFrame(-1.0);
        }

        /// <summary>
        /// Releasing the button stops the stepping, and the time stays where the last tick left it.
        /// </summary>
        private void tlstiAnimationForward_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tmAnimFw.Enabled = false;
        }

        /// <summary>
        /// Starts backward stepping. The first step comes one interval after the press.
        /// </summary>
        private void tlstiAnimationBackward_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tmAnimBw.Enabled = true;
        }

        private void tlstiAnimationBackward_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.tmAnimBw.Enabled = false;
        }



        #endregion

        /// <summary>
        /// Called from the constructor, SetViewMode and UpdateRenderMode. It only copies stored
        /// settings onto the widgets; it never writes settings or repaints.
        /// </summary>
        private void SetButtons()
        {
            // All six render-mode buttons are cleared before the one matching settings.RenderMode
            // is checked, so at most one is checked.
            Renderer3DSettings settings = new Renderer3DSettings();
            // Shows the enum name as it is, for example FreeRotate rather than the designer's
            // "Free rotate".
            this.lblViewMode.Text = settings.ViewMode.ToString();
            this.tlstiShowNormals.Checked = settings.ShowNormals;
            this.tlstiShowAttachedObjects.Checked = settings.ShowAttachedObjects;
            this.tlstiShowParticleEffect.Checked = settings.ShowParticleEffects;
            this.tlstiShowGrid.Checked = settings.ShowGrid;
            this.tlstiShowBoundingBox.Checked = settings.ShowBoundingBox;
            this.tstiShowCrashBoxes.Checked = settings.ShowCrashBoxes;
            this.tlstiShowShadows.Checked = settings.ShowShadows;
            this.tlstiWireframe.Checked = false;
            this.tlstiColoured.Checked = false;
            this.tlstiTextured.Checked = false;
            this.tlstiNightTexture.Checked = false;
            this.tlstiNormalInspect.Checked = false;
            this.tlstiInspectTexMap.Checked = false;
            if (settings.RenderMode == RenderMode.Wireframe) this.tlstiWireframe.Checked = true;
            if (settings.RenderMode == RenderMode.Colored) this.tlstiColoured.Checked = true;
            if (settings.RenderMode == RenderMode.Textured) this.tlstiTextured.Checked = true;
            if (settings.RenderMode == RenderMode.Textured_Night) this.tlstiNightTexture.Checked = true;
            if (settings.RenderMode == RenderMode.Normal_Inspect) this.tlstiNormalInspect.Checked = true;
            if (settings.RenderMode == RenderMode.TexMap_Inspect) this.tlstiInspectTexMap.Checked = true;
        }


        /// <summary>
        /// Same toggle pattern, applied to the particle-effect flag.
        /// </summary>
        private void tlstiShowParticleEffect_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowParticleEffects = !settings.ShowParticleEffects;
            this.tlstiShowParticleEffect.Checked = !this.tlstiShowParticleEffect.Checked;
            this.RefreshPreview();
        }

        /// <summary>
        /// True when the current object reports effects, and false with no object. It keeps
        /// tmAnim_Tick repainting while the animation is paused.
        /// </summary>
        private bool hasEffects;

        private void tlstiAnimSlider_ValueChanged(object sender, EventArgs e)
        {
            // The slider's integer position becomes the time, which is then wrapped and displayed
            // like any other time.
            this.SetAnimationFrame((double)this.tlstiAnimSlider.Value);
            // Broadcasts the slider's whole-number value as the new time.
            RaiseAnimationStateChanged(this.animationRunning, this.tlstiAnimSlider.Value);
        }

        /// <summary>
        /// Same toggle pattern, applied to the shadow flag.
        /// </summary>
        private void tlstiShowShadows_Click(object sender, EventArgs e)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.ShowShadows = !settings.ShowShadows;
            this.tlstiShowShadows.Checked = !this.tlstiShowShadows.Checked;
            this.RefreshPreview();
        }

        /// <summary>
        /// Shared by the six render-mode buttons. SetButtons then moves the check mark to the new
        /// mode's button.
        /// </summary>
        private void UpdateRenderMode(RenderMode newMode)
        {
            Renderer3DSettings settings = new Renderer3DSettings();
            // Choosing the active mode again does nothing, not even a repaint.
            if (settings.RenderMode != newMode)
            {
                settings.RenderMode = newMode;
                this.SetButtons();
                this.RefreshPreview();
            }
        }

        private void tlstiWireframe_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.Wireframe);
        }

        private void tlstiColoured_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.Colored);
        }

        private void tlstiTextured_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.Textured);
        }

        /// <summary>
        /// The method name differs from the button field name, but InitializeComponent wires it to
        /// tlstiNightTexture's Click event.
        /// </summary>
        private void tlistNightTexture_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.Textured_Night);
        }

        private void tlstiNormalInspect_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.Normal_Inspect);
        }

        private void tlstiInspectTexMap_Click(object sender, EventArgs e)
        {
            this.UpdateRenderMode(RenderMode.TexMap_Inspect);
        }

        /// <summary>
        /// Resets the camera without fitting it to the bounding box.
        /// </summary>
        private void defaultViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ResetPreview(false);
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the three animation timers, so disposing it stops
            // them.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Disposing the base control also disposes its child controls, which include the
            // OpenGL preview.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlstView = new System.Windows.Forms.ToolStrip();
            this.tlstiResetView = new System.Windows.Forms.ToolStripSplitButton();
            this.showEntireObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiShowGrid = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowNormals = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowAttachedObjects = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowParticleEffect = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowBoundingBox = new System.Windows.Forms.ToolStripButton();
            this.tstiShowCrashBoxes = new System.Windows.Forms.ToolStripButton();
            this.tlstiShowShadows = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiViewMode = new System.Windows.Forms.ToolStripSplitButton();
            this.freeRotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.rightToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.frontToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.backToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.topToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tlstiWireframe = new System.Windows.Forms.ToolStripButton();
            this.tlstiColoured = new System.Windows.Forms.ToolStripButton();
            this.tlstiTextured = new System.Windows.Forms.ToolStripButton();
            this.tlstiNightTexture = new System.Windows.Forms.ToolStripButton();
            this.tlstiNormalInspect = new System.Windows.Forms.ToolStripButton();
            this.tlstiInspectTexMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tlstiLODs = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tlstiLiveries = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.previewControl = new CSGL12.CSGL12Control();
            this.tmAnimBw = new System.Windows.Forms.Timer(this.components);
            this.tmAnimFw = new System.Windows.Forms.Timer(this.components);
            this.tmAnim = new System.Windows.Forms.Timer(this.components);
            this.tlstAnimation = new System.Windows.Forms.ToolStrip();
            this.tlstiAnimationPlay = new System.Windows.Forms.ToolStripButton();
            this.tlstiAnimationBackward = new System.Windows.Forms.ToolStripButton();
            this.tlstiAnimationFrame = new System.Windows.Forms.ToolStripTextBox();
            this.tlstiAnimationForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.tlstiAnimSlider = new ToolStripTraceBarItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblViewMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tlstView.SuspendLayout();
            this.tlstAnimation.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlstView
            // 
            this.tlstView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiResetView,
            this.toolStripSeparator15,
            this.tlstiShowGrid,
            this.tlstiShowNormals,
            this.tlstiShowAttachedObjects,
            this.tlstiShowParticleEffect,
            this.tlstiShowBoundingBox,
            this.tstiShowCrashBoxes,
            this.tlstiShowShadows,
            this.toolStripSeparator14,
            this.tlstiViewMode,
            this.tlstiWireframe,
            this.tlstiColoured,
            this.tlstiTextured,
            this.tlstiNightTexture,
            this.tlstiNormalInspect,
            this.tlstiInspectTexMap,
            this.toolStripSeparator16,
            this.toolStripLabel1,
            this.tlstiLODs,
            this.toolStripLabel2,
            this.tlstiLiveries,
            this.toolStripSeparator7});
            this.tlstView.Location = new System.Drawing.Point(0, 0);
            this.tlstView.Name = "tlstView";
            this.tlstView.Size = new System.Drawing.Size(735, 25);
            this.tlstView.TabIndex = 11;
            // 
            // tlstiResetView
            // 
            this.tlstiResetView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiResetView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showEntireObjectToolStripMenuItem,
            this.defaultViewToolStripMenuItem});
            this.tlstiResetView.Image = global::EvviRex.ObjectRenderer.Properties.Resources.view_fullscreen;
            this.tlstiResetView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiResetView.Name = "tlstiResetView";
            this.tlstiResetView.Size = new System.Drawing.Size(32, 22);
            this.tlstiResetView.Text = "Reset view";
            this.tlstiResetView.ButtonClick += new System.EventHandler(this.tlstiResetView_Click);
            // 
            // showEntireObjectToolStripMenuItem
            // 
            this.showEntireObjectToolStripMenuItem.Name = "showEntireObjectToolStripMenuItem";
            this.showEntireObjectToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.showEntireObjectToolStripMenuItem.Text = "Show entire object";
            this.showEntireObjectToolStripMenuItem.Click += new System.EventHandler(this.tlstiResetView_Click);
            // 
            // defaultViewToolStripMenuItem
            // 
            this.defaultViewToolStripMenuItem.Name = "defaultViewToolStripMenuItem";
            this.defaultViewToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.defaultViewToolStripMenuItem.Text = "Default view";
            this.defaultViewToolStripMenuItem.Click += new System.EventHandler(this.defaultViewToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiShowGrid
            // 
            this.tlstiShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowGrid.Image = global::EvviRex.ObjectRenderer.Properties.Resources.grid;
            this.tlstiShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowGrid.Name = "tlstiShowGrid";
            this.tlstiShowGrid.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowGrid.Text = "Display grid";
            this.tlstiShowGrid.Click += new System.EventHandler(this.tlstiShowGrid_Click);
            // 
            // tlstiShowNormals
            // 
            this.tlstiShowNormals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowNormals.Image = global::EvviRex.ObjectRenderer.Properties.Resources.surfnormal;
            this.tlstiShowNormals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowNormals.Name = "tlstiShowNormals";
            this.tlstiShowNormals.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowNormals.Text = "Display &normals";
            this.tlstiShowNormals.Click += new System.EventHandler(this.tlstiShowNormals_Click);
            // 
            // tlstiShowAttachedObjects
            // 
            this.tlstiShowAttachedObjects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowAttachedObjects.Image = global::EvviRex.ObjectRenderer.Properties.Resources.attach;
            this.tlstiShowAttachedObjects.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowAttachedObjects.Name = "tlstiShowAttachedObjects";
            this.tlstiShowAttachedObjects.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowAttachedObjects.Text = "Display attached objects";
            this.tlstiShowAttachedObjects.Click += new System.EventHandler(this.tlstiShowAttachedObjects_Click);
            // 
            // tlstiShowParticleEffect
            // 
            this.tlstiShowParticleEffect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowParticleEffect.Image = global::EvviRex.ObjectRenderer.Properties.Resources.particulator;
            this.tlstiShowParticleEffect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowParticleEffect.Name = "tlstiShowParticleEffect";
            this.tlstiShowParticleEffect.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowParticleEffect.Text = "Show particle effects";
            this.tlstiShowParticleEffect.Click += new System.EventHandler(this.tlstiShowParticleEffect_Click);
            // 
            // tlstiShowBoundingBox
            // 
            this.tlstiShowBoundingBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowBoundingBox.Image = global::EvviRex.ObjectRenderer.Properties.Resources.icon_main_wireframe;
            this.tlstiShowBoundingBox.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowBoundingBox.Name = "tlstiShowBoundingBox";
            this.tlstiShowBoundingBox.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowBoundingBox.Text = "toolStripButton1";
            this.tlstiShowBoundingBox.ToolTipText = "Display boundingbox";
            this.tlstiShowBoundingBox.Click += new System.EventHandler(this.tlstiShowBoundingBox_Click);
            // 
            // tstiShowCrashBoxes
            // 
            this.tstiShowCrashBoxes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tstiShowCrashBoxes.Image = global::EvviRex.ObjectRenderer.Properties.Resources.Collision;
            this.tstiShowCrashBoxes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tstiShowCrashBoxes.Name = "tstiShowCrashBoxes";
            this.tstiShowCrashBoxes.Size = new System.Drawing.Size(23, 22);
            this.tstiShowCrashBoxes.Text = "Display crash boxes";
            this.tstiShowCrashBoxes.Click += new System.EventHandler(this.tstiShowCrashBoxes_Click);
            // 
            // tlstiShowShadows
            // 
            this.tlstiShowShadows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiShowShadows.Image = global::EvviRex.ObjectRenderer.Properties.Resources.box_shadow;
            this.tlstiShowShadows.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiShowShadows.Name = "tlstiShowShadows";
            this.tlstiShowShadows.Size = new System.Drawing.Size(23, 22);
            this.tlstiShowShadows.Text = "Display shadows";
            this.tlstiShowShadows.Click += new System.EventHandler(this.tlstiShowShadows_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // tlstiViewMode
            // 
            this.tlstiViewMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiViewMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.freeRotateToolStripMenuItem,
            this.leftToolStripMenuItem1,
            this.rightToolStripMenuItem1,
            this.frontToolStripMenuItem1,
            this.backToolStripMenuItem1,
            this.topToolStripMenuItem1,
            this.bottomToolStripMenuItem1});
            this.tlstiViewMode.Image = global::EvviRex.ObjectRenderer.Properties.Resources.camera_icon;
            this.tlstiViewMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiViewMode.Name = "tlstiViewMode";
            this.tlstiViewMode.Size = new System.Drawing.Size(32, 22);
            this.tlstiViewMode.Text = "Camera view mode";
            this.tlstiViewMode.DropDownOpening += new System.EventHandler(this.tlstiViewMode_DropDownOpening);
            // 
            // freeRotateToolStripMenuItem
            // 
            this.freeRotateToolStripMenuItem.Name = "freeRotateToolStripMenuItem";
            this.freeRotateToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.freeRotateToolStripMenuItem.Text = "Free rotate";
            this.freeRotateToolStripMenuItem.Click += new System.EventHandler(this.freeRotateToolStripMenuItem_Click);
            // 
            // leftToolStripMenuItem1
            // 
            this.leftToolStripMenuItem1.Name = "leftToolStripMenuItem1";
            this.leftToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.leftToolStripMenuItem1.Text = "Left";
            this.leftToolStripMenuItem1.Click += new System.EventHandler(this.leftToolStripMenuItem1_Click);
            // 
            // rightToolStripMenuItem1
            // 
            this.rightToolStripMenuItem1.Name = "rightToolStripMenuItem1";
            this.rightToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.rightToolStripMenuItem1.Text = "Right";
            this.rightToolStripMenuItem1.Click += new System.EventHandler(this.rightToolStripMenuItem1_Click);
            // 
            // frontToolStripMenuItem1
            // 
            this.frontToolStripMenuItem1.Name = "frontToolStripMenuItem1";
            this.frontToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.frontToolStripMenuItem1.Text = "Front";
            this.frontToolStripMenuItem1.Click += new System.EventHandler(this.frontToolStripMenuItem1_Click);
            // 
            // backToolStripMenuItem1
            // 
            this.backToolStripMenuItem1.Name = "backToolStripMenuItem1";
            this.backToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.backToolStripMenuItem1.Text = "Back";
            this.backToolStripMenuItem1.Click += new System.EventHandler(this.backToolStripMenuItem1_Click);
            // 
            // topToolStripMenuItem1
            // 
            this.topToolStripMenuItem1.Name = "topToolStripMenuItem1";
            this.topToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.topToolStripMenuItem1.Text = "Top";
            this.topToolStripMenuItem1.Click += new System.EventHandler(this.topToolStripMenuItem1_Click);
            // 
            // bottomToolStripMenuItem1
            // 
            this.bottomToolStripMenuItem1.Name = "bottomToolStripMenuItem1";
            this.bottomToolStripMenuItem1.Size = new System.Drawing.Size(130, 22);
            this.bottomToolStripMenuItem1.Text = "Bottom";
            this.bottomToolStripMenuItem1.Click += new System.EventHandler(this.bottomToolStripMenuItem1_Click);
            // 
            // tlstiWireframe
            // 
            this.tlstiWireframe.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiWireframe.Image = global::EvviRex.ObjectRenderer.Properties.Resources.wireframe;
            this.tlstiWireframe.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiWireframe.Name = "tlstiWireframe";
            this.tlstiWireframe.Size = new System.Drawing.Size(23, 22);
            this.tlstiWireframe.Text = "Wireframe render mode";
            this.tlstiWireframe.Click += new System.EventHandler(this.tlstiWireframe_Click);
            // 
            // tlstiColoured
            // 
            this.tlstiColoured.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiColoured.Image = global::EvviRex.ObjectRenderer.Properties.Resources.coloured_cube;
            this.tlstiColoured.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiColoured.Name = "tlstiColoured";
            this.tlstiColoured.Size = new System.Drawing.Size(23, 22);
            this.tlstiColoured.Text = "Coloured render mode";
            this.tlstiColoured.Click += new System.EventHandler(this.tlstiColoured_Click);
            // 
            // tlstiTextured
            // 
            this.tlstiTextured.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiTextured.Image = global::EvviRex.ObjectRenderer.Properties.Resources.textured_cube;
            this.tlstiTextured.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiTextured.Name = "tlstiTextured";
            this.tlstiTextured.Size = new System.Drawing.Size(23, 22);
            this.tlstiTextured.Text = "Textured render mode";
            this.tlstiTextured.Click += new System.EventHandler(this.tlstiTextured_Click);
            // 
            // tlstiNightTexture
            // 
            this.tlstiNightTexture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiNightTexture.Image = global::EvviRex.ObjectRenderer.Properties.Resources.moon;
            this.tlstiNightTexture.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiNightTexture.Name = "tlstiNightTexture";
            this.tlstiNightTexture.Size = new System.Drawing.Size(23, 22);
            this.tlstiNightTexture.Text = "Texture night render mode";
            this.tlstiNightTexture.Click += new System.EventHandler(this.tlistNightTexture_Click);
            // 
            // tlstiNormalInspect
            // 
            this.tlstiNormalInspect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiNormalInspect.Image = global::EvviRex.ObjectRenderer.Properties.Resources.Vector;
            this.tlstiNormalInspect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiNormalInspect.Name = "tlstiNormalInspect";
            this.tlstiNormalInspect.Size = new System.Drawing.Size(23, 22);
            this.tlstiNormalInspect.Text = "Inspect normals render mode";
            this.tlstiNormalInspect.Click += new System.EventHandler(this.tlstiNormalInspect_Click);
            // 
            // tlstiInspectTexMap
            // 
            this.tlstiInspectTexMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiInspectTexMap.Image = global::EvviRex.ObjectRenderer.Properties.Resources.texture;
            this.tlstiInspectTexMap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiInspectTexMap.Name = "tlstiInspectTexMap";
            this.tlstiInspectTexMap.Size = new System.Drawing.Size(23, 22);
            this.tlstiInspectTexMap.Text = "Inspect texture mapping render mode";
            this.tlstiInspectTexMap.Click += new System.EventHandler(this.tlstiInspectTexMap_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(30, 22);
            this.toolStripLabel1.Text = "LOD";
            // 
            // tlstiLODs
            // 
            this.tlstiLODs.Name = "tlstiLODs";
            this.tlstiLODs.Size = new System.Drawing.Size(75, 25);
            this.tlstiLODs.ToolTipText = "Set LOD to display in preview";
            this.tlstiLODs.DropDownClosed += new System.EventHandler(this.tlstiLODs_DropDownClosed);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(38, 22);
            this.toolStripLabel2.Text = "Livery";
            // 
            // tlstiLiveries
            // 
            this.tlstiLiveries.Name = "tlstiLiveries";
            this.tlstiLiveries.Size = new System.Drawing.Size(75, 25);
            this.tlstiLiveries.DropDownClosed += new System.EventHandler(this.tlstiLiveries_DropDownClosed);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // previewControl
            // 
            this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.Location = new System.Drawing.Point(0, 53);
            this.previewControl.Name = "previewControl";
            this.previewControl.Size = new System.Drawing.Size(735, 404);
            this.previewControl.TabIndex = 12;
            this.previewControl.Text = "previewControl";
            // 
            // tmAnimBw
            // 
            this.tmAnimBw.Interval = 50;
            this.tmAnimBw.Tick += new System.EventHandler(this.tmAnimBw_Tick);
            // 
            // tmAnimFw
            // 
            this.tmAnimFw.Interval = 50;
            this.tmAnimFw.Tick += new System.EventHandler(this.tmAnimFw_Tick);
            // 
            // tmAnim
            // 
            this.tmAnim.Enabled = true;
            this.tmAnim.Interval = 50;
            this.tmAnim.Tick += new System.EventHandler(this.tmAnim_Tick);
            // 
            // tlstAnimation
            // 
            this.tlstAnimation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlstiAnimationPlay,
            this.tlstiAnimationBackward,
            this.tlstiAnimationFrame,
            this.tlstiAnimationForward,
            this.toolStripSeparator18,
            this.tlstiAnimSlider});
            this.tlstAnimation.Location = new System.Drawing.Point(0, 25);
            this.tlstAnimation.Name = "tlstAnimation";
            this.tlstAnimation.Size = new System.Drawing.Size(735, 28);
            this.tlstAnimation.TabIndex = 13;
            this.tlstAnimation.Text = "toolStrip1";
            // 
            // tlstiAnimationPlay
            // 
            this.tlstiAnimationPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationPlay.Image = global::EvviRex.ObjectRenderer.Properties.Resources.media_playback_start;
            this.tlstiAnimationPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationPlay.Name = "tlstiAnimationPlay";
            this.tlstiAnimationPlay.Size = new System.Drawing.Size(23, 25);
            this.tlstiAnimationPlay.Text = "toolStripButton1";
            this.tlstiAnimationPlay.ToolTipText = "Play animation";
            this.tlstiAnimationPlay.Click += new System.EventHandler(this.tlstiAnimationPlay_Click);
            // 
            // tlstiAnimationBackward
            // 
            this.tlstiAnimationBackward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationBackward.Image = global::EvviRex.ObjectRenderer.Properties.Resources.media_seek_backward;
            this.tlstiAnimationBackward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationBackward.Name = "tlstiAnimationBackward";
            this.tlstiAnimationBackward.Size = new System.Drawing.Size(23, 25);
            this.tlstiAnimationBackward.Text = "toolStripButton2";
            this.tlstiAnimationBackward.ToolTipText = "Decrease animation frame";
            this.tlstiAnimationBackward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationBackward_MouseUp);
            this.tlstiAnimationBackward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationBackward_MouseDown);
            // 
            // tlstiAnimationFrame
            // 
            this.tlstiAnimationFrame.Name = "tlstiAnimationFrame";
            this.tlstiAnimationFrame.Size = new System.Drawing.Size(50, 28);
            this.tlstiAnimationFrame.Text = "0.0";
            this.tlstiAnimationFrame.ToolTipText = "Animation frame";
            this.tlstiAnimationFrame.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tlstiAnimationFrame_KeyPress);
            // 
            // tlstiAnimationForward
            // 
            this.tlstiAnimationForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlstiAnimationForward.Image = global::EvviRex.ObjectRenderer.Properties.Resources.media_seek_forward;
            this.tlstiAnimationForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlstiAnimationForward.Name = "tlstiAnimationForward";
            this.tlstiAnimationForward.Size = new System.Drawing.Size(23, 25);
            this.tlstiAnimationForward.Text = "toolStripButton3";
            this.tlstiAnimationForward.ToolTipText = "Increase animation frame";
            this.tlstiAnimationForward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationForward_MouseUp);
            this.tlstiAnimationForward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlstiAnimationForward_MouseDown);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(6, 28);
            // 
            // tlstiAnimSlider
            // 
            this.tlstiAnimSlider.Name = "tlstiAnimSlider";
            this.tlstiAnimSlider.Size = new System.Drawing.Size(400, 25);
            this.tlstiAnimSlider.Text = "toolStripTraceBarItem1";
            this.tlstiAnimSlider.Value = 0;
            this.tlstiAnimSlider.ValueChanged += new System.EventHandler(this.tlstiAnimSlider_ValueChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblViewMode});
            this.statusStrip1.Location = new System.Drawing.Point(0, 457);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(735, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblViewMode
            // 
            this.lblViewMode.Name = "lblViewMode";
            this.lblViewMode.Size = new System.Drawing.Size(63, 17);
            this.lblViewMode.Text = "Free rotate";
            // 
            // Renderer3DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.previewControl);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tlstAnimation);
            this.Controls.Add(this.tlstView);
            this.Name = "Renderer3DControl";
            this.Size = new System.Drawing.Size(735, 479);
            this.tlstView.ResumeLayout(false);
            this.tlstView.PerformLayout();
            this.tlstAnimation.ResumeLayout(false);
            this.tlstAnimation.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
