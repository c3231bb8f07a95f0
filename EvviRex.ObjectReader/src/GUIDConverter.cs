/*
 * Converts GUID text between the hyphenated 36-character form and a 32-character form without
 * hyphens, reordering groups and byte pairs. Both directions use fixed Substring offsets and
 * return null when the length is wrong. The two methods undo each other: the sample below becomes
 * 6C71FB6F11CFDCCD0000CC8540201026 and converts back.
 */
using System;

namespace EvviRex
{
    public class GUIDConverter
    {
        public enum GUIDStyle { FSX, FS2004 };

        // FSX: {6C71FB6F-DCCD-11CF-85CC-000026102040}
        public static string FSXtoFS2004(string guid)
        {
            // Braces are optional. After trimming, only the 36-character hyphenated form is
            // accepted; any other length returns null.
            guid = guid.Trim('{', '}');
            if (guid.Length != 36)
            {
                return null;
            }
            // The output is the first group, the third group and the second group. These are
            // followed by the last group's first two bytes swapped, the fourth group's bytes
            // swapped, and the last four bytes reversed.
            string Fs2k4String = guid.Substring(0, 8);
            Fs2k4String += guid.Substring(14, 4);
            Fs2k4String += guid.Substring(9, 4);
            Fs2k4String += guid.Substring(26, 2);
            Fs2k4String += guid.Substring(24, 2);
            Fs2k4String += guid.Substring(21, 2);
            Fs2k4String += guid.Substring(19, 2);
            Fs2k4String += guid.Substring(34, 2);
            Fs2k4String += guid.Substring(32, 2);
            Fs2k4String += guid.Substring(30, 2);
            Fs2k4String += guid.Substring(28, 2);
            return Fs2k4String;
           
        }

        public static string FSXtoFS2004(Guid guid)
        {
            // Guid.ToString() yields the lowercase hyphenated form, so the result is lowercase.
            return FSXtoFS2004(guid.ToString());
        }

        public static string FS2004toFSX(string guid)
        {
            // Expects exactly 32 characters; the result has hyphens but no braces.
            if (guid.Length != 32)
            {
                return null;
            }
            string FSXString = guid.Substring(0, 8);
            FSXString += "-";
            FSXString += guid.Substring(12, 4);
            FSXString += "-";
            FSXString += guid.Substring(8, 4);
            FSXString += "-";
            FSXString += guid.Substring(22, 2);
            FSXString += guid.Substring(20, 2);
            FSXString += "-";
            FSXString += guid.Substring(18, 2);
            FSXString += guid.Substring(16, 2);
            FSXString += guid.Substring(30, 2);
            FSXString += guid.Substring(28, 2);
            FSXString += guid.Substring(26, 2);
            FSXString += guid.Substring(24, 2);
            return FSXString;
        }
    }
}
