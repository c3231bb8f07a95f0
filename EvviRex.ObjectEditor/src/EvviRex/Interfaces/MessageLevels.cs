namespace EvviRex.Interfaces
{
    /// <summary>
    /// Importance of an event log message. The event log casts its filter index to this type and
    /// compares levels, so the order is fixed.
    /// </summary>
    public enum EventLogLevel
    {
        None,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// How much of a model changed. A lower value is a bigger change: receivers compare levels and
    /// redo every step of the levels above the one they receive.
    /// </summary>
    public enum ObjectChangeLevel
    {
        AllObjects,
        ModelLoaded,
        FileReloaded,
        Revert,
        Geometry,
        Translation,
        TextureChanged,
        Material,
        ViewSettings,
        NothingChange,
        AnimationChanges,
        Fast
    }
}
