/*
 * Lists a model's animations in a checkable list and drives a frame slider, keeping both in step
 * with other components through the EventDistributor. Checking an item writes straight to that
 * Animation's Active flag and broadcasts an AnimationChanges object change. The batch buttons set
 * batchSelect so that a whole loop produces only one broadcast. Incoming animation state flows
 * through SetAnimationFrame into the slider and spinner, while Play/Stop, slider scrolling and
 * min/max edits broadcast the current slider value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using EvviRex.ObjectModel3D;
using EvviRex.Coordinates;
using EvviRex.ObjectRenderer;
using EvviRex.Interfaces;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Define how the Animation Editor behaves and looks
    /// </summary>
    public partial class AnimationEditorForm : Form, ReceiveObjectChanged, TransmitObjectChanged, ReceiveAnimationState, TransmitAnimationState
    {
        /// <summary>
        /// The internal reference of the Object to be converted
        /// </summary>
        private ObjectModel mObj;

        /// <summary>
        /// Mirrors the play state shown on cmdPlayStop; cmdStart_Click toggles it and every
        /// SetAnimationFrame call overwrites it.
        /// </summary>
        private bool animationRunning = false;

        /// <summary>
        /// True while a loop changes many check boxes, so lstAnims_ItemCheck skips its per-item
        /// broadcast and the loop sends one afterwards.
        /// </summary>
        private bool batchSelect = false;

        public AnimationEditorForm(ObjectModel obj)
        {
            InitializeComponent();
            UpdateForm(obj);
            EventDistributor.Instance.RegisterComponent(this);
        }

        #region Events
        [field: NonSerialized]
        public event ObjectChanged ObjectChanged;
        [field: NonSerialized]
        public event AnimationState AnimationStateChanged;
        #endregion

        #region Implementation of the ReceiveObjectChanged Interface
        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // Only levels ordered below NothingChange rebuild the form; anything at or above it is
            // ignored.
            if (level < ObjectChangeLevel.NothingChange)
            {
                UpdateForm(obj);
            }
        }
        #endregion

        #region Implementation of the ReceiveAnimationState Interface
        public void OnAnimationStateChanged(bool running, double time)
        {
            SetAnimationFrame(running, time);
        }
        #endregion

        private void RaiseAnimationStateChanged(bool running, double time)
        {
            if (AnimationStateChanged != null)
            {
                AnimationStateChanged(running, time);
            }
        }

        private void SetAnimationFrame(bool running, double time)
        {
            // A time outside the slider range is replaced by the slider minimum and that
            // correction is broadcast with the play state held before this call; with range
            // 0..100, an incoming 150 becomes 0 and 0 is sent out.
            if (time > sldAnimFrame.Maximum || time < sldAnimFrame.Minimum)
            {
                time = sldAnimFrame.Minimum;
                RaiseAnimationStateChanged(animationRunning, time);
            }

            animationRunning = running;
            txtAnimFrame.Value = Math.Min(Convert.ToDecimal(time), txtAnimFrame.Maximum);
            // Convert.ToInt32 rounds to the nearest frame, halves to even (12.5 gives 12, 13.5
            // gives 14); when the value changes, sldAnimFrame_ValueChanged re-enters this method
            // with the rounded frame.
            sldAnimFrame.Value = Convert.ToInt32(time);
            if (running)
            {
                cmdPlayStop.Text = "Stop";
            }
            else
            {
                cmdPlayStop.Text = "Play";
            }
        }

        /// <summary>
        /// Raise the Object Changed event that informs other components about changes on the Object
        /// </summary>
        /// <param name="level"></param>
        /// <param name="obj"></param>
        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            if (ObjectChanged != null)
            {
                ObjectChanged(level, obj, this, changeDescription);
            }
        }

        /// <summary>
        /// Sets the given Parameters to the Form elements
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateForm(ObjectModel obj)
        {
            // Play state, frame and list are cleared even when obj is null, in which case the list
            // stays empty and the frame ranges keep their old values.
            mObj = obj;
            this.animationRunning = false;
            txtAnimFrame.Value = 0;
            lstAnims.Items.Clear();
            if (mObj != null)
            {
                decimal animationLength = Convert.ToDecimal(obj.GetAnimationLength());
                // Changing these values fires their ValueChanged handlers, which move the slider
                // bounds and broadcast the slider value.
                txtMinFrame.Value = 0;
                txtMinFrame.Maximum = animationLength;
                // Each Maximum is raised before its Value is set because NumericUpDown rejects a
                // Value above Maximum; with a length of 250 and the default Maximum of 100,
                // setting Value first would throw.
                txtMaxFrame.Maximum = animationLength;
                txtMaxFrame.Value = animationLength;
                txtAnimFrame.Maximum = animationLength;
                foreach (SceneGraphNode node in mObj.NodeList)
                {
                    if (node.HasAnimation())
                    {
                        foreach (Animation anim in node.GetAnimations())
                        {
                            // One item per animation of each animated node, checked according to
                            // its current Active flag.
                            lstAnims.Items.Add(anim, anim.Active);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-activates every listed animation with one broadcast, so closing the editor does not
        /// leave animations switched off.
        /// </summary>
        private void ResetAllAnimationsActive()
        {
            batchSelect = true;
            for (int i = 0; i < lstAnims.Items.Count; i++)
            {
                lstAnims.SetItemChecked(i, true);
            }
            batchSelect = false;

            RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
        }

        #region Event handling
        private void AnimationEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ResetAllAnimationsActive();

            // Unregistering after the reset lets its broadcast go out while the form is still
            // registered.
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        private void sldAnimFrame_ValueChanged(object sender, EventArgs e)
        {
            // Also fires for values set in code, including by SetAnimationFrame, so this path only
            // updates the display and does not broadcast.
            SetAnimationFrame(animationRunning, sldAnimFrame.Value);
        }

        private void txtMinFrame_ValueChanged(object sender, EventArgs e)
        {
            // Moving a slider bound can move the slider value, so the current value is
            // rebroadcast.
            sldAnimFrame.Minimum = Convert.ToInt32(txtMinFrame.Value);
            sldAnimFrame_Scroll(sender, e);
        }

        private void txtMaxFrame_ValueChanged(object sender, EventArgs e)
        {
            sldAnimFrame.Maximum = Convert.ToInt32(txtMaxFrame.Value);
            sldAnimFrame_Scroll(sender, e);
        }

        private void cmdStart_Click(object sender, EventArgs e)
        {
            animationRunning = !animationRunning;
            SetAnimationFrame(animationRunning, sldAnimFrame.Value);
            RaiseAnimationStateChanged(animationRunning, sldAnimFrame.Value);
        }
        #endregion

        /// <summary>
        /// Scroll comes only from user drags, so values set in code are not echoed back to other
        /// components except through the min/max handlers.
        /// </summary>
        private void sldAnimFrame_Scroll(object sender, EventArgs e)
        {
            RaiseAnimationStateChanged(animationRunning, sldAnimFrame.Value);
        }

        private void lstAnims_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so the new state is read from e.NewValue,
            // not from the list.
            Animation anim = lstAnims.Items[e.Index] as Animation;
            anim.Active = e.NewValue == CheckState.Checked;
            if (!batchSelect)
            {
                RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
            }
        }

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            batchSelect = true;
            for (int i = 0; i < lstAnims.Items.Count; i++)
            {
                lstAnims.SetItemChecked(i, true);
            }
            batchSelect = false;

            RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
        }

        private void cmdSelectNone_Click(object sender, EventArgs e)
        {
            batchSelect = true;
            for (int i = 0; i < lstAnims.Items.Count; i++)
            {
                lstAnims.SetItemChecked(i, false);
            }
            batchSelect = false;

            RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
        }

        private void cmdSelectInvert_Click(object sender, EventArgs e)
        {
            batchSelect = true;
            for (int i = 0; i < lstAnims.Items.Count; i++)
            {
                lstAnims.SetItemChecked(i, !lstAnims.GetItemChecked(i));
            }
            batchSelect = false;

            RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
        }

        private void cmdFixSelectedAnimations_Click(object sender, EventArgs e)
        {
            // Read first because UpdateForm below resets txtAnimFrame to 0.
            double animFrame = Convert.ToDouble(txtAnimFrame.Value);
            ObjectModel newModel = mObj.Clone();
            newModel.RemoveActiveAnimations(animFrame);
            mObj = newModel;
            UpdateForm(mObj);
            // Sent as Geometry, not AnimationChanges, because freezing changes the model itself
            // rather than only its active flags.
            RaiseObjectChanged(ObjectChangeLevel.Geometry, mObj, "Fixed selected animations");
        }

        private void cmdSelectNameContaining_Click(object sender, EventArgs e)
        {
            batchSelect = true;
            for (int i = 0; i < lstAnims.Items.Count; i++)
            {
                string itemText = lstAnims.GetItemText(lstAnims.Items[i]);
                // Both texts are lowered, so matching ignores case: "gear" checks an item named
                // "Nose_Gear". An empty search checks every item, and non-matching items are
                // unchecked.
                if (itemText.ToLower().Contains(txtSearchText.Text.ToLower()))
                {
                    lstAnims.SetItemChecked(i, true);
                }
                else
                {
                    lstAnims.SetItemChecked(i, false);
                }
            }
            batchSelect = false;

            RaiseObjectChanged(ObjectChangeLevel.AnimationChanges, mObj, "Active animations changed");
        }
    }
}
