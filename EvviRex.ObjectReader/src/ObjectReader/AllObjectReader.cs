using System;
using System.Collections.Generic;

using System.IO;
using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;
using EvviRex.Utils;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// Class to load any type of supported object files
    /// </summary>
    public class AllObjectReader : TransmitEventLogMessage
    {
        //contains references to all objects supporting IObjectReader interface
        private List<IObjectReader> readerList;

        /// <summary>
        /// Constructor, load all reader implementing IObjectReader
        /// </summary>
        public AllObjectReader()
        {
            readerList = new List<IObjectReader>();
            readerList.Add(new SCASMReader());
            readerList.Add(new MDLReader());
            readerList.Add(new BGLReader());
            readerList.Add(new XReader());
            readerList.Add(new FSCReader());
            readerList.Add(new AC3DReader());
            readerList.Add(new XOBJReader());
            readerList.Add(new OBJReader());
            readerList.Add(new DAEReader());
            readerList.Add(new KMZReader());
            readerList.Add(new FLTReader());

            EventDistributor.Instance.RegisterComponent(this);
        }

        public event EventLogMessage EventLogMessage;

        ~AllObjectReader()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// For logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        private void RaiseLogEvent(string message, EventLogLevel level)
        {
            if (EventLogMessage != null) { EventLogMessage(message, "AllObjectReader", DateTime.Now, level); }
        }

        /// <summary>
        /// Get the list of supported extensions and descriptions to be used in a file dialog
        /// </summary>
        /// <returns></returns>
        public string GetFilterString()
        {
            string filter = "";
            foreach (IObjectReader reader in readerList)
            {
                string[] exts = reader.GetExtension();
                string[] descs = reader.GetDescription();
                //add the files to the list: "name (*.ext;...)|*.ext|"
                for(int extIndex = 0; extIndex < exts.Length; extIndex ++)
                    filter += string.Format("{0} (*.{1})|*.{1}|", descs[extIndex], exts[extIndex]);
            }
            //add the final "all files" and return
            filter += @"All files (*.*)|*.*";
            return filter;

        }

        /// <summary>
        /// Call CleanUp for all IObjectReaders
        /// </summary>
        public void CleanReaders()
        {
            foreach (IObjectReader reader in readerList)
            {
                reader.CleanUp();
            }
        }

        public List<ObjectModel> Read(string fileName)
        {
            // clean out the large XFile temporary directory if it exists
            string path = Path.Combine(Path.GetTempPath(), "ModelConverterX");
            if (Directory.Exists(path))
            {
                try
                {
                    Directory.Delete(path, true);
                }
                catch { }
            }

            // test file in use
            FileInfo fi = new FileInfo(fileName);
            // A locked file ends the read with an empty list instead of an exception from a
            // reader.
            if (FileLocked.IsFileLocked(fi))
            {
                RaiseLogEvent("The file is in use by another process and can't be opened now: " + fileName, EventLogLevel.Error);
                return new List<ObjectModel>();
            }

            // Readers are tried in constructor order and only the first that accepts the file
            // reads it, so order matters where formats overlap.
            foreach (IObjectReader reader in readerList)
            {
                if (reader.CanRead(fileName))
                {
                    List<ObjectModel> ret = reader.Read(fileName);
                    // Walks backward so RemoveAt does not shift the entries still to be checked.
                    for (int i = ret.Count - 1; i >= 0; i--)
                    {
                        ObjectModel obj = ret[i];
                        List<String> retStr = obj.CleanUp();
                        // Objects left with no nodes after cleanup are dropped.
                        if (obj.NodeList.Count == 0)
                        {
                            ret.RemoveAt(i);
                        }
                        else if (retStr != null && retStr.Count > 0)
                        {
                            RaiseLogEvent("Cleaning object: " + obj.Name, EventLogLevel.Information);
                            foreach (string s in retStr)
                            {
                                RaiseLogEvent(s, EventLogLevel.Information);
                            }
                        }
                    }
                    // Releases the reader's state so one instance can be reused for the next file.
                    reader.CleanUp();
                    return ret;
                }
            }
            RaiseLogEvent("No reader supports reading object: " + fileName, EventLogLevel.Error);
            return new List<ObjectModel>();
        }
    }
}
