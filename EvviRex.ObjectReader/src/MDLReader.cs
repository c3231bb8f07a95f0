using System;
using System.IO;
using ObjectModels;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace EvviRex
{
    /// <summary>
    /// This is the MDLReader main class
    /// </summary>
    public class MDLReader : IObjectReader
    {
        /// <summary>
        /// Event handler functions invoked on a log message
        /// </summary>
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        /// <summary>
        /// Define the event handler that is invoked on a log message
        /// </summary>
        private EventLogMessageHandler LogMessageHandler;
        /// <summary>
        /// Event to subscribe/unsubscribe for log messages
        /// </summary>
        public event EventLogMessageHandler OnLogMessage
        {
            add { LogMessageHandler += value; }
            remove { LogMessageHandler -= value; }
        }
        /// <summary>
        /// Event handler functions invoked on a progress message
        /// </summary>
        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);
        /// <summary>
        /// Define the event handler that is invoked on a progress message
        /// </summary>
        private ProgressMessageHandler ProgressHandler;
        /// <summary>
        /// Event to subscribe/unsubscribe for progress messages
        /// </summary>
        public event ProgressMessageHandler OnProgressMessage
        {
            add { ProgressHandler += value; }
            remove { ProgressHandler -= value; }
        }

        private void RaiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            // The source is fixed to "MDLReader". The EventLogArgs overload below passes the args
            // through as they are, so messages forwarded from sub-readers keep their own source.
            EventLogArgs args = new EventLogArgs(message, "MDLReader", DateTime.Now, level);
            if (LogMessageHandler != null)
            {
                // Raise the event by invoking the delegate
                LogMessageHandler(args);
            }
        }
        private void RaiseLogEvent(EventLogArgs args)
        {
            if (LogMessageHandler != null)
            {
                // Raise the event by invoking the delegate
                LogMessageHandler(args);
            }
        }
        private void RaiseProgressEvent(double p)
        {
            ProgressArgs args = new ProgressArgs(p);
            if (ProgressHandler != null)
            {
                // Raise the event by invoking the delegate
                ProgressHandler(args);
            }
        }
        private void RaiseProgressEvent(ProgressArgs args)
        {
            if (ProgressHandler != null)
            {
                // Raise the event by invoking the delegate
                ProgressHandler(args);
            }
        }

        private MDLXReader readerX;
        private MDL9Reader reader9;

        /// <summary>
        /// Constructor
        /// </summary>
        public MDLReader()
        {
            readerX = new MDLXReader();
            // Forward the sub-readers' log and progress events through this reader. A subscriber
            // to this class then sees MDLX and MDL9 messages as they arrive, with no extra wiring.
            readerX.OnLogMessage += new MDLXReader.EventLogMessageHandler(RaiseLogEvent);
            readerX.OnProgressMessage += new MDLXReader.ProgressMessageHandler(RaiseProgressEvent);

            reader9 = new MDL9Reader();
            reader9.OnLogMessage += new MDL9Reader.EventLogMessageHandler(RaiseLogEvent);
            reader9.OnProgressMessage += new MDL9Reader.ProgressMessageHandler(RaiseProgressEvent);
        }

        /// <summary>
        /// Gets the file extension of the files that this reader can recognize
        /// </summary>
        /// <returns>Example: string[]{"SCASM,"}</returns>
        public string[] GetExtension()
        {
            return new string[]{"MDL"};
        }

        /// <summary>
        /// Gets a user readable descriptions of the files that this reader can recognize
        /// </summary>
        /// <returns>Example: string[]{"Java codes,"}</returns>
        public string[] GetDescription()
        {
            return new string[] { "Flight Simulator MDL object" };
        }

        /// <summary>
        /// Validates if a file/URL is readable by this reader
        /// </summary>
        /// <param name="filename">File to be validated</param>
        /// <returns>true if the file is readable by this reader, else false</returns>
        public bool Validate(string filename)
        {
            // Lower-casing makes the match case-insensitive, so "A.MDL" passes. Contains finds
            // ".mdl" anywhere in the path, so "x.mdl.bak" also passes; finer checks are left to
            // the sub-readers in Read.
            string file = filename.ToLower();
            if (file.Contains(".mdl")) return true;
            return false;
        }

        /// <summary>
        /// Clean up the reader artifacts
        /// </summary>
        public void  CleanUp()
        {
            // Both sub-readers are cleaned up, not just the one that read the file, since Read
            // does not record which one was used.
            reader9.CleanUp();
            readerX.CleanUp();
        }

        /// <summary>
        /// This function is called to read in the file and return a list of ObjectModel objects
        /// </summary>
        /// <param name="filename">File to be opened for reading</param>
        /// <returns>List of ObjectModel objects or null if the object does not contain any</returns>
        public List<ObjectModel> Read(string filename)
        {
            // Try the MDLX sub-reader before the MDL9 one; a file that both would accept is always
            // read by MDLX. The list a sub-reader returns is passed back unchanged.
            if (readerX.Validate(filename)) return readerX.Read(filename);
            if (reader9.Validate(filename)) return reader9.Read(filename);
            // Reached only when neither sub-reader accepts the file. The caller then gets an empty
            // list, not null, so it should check Count rather than test for null.
            RaiseLogEvent("The file " + Path.GetFileName(filename) + " is of a non-supported MDL format", EventLogArgs.EventLogLevel.Error);
            return new List<ObjectModel>();
        }

        public ObjectModel ReadStream(BinaryReader read, uint len)
        {
            // Same order as Read: MDLX is tried first. Both sub-readers are handed the same
            // BinaryReader, so the MDL9 check starts wherever the MDLX check left the stream.
            if (readerX.ValidateStream(read)) return readerX.ReadStream(read, len);
            if (reader9.ValidateStream(read)) return reader9.ReadStream(read, len);
            // Null here means neither sub-reader accepted the stream; the file-based Read returns
            // an empty list in the same case.
            return null;
        }
    }
}
