/*
 * Lists the kinds of value a processing step can report for each argument position, such as a grid
 * size, folder or simulator version, and the comparison operators a filter can use.
 */
using System;

namespace EvviRex.scenProc
{
    public enum AttributeType
    {
        None,
        Other,
        Filename,
        Folder,
        Filter,
        VegetationGUID,
        LibraryObjectGUID,
        RoofGUID,
        PolyBuildingGUID,
        Projection,
        Number,
        String,
        Number2,
        Number3,
        Number4,
        Any,
        BuildingOptions,
        BaseFilename,
        GridSize,
        BoundingBox,
        FSVersion
    }

    enum FilterOperator
    {
        Equal,
        NotEqual,
        Greater,
        Smaller
    }
}
