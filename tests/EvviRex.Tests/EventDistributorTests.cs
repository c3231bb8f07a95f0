using System;
using System.Collections.Generic;
using System.Threading;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using Xunit;

namespace EvviRex.Tests
{
    public class EventDistributorTests
    {
        /// <summary>
        /// Sends and receives every message kind and writes down what it receives. Delivery is
        /// synchronous, so only messages arriving on the test's own thread are written down; tests
        /// of other classes running at the same time do not disturb the log.
        /// </summary>
        private class Component : TransmitObjectChanged, ReceiveObjectChanged, TransmitEventLogMessage, ReceiveEventLogMessage,
            TransmitProgressMessage, ReceiveProgressMessage, TransmitObjectListChanged, ReceiveObjectListChanged,
            TransmitImportObject, ReceiveImportObject, TransmitExportObject, ReceiveExportObject,
            TransmitExportFinished, ReceiveExportFinished, TransmitPlacementChanged, ReceivePlacementChanged,
            TransmitAnimationState, ReceiveAnimationState, TransmitDisplayLOD, ReceiveDisplayLOD,
            TransmitHighlightMaterial, ReceiveHighlightMaterial, TransmitHighlightAttachedObject, ReceiveHighlightAttachedObject
        {
            public List<string> Log = new List<string>();
            /// <summary>
            /// Captured when the component is built, so only the test's own thread counts; the Add
            /// filter depends on this.
            /// </summary>
            private int thread = Thread.CurrentThread.ManagedThreadId;
            private void Add(string s) { if (Thread.CurrentThread.ManagedThreadId == thread) Log.Add(s); }
            public event ObjectChanged ObjectChanged;
            public event EventLogMessage EventLogMessage;
            public event ProgressMessage ProgressMessage;
            public event ObjectListChanged ObjectListChanged;
            public event ImportObject ImportObject;
            public event ExportObject ExportObject;
            public event ExportFinished ExportFinished;
            public event PlacementChanged PlacementChanged;
            public event AnimationState AnimationStateChanged;
            public event DisplayLOD DisplayLODChanged;
            public event HighlightMaterial HighlightMaterialChanged;
            public event HighlightAttachedObject HighlightAttachedObjectChanged;

            public void SendAll(ObjectModel obj)
            {
                // None of these calls checks for null, so SendAll needs every event to already
                // have a handler, which registering the component attaches. Unregistered, the
                // first call throws NullReferenceException.
                ObjectChanged(ObjectChangeLevel.Geometry, obj, this, "moved");
                EventLogMessage("hello", "test", DateTime.Now, EventLogLevel.Warning);
                ProgressMessage(0.5, "half");
                ObjectListChanged(new List<ObjectModel> { obj });
                ImportObject("a.mdl");
                ExportObject(new ExporterParameters() { FileName = "b.x", ExporterIndex = 2, Object = obj });
                ExportFinished();
                PlacementChanged(new ObjectPlacement(52, 4), this);
                AnimationStateChanged(true, 3);
                DisplayLODChanged(100);
                HighlightMaterialChanged(new List<Material>(), new List<Material>());
                // The expected log holds "attached Light", so a fresh AttachedLight's
                // AttachPointName reads "Light".
                HighlightAttachedObjectChanged(new AttachedLight());
            }

            public void SendChange()
            {
                // Checked for null so it can also run after unregistering, when no handler is
                // attached and nothing is delivered.
                if (ObjectChanged != null) ObjectChanged(ObjectChangeLevel.Material, null, this, "again");
            }

            /// <summary>
            /// " self" marks a message that came back to the component that sent it. That suffix is
            /// the only difference between the sender's log and another receiver's log.
            /// </summary>
            public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription) { Add("changed " + level + " " + changeDescription + (sender == this ? " self" : "")); }
            public void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level) { Add("log " + message + " " + level); }
            public void OnProgressMessage(double progress, string action) { Add("progress " + progress + " " + action); }
            public void OnObjectListChanged(List<ObjectModel> objects) { Add("list " + objects.Count); }
            public void OnImportObject(string filename) { Add("import " + filename); }
            public void OnExportObject(ExporterParameters param) { Add("export " + param.FileName + " " + param.ExporterIndex); }
            public void OnExportFinished() { Add("finished"); }
            public void OnPlacementChanged(ObjectPlacement placement, object sender) { Add("placement " + placement.Latitude); }
            public void OnAnimationStateChanged(bool running, double time) { Add("animation " + running + " " + time); }
            public void OnDisplayLODChanged(int lod) { Add("lod " + lod); }
            public void OnHighlightMaterialChanged(List<Material> mats, List<Material> secMats) { Add("materials " + mats.Count); }
            public void OnHighlightAttachedObjectChanged(AttachedObject attachedObj) { Add("attached " + attachedObj.AttachPointName); }
        }

        private class Listener : ReceiveObjectChanged
        {
            public List<object> Senders = new List<object>();
            /// <summary>
            /// Only Component senders count, so changes sent by other senders through the shared
            /// distributor are ignored.
            /// </summary>
            public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription) { if (sender is Component) Senders.Add(sender); }
        }

        [Fact]
        public void EveryMessageReachesEveryReceiverTheSenderIncluded()
        {
            Component sender = new Component();
            EventDistributor.Instance.RegisterComponent(sender);
            // Registered after the sender: it must still get the sender's messages.
            Component other = new Component();
            EventDistributor.Instance.RegisterComponent(other);

            sender.SendAll(new ObjectModel());

            List<string> expected = new List<string> { "changed Geometry moved self", "log hello Warning", "progress 0.5 half", "list 1",
                "import a.mdl", "export b.x 2", "finished", "placement 52", "animation True 3", "lod 100", "materials 0", "attached Light" };
            Assert.Equal(expected, sender.Log);
            // Same messages in the same order, only without the self marker.
            expected[0] = "changed Geometry moved";
            Assert.Equal(expected, other.Log);
            // The distributor is a single shared instance, so components left registered would
            // keep receiving messages in later tests.
            EventDistributor.Instance.UnRegisterComponent(sender);
            EventDistributor.Instance.UnRegisterComponent(other);
        }

        [Fact]
        public void RegisteringTwiceDeliversOnceAndUnregisteringStopsDelivery()
        {
            Component sender = new Component();
            Listener listener = new Listener();
            EventDistributor.Instance.RegisterComponent(listener);
            EventDistributor.Instance.RegisterComponent(sender);
            // Second registration of the same transmitter and receiver.
            EventDistributor.Instance.RegisterComponent(sender);

            sender.SendChange();
            // Exactly one entry, and it is the sender: double registration does not double
            // delivery.
            Assert.Single(listener.Senders, sender);
            // The sender also receives its own message just once.
            Assert.Single(sender.Log);

            EventDistributor.Instance.UnRegisterComponent(listener);
            sender.SendChange();
            // Still one: the unregistered listener got nothing, while the sender's log grew to 2.
            Assert.Single(listener.Senders);
            Assert.Equal(2, sender.Log.Count);

            // An unregistered transmitter reaches nobody, itself included.
            EventDistributor.Instance.RegisterComponent(listener);
            EventDistributor.Instance.UnRegisterComponent(sender);
            sender.SendChange();
            Assert.Single(listener.Senders);
            // Still 2: the sender's own receiver was removed together with its transmitter.
            Assert.Equal(2, sender.Log.Count);
            EventDistributor.Instance.UnRegisterComponent(listener);
        }
    }
}
