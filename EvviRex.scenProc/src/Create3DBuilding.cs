/*
 * Turns each filtered polygon feature into a simple extruded 3D model, then writes one MDL file
 * per building and one XML placement file per grid cell. Each model has a vertical wall quad for
 * every outline edge, rising to a fixed height, plus a triangulated flat roof. CreateBuilding
 * first calls CreateLocalProjection, so the outline is in flat coordinates around its bounding-box
 * centre, and then builds walls and roof as two model parts. The building counter runs across all
 * cells, so model names stay distinct for the whole run, while the XML file counter advances once
 * per cell.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EvviRex.ObjectModel3D;
using EvviRex.Autogen;
using EvviRex.ObjectWriter;
using EvviRex.Coordinates;
using EvviRex.Interfaces;
using EvviRex.Utils;
using EvviRex.ObjectEditor;

namespace EvviRex.scenProc
{
    /// <summary>
    /// Script step named CREATE3DBUILDING that takes exactly four arguments: a filter, a number, a
    /// string and a folder, in that order.
    /// </summary>
    public class Create3DBuilding : ProcStep
    {
        public Create3DBuilding()
            : base()
        {
        }

        public override String Name()
        {
            return "CREATE3DBUILDING";
        }

        public override String SampleLine()
        {
            return "CREATE3DBUILDING|filter|height|basename|folder";
        }

        public override String DescriptionText()
        {
            return "Do not use this step in production scenery, since it is still very buggy";
        }

        public override void Clean()
        {
        }

        public override int MinimumAttributes()
        {
            return 4;
        }

        public override int MaximumAttributes()
        {
            return 4;
        }

        /// <summary>
        /// Indices 0 to 3 map to the four arguments in SampleLine order, and any other index
        /// reports None.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filter;
                case 1:
                    return AttributeType.Number;
                case 2:
                    return AttributeType.String;
                case 3:
                    return AttributeType.Folder;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            RaiseEventLogMessage("Creating 3D buildings...", EventLogLevel.Information);
            String filter = arguments[0];
            // This value becomes the z of every wall-top vertex and every roof vertex.
            Double height = Converter.ToDouble(arguments[1]);
            String baseName = arguments[2];
            String folder = arguments[3];

            XMLWriter xmlWriter = new XMLWriter(FSVersion.FlightSimulatorX);
            MDLXWriter mdlxWriter = new MDLXWriter();
            scenProcSettings settings = new scenProcSettings();
            ObjectWriterSettings writerSettings = new ObjectWriterSettings();
            writerSettings.XtoMDLPath = Path.Combine(settings.SDKPath, "environment kit", "modeling sdk", "FSX_GmaxGamePack", "plugins", "xtomdl.exe");
            FSSetting fsSettings = new FSSetting();
            fsSettings.ModelDefPath = Path.Combine(settings.SDKPath, "environment kit", "modeling sdk", "bin", "modeldef.xml");

            // buildingNum is never reset per cell, so each building name is unique over all cells,
            // while fileNum yields one XML file per cell.
            Int32 buildingNum = 0;
            Int32 fileNum = 0;
            foreach (GridCell cell in cells)
            {
                List<ObjectModel3D.ObjectModel> buildings = new List<ObjectModel3D.ObjectModel>();
                List<BaseFeature> feats = cell.FilteredFeatures(filter);
                foreach (BaseFeature feat in feats)
                {
                    // Features that are not polygons are skipped.
                    if (!(feat is PolygonFeature)) continue;
                    ObjectModel3D.ObjectModel newObject = CreateBuilding(feat as PolygonFeature, height);
                    // The "00" format pads to at least two digits: with base "town", building 7
                    // gives "town_building_07" and building 123 gives "town_building_123". The
                    // same string forms the MDL path below, so the model's FilePath matches the
                    // file that is written.
                    newObject.Name = String.Format("{0}_building_{1:00}", baseName, buildingNum);
                    newObject.FilePath = newObject.Name + ".mdl";
                    mdlxWriter.Write(Path.Combine(folder, String.Format("{0}_building_{1:00}.mdl", baseName, buildingNum)), newObject);
                    buildings.Add(newObject);
                    buildingNum++;
                }
                // This runs for every cell, including cells with no polygon features, which get an
                // XML file written from an empty list.
                xmlWriter.Write(Path.Combine(folder, String.Format("{0}_{1}.xml", baseName, fileNum)), buildings);
                fileNum++;
            }
        }

        private ObjectModel3D.ObjectModel CreateBuilding(PolygonFeature feat, Double height)
        {
            // The centre is taken before CreateLocalProjection rewrites the vertices, so it is
            // still geographic (x longitude, y latitude in features built by ImportOSM). It serves
            // both as the projection origin and as the placement, and ObjectPlacement receives y
            // first, then x.
            Vector3d center = feat.GetBoundingBox().Center;
            CreateLocalProjection(feat, center);            
            ObjectModel3D.ObjectModel newObject = new ObjectModel3D.ObjectModel();
            newObject.GUID = Guid.NewGuid();
            newObject.Placement = new ObjectPlacement(center.y, center.x);
            SceneGraphNode root = new SceneGraphNode();
            newObject.RootNode = root;
            
            
            // The walls use white diffuse and ambient colours with one fixed texture file.
            Color colDif = new Color(1.0, 1.0, 1.0, Color.colorType.Diffuse);
            Color colAmb = new Color(1.0, 1.0, 1.0, Color.colorType.Ambient);
            Material mat = new Material("BLD_Europe_Northwest_2.dds", colDif, colAmb);
            ModelPart part = newObject.GetPart(newObject.RootNode, mat);
            Polygon roof = new Polygon();
            // For the edge from vertex c to vertex c+1, the quad is ordered end-bottom,
            // start-bottom, start-top, end-top, with UVs (0,0), (1,0), (1,1), (0,1), so the
            // texture spans each wall exactly once whatever its length or height.
            for (Int32 c = 0; c < feat.NumberOfVertices(); c++)
            {
                Vector3d pt = feat.GetVertex(c);
                Vector3d pt1 = pt.Clone();
                pt1.z = height;
                Vector3d pt2 = feat.GetVertex(c + 1);
                Vector3d pt3 = pt2.Clone();
                pt3.z = height;
                Polygon plane = new Polygon();
                Vertex v1 = new Vertex(pt2);
                v1.TexCoor = new Vector3d(0.0, 0.0, 0.0);
                plane.AddVertex(v1);
                Vertex v2 = new Vertex(pt);
                v2.TexCoor = new Vector3d(1.0, 0.0, 0.0);
                plane.AddVertex(v2);
                Vertex v3 = new Vertex(pt1);
                v3.TexCoor = new Vector3d(1.0, 1.0, 0.0);
                plane.AddVertex(v3);
                Vertex v4 = new Vertex(pt3);
                v4.TexCoor = new Vector3d(0.0, 1.0, 0.0);
                plane.AddVertex(v4);
                part.TriangleList.AddRange(Triangulator.TriangulatePolygon(plane));
                // The roof ring collects each outline point raised to the building height, in the
                // same order as the outline.
                roof.AddVertex(new Vertex(pt.x, pt.y, height));
            }
            // The roof triangles go into a second part obtained with a default Material, so they
            // do not share the wall material.
            part = newObject.GetPart(newObject.RootNode , new Material ());
            roof.SetNormal(AutoNormalOptions.AREA_WEIGHTED_PER_VERTEX, false);
            List<Triangle> triRoof = Triangulator.TriangulatePolygon(roof);
            foreach (Triangle t in triRoof)
            {
                part.TriangleList.Add(t);
            }
            return newObject;
        }

        /// <summary>
        /// Overwrites x and y of each vertex vector returned by GetVertex with flat-earth XY
        /// relative to center and leaves z unchanged. CreateBuilding reads the vertices again
        /// afterwards and builds its geometry from these local values.
        /// </summary>
        private void CreateLocalProjection(PolygonFeature feat, Vector3d center)
        {
            CoordinateConverter conv = new CoordinateConverter();
            for (Int32 c = 0; c < feat.NumberOfVertices(); c++)
            {
                Vector3d vert = feat.GetVertex(c);
                Vector3d newPos = conv.LatLongWGS84toFlatEarthXY(vert, center);
                vert.x = newPos.x;
                vert.y = newPos.y;
            }
        }
    }
}
