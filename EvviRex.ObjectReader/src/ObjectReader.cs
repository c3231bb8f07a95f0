using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ObjectModels;
using System.Drawing.Design;

namespace EvviRex
{
    /// <summary>
    /// Class defining the various settings used to import an object
    /// Implements the built-in .NET Proper Dialog box by using the decorations in the class
    /// </summary>
    public class ObjectReaderSettings
    {
        private ObjectReaderSetting m_settings;

        public ObjectReaderSettings()
        {
            m_settings = new ObjectReaderSetting();
        }

        public void Reset()
        {
            // Reset goes to the shared store without saving. Whether the reset values persist
            // depends on ObjectReaderSetting.Reset.
            m_settings.Reset();
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("The radius to use when extruding lines into 3D shapes"),
        ]
        public double lineExtrudeRadius
        {
            // Every setter below writes the new value and then saves it at once. A change made in
            // the property grid therefore persists without a separate save step. No property
            // checks its range, so a zero or negative value is stored as given.
            get { return m_settings.lineExtrudeRadius; }
            set
            {
                m_settings.lineExtrudeRadius = value;
                m_settings.Save();
            }
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("The number of vertices to use when extruding lines into 3D shapes"),
        ]
        public int lineExtrudeVertexCount
        {
            get { return m_settings.lineExtrudeVertexCount; }
            set
            {
                m_settings.lineExtrudeVertexCount = value;
                m_settings.Save();
            }
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("Automatically add an empty LOD to the object"),
        ]
        public bool emptyLODCreate
        {
            get { return m_settings.emptyLODCreate; }
            set
            {
                m_settings.emptyLODCreate = value;
                m_settings.Save();
            }
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("LOD value to be used for the automatically created empty LOD"),
        ]
        public int emptyLODValue
        {
            get { return m_settings.emptyLODValue; }
            set
            {
                m_settings.emptyLODValue = value;
                m_settings.Save();
            }
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("Show a GUI to enter the user variable values during import"),
        ]
        public bool replaceUserVariables
        {
            get { return m_settings.replaceUserVariables; }
            set
            {
                m_settings.replaceUserVariables = value;
                m_settings.Save();
            }
        }

        [Browsable(true),
        Category("SCASMReader"),
        Description("If a default scale is found in the SCASM comments apply it after importing"),
        ]
        public bool applyDefaultScale
        {
            get { return m_settings.applyDefaultScale; }
            set
            {
                m_settings.applyDefaultScale = value;
                m_settings.Save();
            }
        }

    }

    /// <summary>
    /// Class containing controls to read an object file. Currently supports SCASM,MDL,BGL,FSC,OBJ,DAE,KMZ
    /// </summary>
    public class ObjectReader
    {
        private List<IObjectReader> readerList;

        /// <summary>
        /// Event handler functions invoked on a log message
        /// </summary>
        public delegate void EventLogMessageHandler(EventLogArgs logMessage);
        /// <summary>
        /// Define the event handler that is invoked on a log message
        /// </summary>
        private EventLogMessageHandler LogMessageHandler;
        /// <summary>
        /// Event to subscribe/unsubscribe for log events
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
        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectReader()
        {
            // The order of the list matters. read() hands a file to the first reader whose
            // Validate accepts it, and getFilterString lists file types in this same order. A
            // reader with a broad Validate, such as MDLReader matching ".mdl" anywhere in the
            // path, should stay below the readers that ought to win for the same name.
            readerList = new List<IObjectReader>();

            SCASMReader readerSCASM = new SCASMReader();
            // Each reader's log and progress events are routed into this class's events. A caller
            // then subscribes once to get messages from every format.
            readerSCASM.OnLogMessage += new SCASMReader.EventLogMessageHandler(raiseLogEvent);
            readerSCASM.OnProgressMessage += new SCASMReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerSCASM);

