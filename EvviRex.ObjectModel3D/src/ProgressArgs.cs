/*
 * Event data holding one progress value, fixed when constructed.
 */
using System;

namespace EvviRex
{
    public class ProgressArgs : EventArgs
    {
        public readonly double percentage;
        public ProgressArgs(double p)
        { percentage = p; }
    }
}
