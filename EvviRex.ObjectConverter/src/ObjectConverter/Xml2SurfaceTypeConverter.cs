/*
 * Turns the apron polygons of an airport XML file into an SCASM script of surface-type areas. Each
 * Apron's vertices form a polygon that is triangulated, and their mean lon/lat is kept as that
 * apron's reference point. A header is written from the bounding box of all triangles. Then each
 * apron gets an Area block, with its triangles written as SenseBorder outlines in flat coordinates
 * around the reference point. An input without an Airport or Aprons element creates no output
 * file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Coordinates;

namespace EvviRex.ObjectConverter
{
    public class Xml2SurfaceTypeConverter
    {
        public Xml2SurfaceTypeConverter()
        {
        }

        public void ConvertXML2SCA(string xmlfile, string scafile)
        {
            XmlDocument objectDoc = new XmlDocument();
            objectDoc.Load(xmlfile);
            XmlNode objectNode = objectDoc.DocumentElement.SelectSingleNode("Airport");

            if (objectNode == null)
            {
                // Returns before the writer is opened, so no SCA file is created.
                return;
            }

            objectNode = objectNode.SelectSingleNode("Aprons");

            if (objectNode == null)
            {
                return;
            }

            List<List<Triangle>> triangles = new List<List<Triangle>>();
            List<Vector3d> aprons = new List<Vector3d>();

            foreach (XmlNode apronNode in objectNode.SelectNodes("Apron"))
            {
                Polygon paintPolygon = new Polygon();

                Vector3d reference = new Vector3d();
                
                int actualCount = 0;

                foreach (XmlNode vertexNode in apronNode.ChildNodes)
                {
                    Vector3d actualVertex = new Vector3d(Convert.ToDouble(vertexNode.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture),
                                                             Convert.ToDouble(vertexNode.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture),
                                                             0);
                    // The vertex positions are summed here and divided by their count below to
                    // give their mean. For example, (0,0), (2,0), (2,2) and (0,2) give the
                    // reference (1,1).
                    reference += actualVertex;
                    actualCount++;
                    
                    paintPolygon.AddVertex(new Vertex(Convert.ToDouble(vertexNode.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture),
                                                      Convert.ToDouble(vertexNode.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture),
                                                      0));
                }
                reference /= actualCount;

                // triangles and aprons are filled in step, so index i in both lists refers to the
                // same apron.
                triangles.Add(Triangulator.TriangulatePolygon(paintPolygon));
                aprons.Add(reference);
            }

            StreamWriter writer = new StreamWriter(scafile, false);

            BoundingBox bbox = new BoundingBox();

            foreach (List<Triangle> tris in triangles)
            {
                foreach (Triangle tri in tris)
                {
                    bbox += tri.GetBoundingBox();
                }
            }


            // Header takes north, south, east and west; LatRange takes latitude (y) first. The
            // bounding box spans all triangles of all aprons.
            writer.WriteLine("Header( 1 {0} {1} {2} {3} )", bbox.max.y, bbox.min.y, bbox.max.x, bbox.min.x);
            writer.WriteLine("LatRange( {0} {1} )", bbox.min.y, bbox.max.y);

            for (int i = 0; i < triangles.Count; i++)
            {
                List<Triangle> tris = triangles[i];
                Vector3d apron = aprons[i];

                CoordinateConverter coordTool = new CoordinateConverter();

                // Area and RefPoint take latitude before longitude, so y is written before x.
                writer.WriteLine("Area( 5 {0} {1} 22 )", apron.y, apron.x);
                writer.WriteLine("RefPoint( 7 : 0.1 {0} {1} v1= 2000 v2= 2000 )", apron.y, apron.x);

                for (int j = 0; j < tris.Count; j++)
                {
                    Triangle tri = tris[j];
                    
                    // Each triangle becomes a SenseBorder opened with the label :t plus its index.
                    // The same label is repeated on its own line after the closing parenthesis.
                    writer.WriteLine("SenseBorder( :t{0}", j);

                    foreach (Vertex vert in tri.Vertices)
                    {
                        // Each vertex is projected to flat X/Y around the apron's reference point,
                        // then multiplied by 10 and rounded. A value of 12.34 is written as 123.
                        Vector3d flatVert = coordTool.LatLongWGS84toFlatEarthXY(vert.Coor, apron);
                        writer.WriteLine("{0} {1}", Math.Round(flatVert.x * 10 ), Math.Round( flatVert.y * 10));
                    }

                    writer.WriteLine(")");
                    writer.WriteLine(":t{0}", j);

                }

                // Each area ends with the :st label, a SurfaceType line with fixed values, and
                // EndA.
                writer.WriteLine(":st");
                writer.WriteLine("SurfaceType( 0 20000 20000 0 )");
                writer.WriteLine("EndA");
                writer.WriteLine("");
            }

            writer.Close();
        }
    }
}
