/*
 * Holds the available format writers in a fixed order, relays their log and progress events
 * through its own, and selects one by position. getFilterString and getWriterStrings walk the same
 * list to build display entries, and write maps a filter index back onto that list. Adding,
 * removing or reordering writers therefore shifts which index picks which format.
 */
using System;
using System.Collections.Generic;

namespace EvviRex
{
    public class ObjectWriter
    {
            
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);

        public event EventLogMessageHandler OnLogMessage;

        public delegate void ProgressMessageHandler(ProgressArgs progressMessage);

        public event ProgressMessageHandler OnProgressMessage;

        List<IObjectWriter> writerList;

        /// <summary>
        /// Each writer's events are wired to the relays before it is added, and the order of the
        /// adds here sets the filter positions that write uses.
        /// </summary>
        public ObjectWriter()
        {
            writerList = new List<IObjectWriter>();

            MDLXWriter mDLXWriter = new MDLXWriter();
            mDLXWriter.OnLogMessage += new MDLXWriter.EventLogMessageHandler(raiseLogEvent);
            mDLXWriter.OnProgressMessage += new MDLXWriter.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(mDLXWriter);

            MDL9Writer mdl9Writer = new MDL9Writer();
            mdl9Writer.OnLogMessage += new MDL9Writer.EventLogMessageHandler(raiseLogEvent);
            mdl9Writer.OnProgressMessage += new MDL9Writer.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(mdl9Writer);

            XWriter xWriter = new XWriter();
            xWriter.OnLogMessage += new XWriter.EventLogMessageHandler(raiseLogEvent);
            xWriter.OnProgressMessage += new XWriter.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(xWriter);

            FLTWriter fltWriter = new FLTWriter();
            fltWriter.OnLogMessage += new FLTWriter.EventLogMessageHandler(raiseLogEvent);
            fltWriter.OnProgressMessage += new FLTWriter.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(fltWriter);

            M3DSWriter m3dWriter = new M3DSWriter();
            m3dWriter.OnLogMessage += new M3DSWriter.EventLogMessageHandler(raiseLogEvent);
            m3dWriter.OnProgressMessage += new M3DSWriter.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(m3dWriter);

            OBJWriter objWriter = new OBJWriter();
            objWriter.OnLogMessage += new OBJWriter.EventLogMessageHandler(raiseLogEvent);
            objWriter.OnProgressMessage += new OBJWriter.ProgressMessageHandler(raiseProgressEvent);
            writerList.Add(objWriter);
        }

        /// <summary>
        /// Each extension yields "description (*.EXT)|*.EXT", with entries joined by "|"; for an
        /// entry with extension MDL the result contains "… (*.MDL)|*.MDL". Each descs array must
        /// have at least as many entries as its exts array.
        /// </summary>
        public string getFilterString()
        {
            string descStr = "";

            foreach (IObjectWriter writer in writerList)
            {
                string[] exts = writer.GetExtension();
                string[] descs = writer.GetDescription();
                for (int i = 0; i < exts.Length; i++)
                {
                    if (descStr.Length > 0) descStr += "|";
                    descStr += (descs[i] + " (*." + exts[i] + ")|*." + exts[i]);
                }
            }

            return descStr;
        }

        /// <summary>
        /// Gives the same entries in the same order as getFilterString, formatted as "description
        /// (EXT)".
        /// </summary>
        public List<string> getWriterStrings()
        {
            List<string> descStrs = new List<string>();

            foreach (IObjectWriter writer in writerList)
            {
                string[] exts = writer.GetExtension();
                string[] descs = writer.GetDescription();
                for (int i = 0; i < exts.Length; i++)
                {
                    descStrs.Add(descs[i] + " (" + exts[i] + ")");
                }
            }

            return descStrs;
        }


        private void raiseLogEvent(EventLogArgs args)
        {
            if (OnLogMessage != null) OnLogMessage(args);
        }

        private void raiseProgressEvent(ProgressArgs args)
        {
            if (OnProgressMessage != null) OnProgressMessage(args);
        }


        /// <summary>
        /// Every model is written into outputPath under the name returned by its GetFilename, all
        /// with the same filterIndex.
        /// </summary>
        public void write(String outputPath, List<ObjectModel> objectModels, int filterIndex)
        {
                foreach (ObjectModel model in objectModels)
                {
                    string fileName = outputPath + "\\" + model.GetFilename();
                    write(fileName, model, filterIndex);
                }
         }

        /// <summary>
        /// Adds up entry counts and picks the first writer whose running total reaches filterIndex,
        /// so indexes count from 1: with one entry per writer, index 2 stops at the second writer.
        /// An index of 0 or below picks the first writer, an index past the total picks none, and a
        /// model that fails Validate is skipped without any event.
        /// </summary>
        public void write(String fileName, ObjectModel objectModel, int filterIndex)
        {
            int lastCounter = 0;
            foreach (IObjectWriter writer in writerList)
            {
                string[] exts = writer.GetDescription();
                lastCounter += exts.Length;
                if (lastCounter >= filterIndex)
                {
                    if (writer.Validate(objectModel)) writer.Write(fileName, objectModel);
                    break;
                }
            }
        }
    }
}
