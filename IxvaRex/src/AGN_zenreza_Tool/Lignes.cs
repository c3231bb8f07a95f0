using System.Collections.Generic;
using System.Drawing;

namespace AGN_zenreza_Tool
{
    /// <summary>
    /// A point of a tile as the text of its x and y, in tile units.
    /// </summary>
    public class point_coord
    {
        public string X { get; set; }
        public string Y { get; set; }

        public point_coord Copie()
        {
            return new point_coord { X = X, Y = Y };
        }
    }

    /// <summary>
    /// Four values of a tile as text, A to D: the building height shares, or the FS2004 vegetation
    /// classes (A, B), density (A, B) and heights (A to D).
    /// </summary>
    public class BuildingHeight
    {
        public string A { get; set; }
        public string B { get; set; }
        public string C { get; set; }
        public string D { get; set; }

        public BuildingHeight Copie()
        {
            return (BuildingHeight)MemberwiseClone();
        }
    }

    /// <summary>
    /// Where a tag stands in a text: its opening tag, its closing tag and the next opening tag of
    /// the same name (-1 when there is none).
    /// </summary>
    public class index_balise
    {
        public string nom { get; set; }
        public int index_debut { get; set; }
        public int index_fin { get; set; }
        public int index_next { get; set; }
    }

    /// <summary>
    /// The four corners of a building, in tile units.
    /// </summary>
    public class Rectangle_building
    {
        public PointF[] Points { get; set; }
    }

    /// <summary>
    /// A generic building: Coord is a corner, Norm the direction of its first side (Width), Depth
    /// the other side, in tile units from the tile centre.
    /// </summary>
    public class ligne_AGNGenericBuilding
    {
        public string Type { get; set; }
        public string GUID { get; set; }
        public point_coord Coord { get; set; }
        public point_coord Norm { get; set; }
        public string Width { get; set; }
        public string Depth { get; set; }

        public ligne_AGNGenericBuilding Copie()
        {
            ligne_AGNGenericBuilding copie = (ligne_AGNGenericBuilding)MemberwiseClone();
            copie.Coord = Coord.Copie();
            copie.Norm = Norm.Copie();
            return copie;
        }

        /// <summary>
        /// The line of the text form of a tile.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" ", Type, GUID, Coord.X, Coord.Y, Norm.X, Norm.Y, Width, Depth);
        }
    }

    /// <summary>
    /// A library object, placed like a generic building.
    /// </summary>
    public class ligne_AGNLibraryObject : ligne_AGNGenericBuilding
    {
        public new ligne_AGNLibraryObject Copie()
        {
            return (ligne_AGNLibraryObject)base.Copie();
        }
    }

    /// <summary>
    /// A row house, placed like a generic building, with no GUID.
    /// </summary>
    public class ligne_AGNRowHouse
    {
        public string Type { get; set; }
        public point_coord Coord { get; set; }
        public point_coord Norm { get; set; }
        public string Width { get; set; }
        public string Depth { get; set; }

        public ligne_AGNRowHouse Copie()
        {
            ligne_AGNRowHouse copie = (ligne_AGNRowHouse)MemberwiseClone();
            copie.Coord = Coord.Copie();
            copie.Norm = Norm.Copie();
            return copie;
        }

        public override string ToString()
        {
            return string.Join(" ", Type, Coord.X, Coord.Y, Norm.X, Norm.Y, Width, Depth);
        }
    }

    /// <summary>
    /// A vegetation rectangle along the tile axes: Coord is its corner, Width its x and Depth its y
    /// side.
    /// </summary>
    public class ligne_AGNRectangularVegetation
    {
        public string Type { get; set; }
        public string GUID { get; set; }
        public point_coord Coord { get; set; }
        public string Width { get; set; }
        public string Depth { get; set; }

        public ligne_AGNRectangularVegetation Copie()
        {
            ligne_AGNRectangularVegetation copie = (ligne_AGNRectangularVegetation)MemberwiseClone();
            copie.Coord = Coord.Copie();
            return copie;
        }

        public override string ToString()
        {
            return string.Join(" ", Type, GUID, Coord.X, Coord.Y, Width, Depth);
        }
    }

    /// <summary>
    /// A vegetation polygon, its points in tile units from the tile's top left corner.
    /// </summary>
    public class ligne_AGNPolyVegetation
    {
        public string Type { get; set; }
        public string GUID { get; set; }
        public List<point_coord> List_Coord { get; set; }

        public ligne_AGNPolyVegetation Copie()
        {
            ligne_AGNPolyVegetation copie = (ligne_AGNPolyVegetation)MemberwiseClone();
            copie.List_Coord = List_Coord.ConvertAll(point => point.Copie());
            return copie;
        }

        public override string ToString()
        {
            return string.Join(" ", Type, GUID, Points(List_Coord));
        }

        internal static string Points(List<point_coord> points)
        {
            return string.Join(" ", points.ConvertAll(point => point.X + " " + point.Y));
        }
    }

    /// <summary>
    /// A building extruded along a polygon; a closed one repeats its first point at the end.
    /// </summary>
    public class ligne_AGNPolyBuilding
    {
        public string Type { get; set; }
        public string GUID { get; set; }
        public string IsClosed { get; set; }
        public string WallWidth { get; set; }
        public List<point_coord> List_Coord { get; set; }

        public ligne_AGNPolyBuilding Copie()
        {
            ligne_AGNPolyBuilding copie = (ligne_AGNPolyBuilding)MemberwiseClone();
            copie.List_Coord = List_Coord.ConvertAll(point => point.Copie());
            return copie;
        }

        public override string ToString()
        {
            return string.Join(" ", Type, GUID, WallWidth, ligne_AGNPolyVegetation.Points(List_Coord));
        }
    }
}
