using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.Interfaces
{
    /// <summary>
    /// Passes every message a registered transmitter raises on to every registered receiver of
    /// that message, the sender included, at once and on the sender's thread. Components are
    /// held by weak reference, so registering keeps nothing alive; receivers registered after a
    /// transmitter get its messages too.
    /// </summary>
    public sealed class EventDistributor
    {
        /// <summary>
        /// The one instance, built at type initialization; the private constructor keeps others
        /// from being made.
        /// </summary>
        private static readonly EventDistributor instance = new EventDistributor();
        /// <summary>
        /// Guarded by locking the list itself. Entries die on their own when a component is
        /// collected, and only UnRegisterComponent prunes them.
        /// </summary>
        private readonly List<WeakReference> components = new List<WeakReference>();

        private EventDistributor()
        {
        }

        public static EventDistributor Instance
        {
            get { return instance; }
        }

        public void RegisterComponent(object component)
        {
            lock (components)
            {
                // A component already listed gets no second entry, so registering twice still
                // delivers each message once.
                if (Find(component) < 0)
                {
                    components.Add(new WeakReference(component));
                }
            }
            // Unhooking first keeps a second registration from delivering each message twice.
            Connect(component, false);
            Connect(component, true);
        }

        /// <summary>
        /// Safe on a finalizer thread: by then the weak reference is already dead and is dropped.
        /// </summary>
        public void UnRegisterComponent(object component)
        {
            lock (components)
            {
                // Drops only this component's entry, then sweeps entries whose targets were
                // collected.
                int index = Find(component);
                if (index >= 0)
                {
                    components.RemoveAt(index);
                }
                components.RemoveAll(delegate(WeakReference w) { return !w.IsAlive; });
            }
            // Runs even when no entry was found, so a component whose entry was already swept
            // still has its events unhooked. Removing a handler that was never added does nothing.
            Connect(component, false);
        }

        private int Find(object component)
        {
            // Matches by identity, so an overridden Equals cannot make two components share one
            // entry.
            return components.FindIndex(delegate(WeakReference w) { return ReferenceEquals(w.Target, component); });
        }

        /// <summary>
        /// Each interface is tested on its own, not as else-if, so a component that transmits
        /// several messages is hooked for all of them. Hooking runs outside the lock.
        /// </summary>
        private void Connect(object c, bool add)
        {
            if (c is TransmitEventLogMessage)
            {
                if (add) ((TransmitEventLogMessage)c).EventLogMessage += RelayEventLogMessage;
                else ((TransmitEventLogMessage)c).EventLogMessage -= RelayEventLogMessage;
            }
            if (c is TransmitProgressMessage)
            {
                if (add) ((TransmitProgressMessage)c).ProgressMessage += RelayProgressMessage;
                else ((TransmitProgressMessage)c).ProgressMessage -= RelayProgressMessage;
            }
            if (c is TransmitObjectChanged)
            {
                if (add) ((TransmitObjectChanged)c).ObjectChanged += RelayObjectChanged;
                else ((TransmitObjectChanged)c).ObjectChanged -= RelayObjectChanged;
            }
            if (c is TransmitObjectListChanged)
            {
                if (add) ((TransmitObjectListChanged)c).ObjectListChanged += RelayObjectListChanged;
                else ((TransmitObjectListChanged)c).ObjectListChanged -= RelayObjectListChanged;
            }
            if (c is TransmitImportObject)
            {
                if (add) ((TransmitImportObject)c).ImportObject += RelayImportObject;
                else ((TransmitImportObject)c).ImportObject -= RelayImportObject;
            }
            if (c is TransmitExportObject)
            {
                if (add) ((TransmitExportObject)c).ExportObject += RelayExportObject;
                else ((TransmitExportObject)c).ExportObject -= RelayExportObject;
            }
            if (c is TransmitExportFinished)
            {
                if (add) ((TransmitExportFinished)c).ExportFinished += RelayExportFinished;
                else ((TransmitExportFinished)c).ExportFinished -= RelayExportFinished;
            }
            if (c is TransmitPlacementChanged)
            {
                if (add) ((TransmitPlacementChanged)c).PlacementChanged += RelayPlacementChanged;
                else ((TransmitPlacementChanged)c).PlacementChanged -= RelayPlacementChanged;
            }
            if (c is TransmitAnimationState)
            {
                if (add) ((TransmitAnimationState)c).AnimationStateChanged += RelayAnimationState;
                else ((TransmitAnimationState)c).AnimationStateChanged -= RelayAnimationState;
            }
            if (c is TransmitDisplayLOD)
            {
                if (add) ((TransmitDisplayLOD)c).DisplayLODChanged += RelayDisplayLOD;
                else ((TransmitDisplayLOD)c).DisplayLODChanged -= RelayDisplayLOD;
            }
            if (c is TransmitHighlightMaterial)
            {
                if (add) ((TransmitHighlightMaterial)c).HighlightMaterialChanged += RelayHighlightMaterial;
                else ((TransmitHighlightMaterial)c).HighlightMaterialChanged -= RelayHighlightMaterial;
            }
            if (c is TransmitHighlightAttachedObject)
            {
                if (add) ((TransmitHighlightAttachedObject)c).HighlightAttachedObjectChanged += RelayHighlightAttachedObject;
                else ((TransmitHighlightAttachedObject)c).HighlightAttachedObjectChanged -= RelayHighlightAttachedObject;
            }
        }

        /// <summary>
        /// The live registered components of type T, in registration order, taken under the lock
        /// so that a receiver may register or unregister while it handles a message.
        /// </summary>
        private List<T> Receivers<T>() where T : class
        {
            List<T> list = new List<T>();
            lock (components)
            {
                foreach (WeakReference w in components)
                {
                    // Skips both collected targets, whose Target is null, and components that do
                    // not implement T.
                    T receiver = w.Target as T;
                    if (receiver != null)
                    {
                        list.Add(receiver);
                    }
                }
            }
            return list;
        }

        private void RelayEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
        {
            // Delivery runs over the snapshot, so a receiver registered during delivery misses
            // this message and one unregistered during it still gets it. If a receiver throws, the
            // rest get nothing and the exception reaches the transmitter that raised the event.
            foreach (ReceiveEventLogMessage r in Receivers<ReceiveEventLogMessage>()) r.OnEventLogMessage(message, sender, time, level);
        }

        private void RelayProgressMessage(double progress, string action)
        {
            foreach (ReceiveProgressMessage r in Receivers<ReceiveProgressMessage>()) r.OnProgressMessage(progress, action);
        }

        private void RelayObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            foreach (ReceiveObjectChanged r in Receivers<ReceiveObjectChanged>()) r.OnObjectChanged(level, obj, sender, changeDescription);
        }

        private void RelayObjectListChanged(List<ObjectModel> objects)
        {
            foreach (ReceiveObjectListChanged r in Receivers<ReceiveObjectListChanged>()) r.OnObjectListChanged(objects);
        }

        private void RelayImportObject(string filename)
        {
            foreach (ReceiveImportObject r in Receivers<ReceiveImportObject>()) r.OnImportObject(filename);
        }

        private void RelayExportObject(ExporterParameters param)
        {
            foreach (ReceiveExportObject r in Receivers<ReceiveExportObject>()) r.OnExportObject(param);
        }

        private void RelayExportFinished()
        {
            foreach (ReceiveExportFinished r in Receivers<ReceiveExportFinished>()) r.OnExportFinished();
        }

        private void RelayPlacementChanged(ObjectPlacement placement, object sender)
        {
            foreach (ReceivePlacementChanged r in Receivers<ReceivePlacementChanged>()) r.OnPlacementChanged(placement, sender);
        }

        private void RelayAnimationState(bool running, double time)
        {
            foreach (ReceiveAnimationState r in Receivers<ReceiveAnimationState>()) r.OnAnimationStateChanged(running, time);
        }

        private void RelayDisplayLOD(int lod)
        {
            foreach (ReceiveDisplayLOD r in Receivers<ReceiveDisplayLOD>()) r.OnDisplayLODChanged(lod);
        }

        private void RelayHighlightMaterial(List<Material> mats, List<Material> secMats)
        {
            foreach (ReceiveHighlightMaterial r in Receivers<ReceiveHighlightMaterial>()) r.OnHighlightMaterialChanged(mats, secMats);
        }

        private void RelayHighlightAttachedObject(AttachedObject attachedObj)
        {
            foreach (ReceiveHighlightAttachedObject r in Receivers<ReceiveHighlightAttachedObject>()) r.OnHighlightAttachedObjectChanged(attachedObj);
        }
    }
}
