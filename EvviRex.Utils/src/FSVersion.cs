namespace EvviRex.Utils
{
    /// <summary>
    /// Flight simulator version that files are written for or read from.
    /// </summary>
    public enum FSVersion
    {
        FS2004,
        FlightSimulatorX
    }
}
