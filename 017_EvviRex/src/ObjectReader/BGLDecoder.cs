using System;
using System.IO;
using System.Collections.Generic;
using EvviRex.Interfaces;

namespace EvviRex.ObjectReader
{
    public class BGLDecoder : TransmitProgressMessage
    {
        public event ProgressMessage ProgressMessage;
        public List<SCASMCommand> DecodeMemoryStream(MemoryStream scaStream) { return null; }
    }
}
