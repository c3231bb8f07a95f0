/*
 * A user control that gathers event-log messages, buffers them in a locked queue, and on each tick
 * of a UI timer moves them into a master list and into a filtered ListView. It registers itself
 * with EventDistributor to receive both log messages and object-change notices, and a change
 * covering all objects discards stored and pending entries. The view is rebuilt from the master
 * list whenever the filter changes or the control resizes. The highest level seen is tracked and
 * reported through HighestEventLevelChanged. Entries can be saved as tab-separated text or copied
 * to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using Color = System.Drawing.Color;

namespace EvviRex.EventLog
{
    /// <summary>
    /// Carries one log entry; its fields are readonly and set only by the constructor.
    /// </summary>
    public class EventLogArgs : EventArgs
    {
        public readonly string message;
        public readonly DateTime time;
        public readonly EventLogLevel level;
        public readonly string sender;

        public EventLogArgs(string aMessage, string aSender, DateTime aTime, EventLogLevel aLevel)
        {
            message = aMessage;
            sender = aSender;
            time = aTime;
            level = aLevel;
        }

    }

    public partial class EventLog : UserControl, ReceiveEventLogMessage, ReceiveObjectChanged
    {


        #region Instance Members

        /// <summary>
        /// Master list of every received entry, whatever the filter; the view is rebuilt from it.
        /// </summary>
        List<EventLogArgs> eventLogList;
        /// <summary>
        /// Entries handed in by OnEventLogMessage and waiting for the timer; every access is locked
        /// on the queue itself.
        /// </summary>
        Queue<EventLogArgs> newEventQueue;

        EventLogLevel highestLevel;
        /// <summary>
        /// Filter combo index: 0 shows all entries, and any other index is cast straight to
        /// EventLogLevel, so the combo order must match the enum's numeric values.
        /// </summary>
        int selectedLevel;

        public delegate void HighestEventLevel(EventLogLevel level);
        public event HighestEventLevel HighestEventLevelChanged;

        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// The list must exist before SelectedIndex is set, since selecting the first item changes
        /// the combo text and runs cmbFilterLog_TextChanged, which rebuilds the view and adds the
        /// columns.
        /// </summary>
        public EventLog()
        {
            InitializeComponent();
            eventLogList = new List<EventLogArgs>();
            newEventQueue = new Queue<EventLogArgs>(256);

            cmbFilterLog.SelectedIndex = 0;

            eventTimer.Enabled = true;

            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Unregisters from EventDistributor when the object is finalized.
        /// </summary>
        ~EventLog()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        #endregion

        #region ReceiveEventLogMessage Members

        /// <summary>
        /// Only enqueues under the lock; the ListView is touched later by eventTimer_Tick, so this
        /// method does no control work.
        /// </summary>
        public void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
        {
            EventLogArgs ea = new EventLogArgs(message, sender, time, level);
            lock (newEventQueue)
            {
                newEventQueue.Enqueue(ea);
            }
        }

        #endregion

        #region ReceiveObjectChanged Members

        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, String description)
        {
            // When all objects change, both stored and pending entries are discarded.
            if (level == ObjectChangeLevel.AllObjects)
            {
                eventLogList.Clear();
                lock (newEventQueue)
                {
                    newEventQueue.Clear();
                }
                InitEventLog();
            }
        }

        #endregion

        #region Event raising
        /// <summary>
        /// The null check skips raising when nothing is subscribed.
        /// </summary>
        private void RaiseHighestLevelChanged(EventLogLevel level)
        {
            if (HighestEventLevelChanged != null)
            {
                HighestEventLevelChanged(level);
            }
        }
        #endregion

        #region Event Log View and Control Methods

        /// <summary>
        /// The Save button is enabled only while the master list has entries.
        /// </summary>
        private void UpdateEnabled()
        {
            if (eventLogList.Count > 0)
            {
                tlstiSaveLog.Enabled = true;
            }
            else
            {
                tlstiSaveLog.Enabled = false;
            }

        }

        /// <summary>
        /// Rebuilds the event log view
        /// </summary>
        private void RebuildEventLog()
        {
            // Resetting the view also resets highestLevel, and replaying every stored entry
            // through AddEvent recomputes it, including entries the filter hides.
            InitEventLog();
            if (eventLogList != null)
            {
                foreach (EventLogArgs ea in eventLogList)
                {
                    AddEvent(ea);
                }
            }
        }

        /// <summary>
        /// Inits the view
        /// </summary>
        private void InitEventLog()
        {
            lstEventLog.Clear();
            lstEventLog.Columns.Add("Time", 50);
            lstEventLog.Columns.Add("Sender", 100);
            // The Message column takes the width left after 250 pixels; at a width of 564 it gets
            // 314.
            lstEventLog.Columns.Add("Message", lstEventLog.Width - 250);
            lstEventLog.Columns.Add("Level", 75);
            // The reset is reported at once, so listeners see the default level until a higher
            // entry arrives.
            highestLevel = default(EventLogLevel);
            RaiseHighestLevelChanged(highestLevel);
        }

        /// <summary>
        /// Adds an event to the event view. 
        /// </summary>
        private void AddEvent(EventLogArgs e)
        {
            // The level is compared before the filter, so a hidden Error still raises the reported
            // level.
            if (e.level > highestLevel)
            {
                highestLevel = e.level;
                RaiseHighestLevelChanged(highestLevel);
            }
            if (selectedLevel == 0 || e.level == ((EventLogLevel)selectedLevel))
            {

                ListViewItem item = new ListViewItem();
                if (e.level == EventLogLevel.Warning)
                {
                    // Warnings and errors get their own colours, and other levels keep the default
                    // background.
                    item.BackColor = Color.PeachPuff;
                }
                else if (e.level == EventLogLevel.Error)
                {
                    item.BackColor = Color.Salmon;
                }
                item.Text = e.time.ToLongTimeString();
                item.SubItems.Add(e.sender);
                item.SubItems.Add(e.message);
                item.SubItems.Add(e.level.ToString());
                // The tag keeps the original entry so the copy handler can rebuild its text.
                item.Tag = e;

                lstEventLog.Items.Add(item);
                // Scrolls so the newest shown entry is in view.
                lstEventLog.Items[lstEventLog.Items.Count - 1].EnsureVisible();

                UpdateEnabled();
            }
        }
        #endregion

        /// <summary>
        /// Changes the event level filter for the view
        /// </summary>
        private void cmbFilterLog_TextChanged(object sender, EventArgs e)
        {
            // Any text change, including the first selection made in the constructor, rebuilds the
            // whole view under the new filter.
            selectedLevel = cmbFilterLog.SelectedIndex;
            RebuildEventLog();
        }

        /// <summary>
        /// Clears the event view, user initiated. Those events will not show
        /// if changed back to a less containing event filter.
        /// </summary>
        private void tlstiClearLog_Click(object sender, EventArgs e)
        {
            ClearEventLog();
        }

        public void ClearEventLog()
        {
            // Both the stored entries and the view are emptied, so changing the filter later
            // cannot bring them back.
            eventLogList.Clear();
            InitEventLog();
        }

        /// <summary>
        /// Saves the event log to a file. A save dialog is displayed.
        /// </summary>
        private void tlstiSaveLog_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sd = new SaveFileDialog())
            {
                sd.Filter = "Text file (*.txt)|*.txt";
                sd.FilterIndex = 0;
                if (sd.ShowDialog() == DialogResult.OK)
                {
                    WriteEventLogToFile(sd.FileName);
                }
            }
        }

        /// <summary>
        /// Writes the content of the event log to file.
        /// </summary>
        public void WriteEventLogToFile(string filename)
        {
            // Opened with append set to false, so an existing file is overwritten.
            using (StreamWriter w = new StreamWriter(filename, false))
            {
                // Writes every stored entry, not only those the filter shows.
                foreach (EventLogArgs ea in eventLogList)
                {
                    // Information entries put one tab before the message and other levels two.
                    if (ea.level == EventLogLevel.Information)
                    {
                        w.WriteLine("{0}\t{1}\t{2}\t{3}", ea.time.ToShortTimeString(),ea.sender, Enum.GetName(typeof(EventLogLevel), ea.level), ea.message);
                    }
                    else
                    {
                        w.WriteLine("{0}\t{1}\t{2}\t\t{3}", ea.time.ToShortTimeString(), ea.sender, Enum.GetName(typeof(EventLogLevel), ea.level), ea.message);
                    }
                }
                w.Close();
            }
        }

        private void copyEntryToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one item is selected and index 0 is that item.
            if (lstEventLog.SelectedIndices.Count > 0)
            {
                EventLogArgs ea = (EventLogArgs)lstEventLog.SelectedItems[0].Tag;
                using (StringWriter w = new StringWriter())
                {
                    if (ea.level == EventLogLevel.Information)
                    {
                        // The format matches WriteEventLogToFile, including the extra tab for
                        // levels other than Information.
                        w.WriteLine("{0}\t{1}\t{2}\t{3}", ea.time.ToShortTimeString(), ea.sender, ea.level, ea.message);
                    }
                    else
                    {
                        w.WriteLine("{0}\t{1}\t{2}\t\t{3}", ea.time.ToShortTimeString(), ea.sender, ea.level, ea.message);
                    }
                    Clipboard.SetText(w.ToString());
                }
            }
        }

        private void mnuLogCopy_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the menu closed when no row is selected, so the copy handler is not
            // reached without a selection.
            if (lstEventLog.SelectedItems.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread every 250 ms and drains the queue until it is empty.
        /// </summary>
        private void eventTimer_Tick(object sender, EventArgs e)
        {
            while (true)
            {
                EventLogArgs ea;
                // The lock covers only the count check and the dequeue, so the list and view
                // updates run outside it and producers are not held up.
                lock (newEventQueue)
                {
                    if (newEventQueue.Count == 0)
                    {
                        break;
                    }
                    ea = newEventQueue.Dequeue();
                }
                // An entry is stored before it is shown, so a later rebuild replays it.
                eventLogList.Add(ea);
                AddEvent(ea);
            }
        }

        private void EventLog_Resize(object sender, EventArgs e)
        {
            // Rebuilding recomputes the Message column width from the new size.
            RebuildEventLog();
        }


    }


}
