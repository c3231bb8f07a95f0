/*
 * Plugs a format into the writer list behind IObjectWriter, advertising one extension and
 * description and accepting every model in Validate. Write raises a start log message with
 * progress 0.0 and then a finish message with progress 1.0, both through the private raise
 * helpers, which do nothing when no handler is attached.
 */
using System;


namespace EvviRex
{
    class FSCWriter : IObjectWriter
    {

        public delegate void EventLogMessageHandler(EventLogArgs logMessage);

        public event EventLogMessageHandler OnLogMessage;

        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);

        public event ProgressMessageHandler OnProgressMessage;


        public FSCWriter()
        {
        }

        /// <summary>
        /// Stamps each message with the fixed source label and the local time; the null check keeps
        /// Write from throwing when nobody has subscribed.
        /// </summary>
        private void raiseLogEvent(string message, EventLogArgs.EventLogLevel level)
        {
            EventLogArgs args = new EventLogArgs(message, "FSCWriter", DateTime.Now, level);
            if (OnLogMessage != null)
            {
                OnLogMessage(args);
            }
        }

        private void raiseProgressEvent(double p)
        {
            ProgressArgs args = new ProgressArgs(p);
            if (OnProgressMessage != null)
            {
                OnProgressMessage(args);
            }
        }



        public void Write(String fileName, ObjectModel objectModel)
        {
            raiseLogEvent("Starting writing of file " + fileName, EventLogArgs.EventLogLevel.Information);
            raiseProgressEvent(0.0);



            raiseLogEvent("Finished writing of file " + fileName, EventLogArgs.EventLogLevel.Information);
            raiseProgressEvent(1.0);

        }


        /// <summary>
        /// Returns one entry, matching the single description from GetDescription; ObjectWriter
        /// relies on the two arrays lining up by index.
        /// </summary>
        public String[] GetExtension()
        {
            String[] ext = new String[1];
            ext[0] = "FSC";

            return ext;
        }

        public String[] GetDescription()
        {
            String[] desc = new String[1];
            desc[0] = "FSDS object";

            return desc;
        }

        public bool Validate(ObjectModel objectModel)
        {
            return true;
        }

    }
}
