using System.IO;

namespace EvviRex.Utils
{
    public static class FileLocked
    {
        /// <summary>
        /// True when the file exists and cannot be opened exclusively, e.g. because another
        /// program holds it open. A missing file is not locked.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            if (!File.Exists(file.FullName))
            {
                return false;
            }
            try
            {
                using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }
    }
}
