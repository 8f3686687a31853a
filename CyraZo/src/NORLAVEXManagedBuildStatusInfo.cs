/*
 * Carries one build's status in public fields: job id, file name, printer state, total and
 * remaining time, maximum and current height, percent complete, and a heater flag.
 */
using System;

namespace CyraZo
{
    public class NORLAVEXManagedBuildStatusInfo
    {
        public UInt32 jobID;
        public String fileName;
        public NORLAVEXWinFDMPrinterState deviceState;
        public Int32 totalTime;
        public Int32 timeRemaining;
        public double maxHeight;
        public double currentHeight;
        public Int32 percentComplete;
        public bool isHeaterOn;
    };
};
