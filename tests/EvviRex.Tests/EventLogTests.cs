using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Runs alone: other tests' messages through the distributor would reach the log too.
    /// </summary>
    [CollectionDefinition("EventLog", DisableParallelization = true)]
    public class EventLogCollection
    {
    }

    [Collection("EventLog")]
    public class EventLogTests
    {
        /// <summary>
        /// A part of the program that logs and reports object changes through the distributor.
        /// </summary>
        private class Sender : TransmitEventLogMessage, TransmitObjectChanged
        {
            public event EventLogMessage EventLogMessage;
            public event ObjectChanged ObjectChanged;

            public void Log(string message, EventLogLevel level)
            {
                EventLogMessage(message, "Reader", new DateTime(2024, 5, 1, 13, 45, 0), level);
            }

            public void Change(ObjectChangeLevel level)
            {
                ObjectChanged(level, new ObjectModel(), this, "test");
            }
        }

        /// <summary>
        /// The rows the log shows once its timer has run: sender, message and level of each.
        /// </summary>
        private static List<string> Rows(EvviRex.EventLog.EventLog log, int expected)
        {
            ListView list = (ListView)log.Controls.Find("lstEventLog", true)[0];
            Stopwatch watch = Stopwatch.StartNew();
            while (list.Items.Count < expected && watch.ElapsedMilliseconds < 3000)
            {
                Application.DoEvents();
            }
            // One more tick, so that nothing beyond the expected rows is still on its way.
            watch.Restart();
            while (watch.ElapsedMilliseconds < 300)
            {
                Application.DoEvents();
            }
            return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))).ToList();
        }

        [Fact]
        public void MessagesAreShownFilteredClearedAndSaved()
        {
            using (EvviRex.EventLog.EventLog log = new EvviRex.EventLog.EventLog())
            {
                Sender sender = new Sender();
                EventDistributor.Instance.RegisterComponent(sender);
                List<EventLogLevel> highest = new List<EventLogLevel>();
                log.HighestEventLevelChanged += l => highest.Add(l);

                sender.Log("read 3 parts", EventLogLevel.Information);
                sender.Log("texture missing", EventLogLevel.Warning);
                sender.Log("bad section", EventLogLevel.Error);

                Assert.Equal(new[] { "Reader|read 3 parts|Information", "Reader|texture missing|Warning", "Reader|bad section|Error" }, Rows(log, 3));
                Assert.Equal(EventLogLevel.Error, highest.Last());

                ToolStripComboBox filter = (ToolStripComboBox)((ToolStrip)log.Controls.Find("tlstLog", true)[0]).Items["cmbFilterLog"];
                filter.SelectedIndex = 2;
                Assert.Equal(new[] { "Reader|texture missing|Warning" }, Rows(log, 1));

                // Saving writes every entry, whatever the filter; others than information get two tabs.
                string file = Path.GetTempFileName();
                log.WriteEventLogToFile(file);
                string time = new DateTime(2024, 5, 1, 13, 45, 0).ToShortTimeString();
                Assert.Equal(new[] { time + "\tReader\tInformation\tread 3 parts", time + "\tReader\tWarning\t\ttexture missing", time + "\tReader\tError\t\tbad section" }, File.ReadAllLines(file));
                File.Delete(file);

                filter.SelectedIndex = 0;
                ((ToolStrip)log.Controls.Find("tlstLog", true)[0]).Items["tlstiClearLog"].PerformClick();
                Assert.Empty(Rows(log, 0));
                Assert.Equal(EventLogLevel.None, highest.Last());

                // A newly loaded set of objects starts a new log; smaller changes keep it.
                sender.Log("next", EventLogLevel.Information);
                Assert.Single(Rows(log, 1));
                sender.Change(ObjectChangeLevel.Geometry);
                Assert.Single(Rows(log, 1));
                sender.Change(ObjectChangeLevel.AllObjects);
                Assert.Empty(Rows(log, 0));
                EventDistributor.Instance.UnRegisterComponent(sender);
            }
        }
    }
}
