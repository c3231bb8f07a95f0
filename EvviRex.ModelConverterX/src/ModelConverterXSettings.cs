/*
 * Keeps the user's tool settings by wrapping a ModelConverterXSetting store. Every property setter
 * writes its value to that store and saves it at once, so there is no separate save step. The
 * recently used file list is held in memory as a list, and stored as one semicolon-joined string
 * that the constructor splits and SetRecentlyUsedFile rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EvviRex
{
    public class ModelConverterXSettings
    {
        public ModelConverterXSettings()
        {
            m_settings = new ModelConverterXSetting();
            // load recently used files
            m_RecentlyUsedFiles = new List<string>();
            // Empty pieces are skipped, so an empty stored string, or doubled separators as in
            // "a;;b", add no blank entries.
            string[] RecentlyUsedFiles = m_settings.RecentlyUsedFiles.Split(new char[]{';'});
            foreach (string file in RecentlyUsedFiles)
            {
                if (file.Length > 0)
                {
                    m_RecentlyUsedFiles.Add(file);
                }
            }
        }

        #region public methods

        /// <summary>
        /// Only the underlying store is reset; m_RecentlyUsedFiles keeps the entries it already
        /// holds in memory.
        /// </summary>
        public void Reset()
        {
            m_settings.Reset();
        }

        /// <summary>
        /// Moves the file to the front of the list, keeps at most eight entries, then persists the
        /// whole list. Removing an existing match first means a file is never listed twice; the
        /// match is case-sensitive.
        /// </summary>
        public void SetRecentlyUsedFile(string filename)
        {
            if (m_RecentlyUsedFiles.Contains(filename))
            {
                m_RecentlyUsedFiles.Remove(filename);
            }
            // Both branches put the file at index 0, because inserting into an empty list is the
            // same as adding to it.
            if (m_RecentlyUsedFiles.Count == 0)
            {
                m_RecentlyUsedFiles.Add(filename);
            }
            else
            {
                m_RecentlyUsedFiles.Insert(0, filename);
            }
            // For example, eight entries plus a new one gives nine, so RemoveRange(8, 1) drops the
            // oldest, last entry.
            if (m_RecentlyUsedFiles.Count > 8)
            {
                m_RecentlyUsedFiles.RemoveRange(8, m_RecentlyUsedFiles.Count - 8);
            }
            // fill the setting with all recently used files
            string recentlyUsedFiles = "";
            // A separator goes only between entries, so ["a", "b"] becomes "a;b" with no trailing
            // semicolon.
            foreach (string file in m_RecentlyUsedFiles)
            {
                if (recentlyUsedFiles.Length > 0) recentlyUsedFiles += ";";
                recentlyUsedFiles += file;
            }
            m_settings.RecentlyUsedFiles = recentlyUsedFiles;
            m_settings.Save();
        }

        /// <summary>
        /// Returns the live list instead of a copy; changes a caller makes are written to the store
        /// only at the next SetRecentlyUsedFile.
        /// </summary>
        public List<string> GetRecentlyUsedFiles()
        {
            return m_RecentlyUsedFiles;
        }
       #endregion

        #region properties

        /// <summary>
        /// Browsable, Category and Description control how a PropertyGrid shows and groups this
        /// property.
        /// </summary>
        [Browsable(true)]
        [Category("Autosave")]
        [Description("Automatically save the preview image to file on export")]
        public bool AutoSavePreview
        {
            get
            {
                return m_settings.AutoSavePreview;
            }
            set
            {
                m_settings.AutoSavePreview = value;
                m_settings.Save();
            }
        }

        [Browsable(true)]
        [Category("Autosave")]
        [Description("Automatically save the event log to file on export")]
        public bool AutoSaveEventLog
        {
            get
            {
                return m_settings.AutoSaveEventLog;
            }
            set
            {
                m_settings.AutoSaveEventLog = value;
                m_settings.Save();
            }
        }

        [Browsable(true)]
        [Category("Display")]
        [Description("Define the style in which the GUIDs are shown in the tool")]
        public GUIDConverter.GUIDStyle GUIDStyle
        {
            get
            {
                // The store keeps the style as an int, so it is cast to and from the enum.
                return (GUIDConverter.GUIDStyle)m_settings.GUIDStyle;
            }
            set
            {
                m_settings.GUIDStyle = (int)value;
                m_settings.Save();
            }
        }

        [Browsable(true)]
        [Category("Startup")]
        [Description("Check at start-up whether a newer version is available")]
        public bool CheckForUpdateAtStartUp
        {
            get
            {
                return m_settings.CheckForUpdateAtStartUp;
            }
            set
            {
                m_settings.CheckForUpdateAtStartUp = value;
                m_settings.Save();
            }
        }

        [Browsable(true)]
        [Category("Undo")]
        [Description("Keep a copy of the object for every change so that it can be undone")]
        public bool EnableUndo
        {
            get
            {
                return m_settings.EnableUndo;
            }
            set
            {
                m_settings.EnableUndo = value;
                m_settings.Save();
            }
        }

        [Browsable(true)]
        [Category("Undo")]
        [Description("Memory use (MB) above which the oldest undo step is dropped")]
        public long MaximumUndoMemory
        {
            get
            {
                return m_settings.MaximumUndoMemory;
            }
            set
            {
                m_settings.MaximumUndoMemory = value;
                m_settings.Save();
            }
        }
       #endregion

        #region private data
        private ModelConverterXSetting m_settings;
        private List<string> m_RecentlyUsedFiles;
       #endregion
    }
}
