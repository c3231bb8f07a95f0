namespace EvviRex.scenProc
{
    /// <summary>
    /// One pair of lines of a DXF file: the group code and the value that follows it.
    /// </summary>
    class DxfCommand
    {
        public int Id;
        public string Value;
    }
}
