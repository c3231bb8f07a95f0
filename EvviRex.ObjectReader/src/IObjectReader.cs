/*
 * Members every format reader supplies: extension and description lists, a file-name check,
 * reading, and cleanup.
 */
using System.Collections.Generic;

namespace EvviRex
{
    interface IObjectReader
    {
        List<ObjectModel> Read(string fileName);
        bool Validate(string fileName);
        string[] GetExtension();
        string[] GetDescription();
        void CleanUp();
    }
}
