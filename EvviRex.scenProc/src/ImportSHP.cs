/*
 * Imports every shape of a shapefile into the first cell, reprojected to WGS84 through the base
 * class. Process initialises the projections, makes sure a cell exists and calls ReadSHPFile. For
 * each shape, ReadSHPFile builds a main feature and, for multi-part shapes, further part features.
 * The main feature gets the record's attributes, the reprojection and a FROMFILE tag. The extra
 * parts then copy those attributes and are reprojected themselves. PolygonPieces decides which
 * polygon rings are outlines and which are holes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
    /// <summary>
    /// Processing step that reads a shapefile into cells[0]. A polygon gives a feature per outline
    /// with its holes cut out, a polyline a feature per part, and every other shape type is treated
    /// as a point.
    /// </summary>
    public class ImportSHP : GenericImporter, TransmitProgressMessage, TransmitEventLogMessage
    {
        public ImportSHP()
            : base()
        {
        }
        public override string Name()
        {
            return "IMPORTSHP";
        }

        public override string SampleLine()
        {
            return "IMPORTSHP|filename|proj";
        }

        public override string DescriptionText()
        {
            return "Import the given shapefile. The project of the features" + Environment.NewLine +
                   "is specified as a Proj4 string. Use NOREPROJ when the" + Environment.NewLine +
                   "shapefile is already in geodetic coordinates WGS84";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 2;
        }

        /// <summary>
        /// Both the file name and the projection string are required.
        /// </summary>
        public override int MaximumAttributes()
        {
            return 2;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filename;
                case 1:
                    return AttributeType.Projection;
            }
            return AttributeType.None;
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string filename = arguments[0];
            string proj = arguments[1];

            InitProjections(proj);
            EnsureAtLeastOneCell(cells);
            // Counting before and after gives only this file's features, even when cells[0]
            // already holds features from an earlier step.
            int featBefore = cells[0].Features.Count;
            RaiseEventLogMessage(String.Format("Reading SHP file {0}", filename), EventLogLevel.Information);
            ReadSHPFile(filename, cells);
            int featAfter = cells[0].Features.Count;
            RaiseEventLogMessage(String.Format("Read {0} features from file", featAfter - featBefore), EventLogLevel.Information);
        }

        private void ReadSHPFile(string filename, List<GridCell> cells)
        {
            // make sure path to file exists
            string fn = filename;
            // A relative path is resolved against the process's current directory.
            if (!System.IO.Path.IsPathRooted(fn))
                fn = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fn);

            using (Catfood.Shapefile.Shapefile shp = new Catfood.Shapefile.Shapefile(fn, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=dBase IV"))
            {
                // read through the shapefile
                int lastMessageCount = 0;
                int msgCount = 0;
                foreach (Catfood.Shapefile.Shape shape in shp)
                {
                    // The first progress report comes at the 51st shape, and then every 51 shapes
                    // after that.
                    msgCount++;
                    // feed a message every now and then
                    if (lastMessageCount + 50 < msgCount)
                    {
                        RaiseProgressMessage(Convert.ToDouble(msgCount) / Convert.ToDouble(shp.Count), "Reading SHP");
                        lastMessageCount = msgCount;
                    }

                    // create new feature; the other parts of a polygon or polyline follow it
                    BaseFeature newFeat;
                    List<BaseFeature> otherParts = new List<BaseFeature>();
                    if (shape.Type == Catfood.Shapefile.ShapeType.Polygon)
                    {
                        Catfood.Shapefile.ShapePolygon poly = shape as Catfood.Shapefile.ShapePolygon;
                        List<PolygonFeature> pieces = PolygonPieces(poly);
                        // If no piece survives, an empty polygon still receives the attributes and
                        // is then dropped by the vertex-count check below.
                        newFeat = pieces.Count > 0 ? pieces[0] : new PolygonFeature();
                        otherParts.AddRange(pieces);
                        // The first piece is newFeat itself, so it is removed here to avoid adding
                        // it twice.
                        otherParts.Remove(newFeat);
                    }
                    else if (shape.Type == Catfood.Shapefile.ShapeType.PolyLine)
                    {
                        newFeat = new LineFeature();
                        BaseFeature part = newFeat;
                        Catfood.Shapefile.ShapePolyLine line = shape as Catfood.Shapefile.ShapePolyLine;
                        foreach (Catfood.Shapefile.PointD[] ptdArr in line.Parts)
                        {
                            // The first part fills newFeat, and each later part starts a new line
                            // once the current one holds vertices. With two parts, the first goes
                            // to newFeat and the second to otherParts. An empty part yields no
                            // extra line.
                            if (part.NumberOfVertices() > 0)
                            {
                                part = new LineFeature();
                                otherParts.Add(part);
                            }
                            foreach (Catfood.Shapefile.PointD ptd in ptdArr)
                            {
                                part.AddVertex(new Vector3d(ptd.X, ptd.Y, 0.0));
                            }
                        }
                    }
                    else
                    {
                        newFeat = new PointFeature();
                        Catfood.Shapefile.ShapePoint point = shape as Catfood.Shapefile.ShapePoint;
                        newFeat.AddVertex(new Vector3d(point.Point.X, point.Point.Y, 0.0));
                    }

                    newFeat.Optimize();

                    // After Optimize, a polygon needs three vertices, a line two and a point
                    // exactly one. newFeat still receives the attributes even when it is not
                    // added, because the other parts copy them from it.
                    if (shape.Type == Catfood.Shapefile.ShapeType.Polygon)
                    {
                        if (newFeat.NumberOfVertices() > 2)
                            cells[0].Features.Add(newFeat);
                    }
                    else if (shape.Type == Catfood.Shapefile.ShapeType.PolyLine)
                    {
                        if (newFeat.NumberOfVertices() > 1)
                        cells[0].Features.Add(newFeat);
                    }
                    else
                    {
                        if (newFeat.NumberOfVertices() == 1)
                        cells[0].Features.Add(newFeat);
                    }

                    // bring over the attributes
                    for (int i = 0; i < shape.DataRecord.FieldCount; i++)
                    {
                        // Only string and double fields are brought over, doubles as their
                        // ToString text; null fields and all other field types are skipped.
                        Type fieldType = shape.DataRecord.GetFieldType(i);
                        String fieldName = shape.DataRecord.GetName(i);
                        if(shape.DataRecord.IsDBNull(i))
                            continue;
                        if (fieldType == typeof(String))
                        {
                            newFeat.AddAttribute(fieldName, shape.DataRecord.GetString(i));
                        }
                        else if (fieldType == typeof(Double))
                        {
                            newFeat.AddAttribute(fieldName, shape.DataRecord.GetDouble(i).ToString());
                        }
                    }

                    // Reprojection follows the vertex check, so the counts above are taken on the
                    // source coordinates.
                    ReProjectFeature(newFeat);
                    AddFromFileAttribute(newFeat, filename);

                    // The other parts take the same attributes, and the same checks as newFeat.
                    foreach (BaseFeature part in otherParts)
                    {
                        part.Optimize();
                        // The copy runs after FROMFILE was added, so each part also carries the
                        // source file name.
                        newFeat.CopyAttributesTo(part);
                        ReProjectFeature(part);
                        // A polygon piece needs more than two vertices and a line more than one,
                        // matching the checks above.
                        if (part.NumberOfVertices() > (part is PolygonFeature ? 2 : 1))
                            cells[0].Features.Add(part);
                    }
                }

                shp.Close();
            }
        }

        /// <summary>
        /// The first ring is an outline. A later ring that turns the same way is another outline,
        /// one that turns the other way a hole, cut out of every outline as the OSM importer does.
        /// </summary>
        private static List<PolygonFeature> PolygonPieces(Catfood.Shapefile.ShapePolygon poly)
        {
            List<PolygonFeature> outlines = new List<PolygonFeature>();
            List<PolygonFeature> holes = new List<PolygonFeature>();
            // The sign of the first ring's turn defines an outline. Every later ring with the same
            // sign is another outline, and any other sign makes it a hole.
            int outlineTurn = 0;
            foreach (Catfood.Shapefile.PointD[] ptdArr in poly.Parts)
            {
                PolygonFeature ring = new PolygonFeature();
                double turn = 0;
                for (int i = 0; i < ptdArr.Length; i++)
                {
                    Catfood.Shapefile.PointD next = ptdArr[(i + 1) % ptdArr.Length];
                    ring.AddVertex(new Vector3d(ptdArr[i].X, ptdArr[i].Y, 0.0));
                    // Summing these cross terms gives twice the ring's signed area. The unit
                    // square (0,0), (1,0), (1,1), (0,1) gives 0 + 1 + 1 + 0 = 2, a positive sign
                    // for this counter-clockwise order.
                    turn += ptdArr[i].X * next.Y - next.X * ptdArr[i].Y;
                }
                ring.Optimize();
                if (outlines.Count == 0)
                {
                    outlineTurn = Math.Sign(turn);
                }
                (Math.Sign(turn) == outlineTurn ? outlines : holes).Add(ring);
            }
            // Each hole is cut from every current outline in turn, and the pieces replace the
            // outlines, so later holes cut the already-cut pieces. With no holes, the outlines
            // come back unchanged.
            foreach (PolygonFeature hole in holes)
            {
                List<PolygonFeature> pieces = new List<PolygonFeature>();
                foreach (PolygonFeature outline in outlines)
                {
                    pieces.AddRange(outline.SubtractInnerPolygon(hole));
                }
                outlines = pieces;
            }
            return outlines;
        }
    }
}
