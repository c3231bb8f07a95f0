/*
 * Turns apron polygons from the Airport/Aprons section of an XML file into an SCA surface-type
 * file. Each Apron's corner points are averaged into a centre and the polygon is split into
 * triangles. The file starts with a lat/lon bounding box over all triangles. Then each apron gets
 * an Area block whose triangle corners are given as local offsets from that apron's centre, in
 * tenths of a metre.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

namespace EvviRex
{
    /// <summary>
    /// Konvertiert die XML Dateien von Telrebex nach SCA
    /// SCA = Label-File fuer die Tool Software Flight1
    /// </summary>
    public class Xml2SurfaceTypeConverter
    {
        /// <summary>
        /// Konvertiert XML nach SCA
        /// </summary>
        /// <param name="xmlfile">Telrebex XML Datei</param>
        /// <param name="scafile">Ziel SCA Datei</param>
        public void ConvertXML2SCA(string xmlfile, string scafile)
        {
            // xml laden
            XmlDocument doc = new XmlDocument();
            // Load throws on a missing or malformed file before any output is created.
            doc.Load(xmlfile);

            // navigiere zu den objekten
            XmlNode airportnode = doc.DocumentElement.SelectSingleNode("Airport");
            // A missing Airport or Aprons element ends the method silently and no SCA file is
            // written.
            if (airportnode == null) return;
            airportnode = airportnode.SelectSingleNode("Aprons");
            if (airportnode == null) return;

            // polygone, mittelpunkte
            List<List<Triangle>> polygontriangles = new List<List<Triangle>>();
            // This list is index-aligned with polygontriangles. Entry i is the centre of apron i.
            List<Vector3d> polygonmps = new List<Vector3d>();

            // schleife ueber alle apronts und extrahierung der aussengeometrie
            foreach (XmlNode pp in airportnode.SelectNodes("Apron"))
            {
                // polygon zwischenspeicher
                Polygon p = new Polygon();
                Vector3d mp = new Vector3d();
                // Every child node of an Apron is treated as a corner and must have lon and lat
                // attributes.
                int totalpoints = 0;
                // durchlaufe alle ecken
                foreach (XmlNode n in pp.ChildNodes)
                {
                    // x = longitude and y = latitude, the order WGS84LLEtoFSXYZ expects.
                    Vector3d v = new Vector3d(Convert.ToDouble(n.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture),
                        Convert.ToDouble(n.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture), 0);
                    // The centre is the plain average of the corner coordinates, not an
                    // area-weighted centroid.
                    mp += v; totalpoints++;

                    p.AddVertex(new Vertex(Convert.ToDouble(n.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture),
                        Convert.ToDouble(n.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture), 0));
                }

                // berechne mittelpunkt
                mp /= totalpoints;

                // triangliere
                polygontriangles.Add(Triangulator.TriangulatePolygon(p));
                // Added right after the triangles, which keeps both lists the same length.
                polygonmps.Add(mp);
            }

            // schreibe sca datei
            StreamWriter sw = new StreamWriter(scafile);
            // The box is grown by each triangle's box, so it spans every apron.
            BoundingBox bb = new BoundingBox();
            // berechne bounding box
            foreach (List<Triangle> L in polygontriangles)
            {
                foreach (Triangle T in L)
                {
                    bb += T.GetBoundingBox();
                }
            }

            // schreibe header
            sw.WriteLine("Header( 1 {0} {1} {2} {3} )",bb.max.y,bb.min.y,bb.max.x,bb.min.x);
            // The Header writes max lat, min lat, max lon, min lon. LatRange is min lat then max
            // lat.
            sw.WriteLine("LatRange( {0} {1} )", bb.min.y, bb.max.y);

            // schreibe polygone
            for (int i = 0; i < polygontriangles.Count; i++)
            {
                List<Triangle> tris = polygontriangles[i];
                Vector3d mp = polygonmps[i];

                // polygon beginn
                sw.WriteLine("Area( 5 {0} {1} 22 )",mp.y,mp.x );
                // Latitude (y) is written before longitude (x).
                sw.WriteLine("RefPoint( 7 : 0.1 {0} {1} v1= 2000 v2= 2000 )", mp.y, mp.x);

                // triangel
                for (int t = 0; t < tris.Count; t++)
                {
                    Triangle T = tris[t];
                    // Each triangle is a labelled border :t0, :t1, and so on, in triangulation
                    // order.
                    sw.WriteLine("SenseBorder( :t{0}", t);

                    foreach (Vertex v in T.Vertices)
                    {
                        // umrechnung bzgl des mittelpunkres
                        Vector3d tmin = v.coor;
                        // Example: a corner 0.001° north of the centre gives 0.001·π/180·6356752.3
                        // ≈ 110.95 m, written as round(1109.5) = 1109.
                        Vector3d ce = CoordinateConverter.WGS84LLEtoFSXYZ(tmin, mp);
                       
                        // runden auf 0.1 m
                        sw.WriteLine("{0} {1}", Math.Round(ce.x * 10), Math.Round(ce.y * 10));
                    }
                    sw.WriteLine(")");
                    // The label is repeated after the closing bracket.
                    sw.WriteLine(":t{0}", t);
                }
                // globaler sense border
                sw.WriteLine(":st");
                // The global sense border comes after all triangles, then the surface type, then
                // EndA closes the Area block.
                sw.WriteLine("SurfaceType( 0 20000 20000 0 )");
                sw.WriteLine("EndA");
                sw.WriteLine("");

            }
            // fertisch
            sw.Close();


        }

       


    }
}
