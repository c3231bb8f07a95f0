/*
 * Keeps an undo history of model snapshots by listening for object-change events from the
 * EventDistributor and broadcasting stored copies back on undo or redo. OnObjectChanged records a
 * cloned snapshot after each qualifying change and moves the previous snapshot onto the undo
 * stack. Undo and Redo move currentState between the two stacks. The Revert events this class
 * raises carry itself as sender, so its own handler skips them and records no history for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using System.Diagnostics;


namespace EvviRex.ModelConverterX
{
    public class UndoRedo : ReceiveObjectChanged, TransmitObjectChanged
    {
        /// <summary>
        /// Oldest snapshots sit at index 0 and the newest at the end, which Undo takes first.
        /// </summary>
        private List<UndoRedoState> undoStack;
        private List<UndoRedoState> redoStack;
        /// <summary>
        /// Snapshot of the latest state, which is null until the first change event arrives.
        /// </summary>
        private UndoRedoState currentState;

        public UndoRedo()
        {
            this.undoStack = new List<UndoRedoState>();
            this.redoStack = new List<UndoRedoState>();
            EventDistributor.Instance.RegisterComponent(this);
        }

        private ObjectChanged objectChangedHandlers;
        public event ObjectChanged ObjectChanged
        {
            // Synchronized locks on this instance, so subscribers added at the same time from
            // different threads are not lost when the delegate is combined.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.objectChangedHandlers += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.objectChangedHandlers -= value;
            }
        }

        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // Settings are read again on each event, so turning undo off takes effect at the next
            // change and discards all history.
            ModelConverterXSettings sett = new ModelConverterXSettings();
            if (!sett.EnableUndo)
            {
                undoStack.Clear();
                redoStack.Clear();
                return;
            }

            // The else-if below belongs to the inner if, so every event this instance raised is
            // ignored.
            if (sender != this)
                if (level == ObjectChangeLevel.AllObjects || level == ObjectChangeLevel.ModelLoaded)
                {
                    undoStack.Clear();
                    redoStack.Clear();
                    if (obj == null)
                    {
                        currentState = new UndoRedoState(null, changeDescription);
                    }
                    else
                    {
                        currentState = new UndoRedoState(obj.Clone(), changeDescription);
                    }
                }
                else if (level != ObjectChangeLevel.Fast)
                {
                    Process myProcess = Process.GetCurrentProcess();
                    // Working set in whole megabytes: for example, 629,145,600 bytes / 1024 / 1024
                    // = 600, and with a limit of 500 the oldest entry is dropped. Only one entry
                    // goes per change, so a stack over the limit stops growing but does not
                    // shrink.
                    long defMemSize = (myProcess.WorkingSet64 / 1024) / 1024;
                    if (defMemSize > sett.MaximumUndoMemory && undoStack.Count > 0)
                    {
                        undoStack.RemoveAt(0);
                    }
                    undoStack.Add(currentState);
                    // A new edit ends any path that could be redone.
                    redoStack.Clear();
                    // Cloning keeps the stored snapshot apart from later edits made to obj.
                    currentState = new UndoRedoState(obj.Clone(), changeDescription);
                }
        }

        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDesription)
        {
            if (this.objectChangedHandlers != null)
            {
                this.objectChangedHandlers(level, obj, this, changeDesription);
            }
        }

        ~UndoRedo()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        #region Undo
        public bool CanUndo()
        {
            return undoStack.Count > 0;
        }

        public string NextUndoText()
        {
            // The undo text is the description of the latest change, which is held in currentState
            // rather than on the undo stack.
            if (CanUndo())
                return currentState.Description;
            return String.Empty;
        }

        /// <summary>
        /// Needs a non-empty undo stack, because CanUndo is not checked here.
        /// </summary>
        public void Undo()
        {
            string CurrentUndoString = currentState.Description;
            // save current state on redo-stack
            redoStack.Add(currentState);
            // get last state from undo stack remove it from there and make it
            // the new current state
            currentState = undoStack[undoStack.Count - 1];
            undoStack.Remove(currentState);
            // Revert tells listeners to take a copy of the stored model, which later changes leave
            // as it is, and the message names the change being undone.
            RaiseObjectChanged(ObjectChangeLevel.Revert, currentState.ObjectModel.Clone(), "Undo " + CurrentUndoString);
        }
        #endregion

        #region Redo
        public bool CanRedo()
        {
            return redoStack.Count > 0;
        }

        public string NextRedoText()
        {
            if (CanRedo())
                return redoStack[redoStack.Count - 1].Description;
            return String.Empty;
        }

        /// <summary>
        /// Mirrors Undo and needs a non-empty redo stack. Its message uses the description of the
        /// state being restored.
        /// </summary>
        public void Redo()
        {

            // save current state on undo-stack
            undoStack.Add(currentState);
            // get last state from redo stack remove it from there and make it
            // the new current state
            currentState = redoStack[redoStack.Count - 1];
            redoStack.Remove(currentState);
            RaiseObjectChanged(ObjectChangeLevel.Revert, currentState.ObjectModel.Clone(), "Redo " + currentState.Description);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a model snapshot with the description of the change that produced it. Both can be
    /// changed after construction.
    /// </summary>
    public class UndoRedoState
    {
        public UndoRedoState(ObjectModel obj, string description)
        {
            this.ObjectModel = obj;
            this.Description = description;
        }

        #region Description
        public string Description
        {
            get;
            set;
        }
        #endregion

        #region ObjectModel
        public ObjectModel ObjectModel
        {
            get;
            set;
        }
        #endregion

    }
}
