using System;
using System.Collections.Generic;

namespace EvviRex.ObjectReader
{
    /// <summary>
    /// A reader for one file format that turns files into object models.
    /// </summary>
    interface IObjectReader
    {
        //return structure file containing the file content
        List<EvviRex.ObjectModel3D.ObjectModel> Read(String fileName);

        //does this reader support the filename?
        bool CanRead(String fileName);

        //return a description of supported extensions
        string[] GetExtension();

        //return a description of supported file types
        string[] GetDescription();

        //replaces the destructor, for faster managed code object deconstruction
        void CleanUp();
    }
}
