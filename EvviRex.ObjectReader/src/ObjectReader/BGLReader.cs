using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using System.IO;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// This class is used to read objects contained in FS BGL files
    /// both FSX and FS9 formats are readable now
    /// the matching reader class is selected before the actual reading starts
    /// </summary>
	class BGLReader : IObjectReader,TransmitEventLogMessage
	{
        /// <summary>
        /// defines an event for distributing log messages.
        /// </summary>
        public event EventLogMessage EventLogMessage;

        /// <summary>
        /// defines an event for distributing progress messages.
        /// </summary>
        public event ProgressMessage ProgressMessage;

        private BGLXReader readerX;
        private BGL9Reader reader9;

        /// <summary>
        /// Construktor initializes internal readers
        /// </summary>
        public BGLReader()
        {
            // Both sub-readers forward progress through this class, so a listener sees one
            // progress stream whichever format the file turns out to be.
            this.readerX = new BGLXReader();
            this.readerX.ProgressMessage += new ProgressMessage(RaiseProgressEvent);

            // The FS9 reader is never asked to identify the file before the FSX reader has had the
            // first chance.
            this.reader9 = new BGL9Reader();
            this.reader9.ProgressMessage += new ProgressMessage(RaiseProgressEvent);
            EventDistributor.Instance.RegisterComponent(this);
        }

        ~BGLReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// sends log messages to the connected event log monitor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            // message can only be delivered if a user or sytem function
            // has registers an eventlog monitor
            if (EventLogMessage != null)
                EventLogMessage(message, "BGLReader", System.DateTime.Now, level);
        }

        /// <summary>
        /// sends a progress update to the connected progress bar
        /// </summary>
        /// <param name="progress"></param>
        private void RaiseProgressEvent(double progress)
        {
            if (ProgressMessage != null)
                ProgressMessage(progress, "Reading BGL");
        }

        /// <summary>
        /// sends a progress update to the connected progress bar
        /// </summary>
        /// <param name="progress"></param>
        private void RaiseProgressEvent(double progress, string activity)
        {
            if (ProgressMessage != null)
                ProgressMessage(progress, activity);
        }

        /// <summary>
        /// returns a list of file extensions supported by this reader
        /// </summary>
        /// <returns></returns>
        public string[] GetExtension()
        {
            string[] sr = { "BGL" };
            return sr;
        }

        /// <summary>
        /// returns a list of file type description strings supported by this reader
        /// </summary>
        /// <returns></returns>
        public string[] GetDescription()
        {
            string[] sr = { "FS BGL object" };
            return sr;
        }

        /// <summary>
        /// Determines if this reader can read the specified filename
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool CanRead(String filename)
        {
            // Contains, not EndsWith, so any name holding ".bgl" anywhere is accepted; the format
            // check is left to the sub-readers.
            string s = filename.ToLower();
            // test if the file ending is right
            if (s.Contains(".bgl"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Read the BGL file and determines wether it is a
        /// FS9 or FSX file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>list of all objects stored in the specified file</returns>
        public List<ObjectModel> Read(String filename)
        {
            // On an unsupported format the empty list is returned rather than null, so callers can
            // always iterate the result.
            List<ObjectModel> oml = new List<ObjectModel>();

            // The FSX check comes first because it tests the two leading magic values; the FS9
            // reader is tried only when that test fails.
            if (readerX.CanRead(filename))
                oml = readerX.Read(filename);
            else if (reader9.CanRead(filename))
                oml = reader9.Read(filename);
            else
                RaiseLogEvent("The file " + Path.GetFileName(filename) + 
                    " is of a non-supported BGL format", EventLogLevel.Error);

            return oml;
        }

        /// <summary>
        /// cleanup any resources used
        /// </summary>
        public void CleanUp()
        {
            // Both sub-readers are cleaned up even though only one of them read the file.
            this.reader9.CleanUp();
            this.readerX.CleanUp();
        }
    }
}