            MDLReader readerMDL = new MDLReader();
            readerMDL.OnLogMessage += new MDLReader.EventLogMessageHandler(raiseLogEvent);
            readerMDL.OnProgressMessage += new MDLReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerMDL);

            BGLXReader readerBGLX = new BGLXReader();
            readerBGLX.OnLogMessage += new BGLXReader.EventLogMessageHandler(raiseLogEvent);
            readerBGLX.OnProgressMessage += new BGLXReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerBGLX);

            FSCReader readerFSC = new FSCReader();
            readerFSC.OnLogMessage += new FSCReader.EventLogMessageHandler(raiseLogEvent);
            readerFSC.OnProgressMessage += new FSCReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerFSC);

            OBJReader readerOBJ = new OBJReader();
            readerOBJ.OnLogMessage += new OBJReader.EventLogMessageHandler(raiseLogEvent);
            readerOBJ.OnProgressMessage += new OBJReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerOBJ);

            DAEReader readerDAE = new DAEReader();
            readerDAE.OnLogMessage += new DAEReader.EventLogMessageHandler(raiseLogEvent);
            readerDAE.OnProgressMessage += new DAEReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerDAE);

            KMZReader readerKMZ = new KMZReader();
            readerKMZ.OnLogMessage += new KMZReader.EventLogMessageHandler(raiseLogEvent);
            readerKMZ.OnProgressMessage += new KMZReader.ProgressMessageHandler(raiseProgressEvent);
            readerList.Add(readerKMZ);
        }

        private void raiseLogEvent(EventLogArgs args)
        {
            if (LogMessageHandler != null)
            {
                // Raise the event by invoking the delegate
                LogMessageHandler(args);
            }
        }
        private void raiseProgressEvent(ProgressArgs args)
        {
            if (ProgressHandler != null)
            {
                // Raise the event by invoking the delegate
                ProgressHandler(args);
            }
        }

        /// <summary>
        /// Gets a file filter string suitable for use with OpenFileDialog
        /// </summary>
        /// <returns>File filter string</returns>
        public string getFilterString()
        {
            string filter = "";
            foreach (IObjectReader reader in readerList)
            {
                string[] ext = reader.GetExtension();
                string[] desc = reader.GetDescription();
                // GetExtension and GetDescription must return arrays of matching length. Index i
                // of one pairs with index i of the other, and a shorter description array throws
                // IndexOutOfRangeException.
                for (int i = 0; i < ext.Length; i++)
                {
                    // Builds the "description|pattern|" pair that OpenFileDialog expects. For
                    // MDLReader this gives "Flight Simulator MDL object (*.MDL)|*.MDL|".
                    filter = filter + desc[i] + " (*." + ext[i] + ")|*." + ext[i] + "|";
                }
            }
            // Always appended last, so the filter ends in a pattern and never in a trailing "|".
            // An empty reader list still yields a valid single-entry filter.
            filter = filter + "All files (*.*)|*.*";
            return filter;
        }

        /// <summary>
        /// Reads the object data in supported formats into an object model
        /// The file read is passed in turn to each reader object till one returns true for the Validate() function 
        /// which tells us that it can read the file.  The output of that readers Read() routine is returned.
        /// </summary>
        /// <param name="fileName">Complete path of the file to open/URL</param>
        /// <returns>An empty, full or partially populated object model on success, null on error importing the object.</returns>
        public List<ObjectModel> read(string fileName)
        {
            foreach (IObjectReader reader in readerList)
            {
                // Only the first reader that accepts the file is used; later readers are never
                // tried, even when this one returns an empty list.
                if (reader.Validate(fileName))
                {
                    List<ObjectModel> models = reader.Read(fileName);
                    // CleanUp runs only after Read returns normally. If Read throws, the exception
                    // skips CleanUp and propagates to the caller.
                    reader.CleanUp();
                    return models;
                }
            }
            // No reader accepted the file. The caller gets an empty list and no log message is
            // raised here.
            return new List<ObjectModel>();
        }

    }
}
