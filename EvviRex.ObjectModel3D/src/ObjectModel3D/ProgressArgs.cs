/*
 * Event data carrying one progress percentage, fixed at construction.
 */
using System;

namespace EvviRex.ObjectModel3D {
    public class ProgressArgs : EventArgs {
        public readonly double percentage;
        public ProgressArgs(double p) {
            percentage = p;
        }
    }
}
