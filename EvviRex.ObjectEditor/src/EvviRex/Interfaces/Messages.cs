using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.Interfaces
{
    /// <summary>
    /// Sender is the emitting component's name as a string, as the readers pass "KMZReader" or
    /// "MDL9Reader", not the object itself.
    /// </summary>
    public delegate void EventLogMessage(string message, string sender, DateTime time, EventLogLevel level);
    public delegate void ProgressMessage(double progress, string action);
    /// <summary>
    /// Here sender is an object reference, unlike EventLogMessage, where it is a name string.
    /// </summary>
    public delegate void ObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription);
    public delegate void ObjectListChanged(List<ObjectModel> objects);
    public delegate void ImportObject(string filename);
    public delegate void ExportObject(ExporterParameters param);
    public delegate void ExportFinished();
    public delegate void PlacementChanged(ObjectPlacement placement, object sender);
    public delegate void AnimationState(bool running, double time);
    public delegate void DisplayLOD(int lod);
    public delegate void HighlightMaterial(List<Material> mats, List<Material> secMats);
    public delegate void HighlightAttachedObject(AttachedObject attachedObj);

    /// <summary>
    /// Each Transmit interface declares one event, and its Receive partner a handler with exactly
    /// the delegate's parameters; changing a delegate means changing both members of the pair.
    /// </summary>
    public interface TransmitEventLogMessage { event EventLogMessage EventLogMessage; }
    public interface ReceiveEventLogMessage { void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level); }

    /// <summary>
    /// Progress runs from 0 to 1.
    /// </summary>
    public interface TransmitProgressMessage { event ProgressMessage ProgressMessage; }
    /// <summary>
    /// Senders announce 0 at the start and 1 at the end, as both readers do.
    /// </summary>
    public interface ReceiveProgressMessage { void OnProgressMessage(double progress, string action); }

    public interface TransmitObjectChanged { event ObjectChanged ObjectChanged; }
    public interface ReceiveObjectChanged { void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription); }

    public interface TransmitObjectListChanged { event ObjectListChanged ObjectListChanged; }
    public interface ReceiveObjectListChanged { void OnObjectListChanged(List<ObjectModel> objects); }

    public interface TransmitImportObject { event ImportObject ImportObject; }
    public interface ReceiveImportObject { void OnImportObject(string filename); }

    public interface TransmitExportObject { event ExportObject ExportObject; }
    public interface ReceiveExportObject { void OnExportObject(ExporterParameters param); }

    public interface TransmitExportFinished { event ExportFinished ExportFinished; }
    public interface ReceiveExportFinished { void OnExportFinished(); }

    public interface TransmitPlacementChanged { event PlacementChanged PlacementChanged; }
    public interface ReceivePlacementChanged { void OnPlacementChanged(ObjectPlacement placement, object sender); }

    public interface TransmitAnimationState { event AnimationState AnimationStateChanged; }
    public interface ReceiveAnimationState { void OnAnimationStateChanged(bool running, double time); }

    public interface TransmitDisplayLOD { event DisplayLOD DisplayLODChanged; }
    public interface ReceiveDisplayLOD { void OnDisplayLODChanged(int lod); }

    public interface TransmitHighlightMaterial { event HighlightMaterial HighlightMaterialChanged; }
    public interface ReceiveHighlightMaterial { void OnHighlightMaterialChanged(List<Material> mats, List<Material> secMats); }

    public interface TransmitHighlightAttachedObject { event HighlightAttachedObject HighlightAttachedObjectChanged; }
    public interface ReceiveHighlightAttachedObject { void OnHighlightAttachedObjectChanged(AttachedObject attachedObj); }

    /// <summary>
    /// What an export request carries: the full output path, the 1-based index of the writer in
    /// the list of all writers, the model to write, and whether it is part of a batch.
    /// </summary>
    public class ExporterParameters
    {
        public string FileName { get; set; }
        /// <summary>
        /// Starts at 1, so subtract 1 before indexing a zero-based writer list.
        /// </summary>
        public int ExporterIndex { get; set; }
        public ObjectModel Object { get; set; }
        public bool Batch { get; set; }
    }
}
