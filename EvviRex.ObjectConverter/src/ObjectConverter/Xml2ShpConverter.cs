/*
 * Converts a scenery placement XML file into a point shapefile with a matching attribute table. It
 * maps model GUIDs to .mdl file names from an optional folder and creates the .shp and .dbf with a
 * fixed set of fields. It then writes one point for each LibraryObject or GenericBuilding child of
 * every SceneryObject. Each point carries position, orientation and complexity, plus either the
 * model code or the scaled building size. Both ShapeLib handles stay open through the loop and are
 * closed at the end. The constructor's DLL load has to happen before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.IO;
using EvviRex.ObjectReader;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using System.Xml;

using MapTools;

namespace EvviRex.ObjectConverter
{
    public class Xml2ShpConverter
    {
        public Xml2ShpConverter()
        {
            // Loads the native shapefile library that every ShapeLib call in ConvertXML2SHP relies
            // on.
            ShapeLibLoader.LoadDll();
        }

        
        public void ConvertXML2SHP(string xmlfile, string shpfile, string mdlfolder)
        {
            Dictionary<string, string> guid2mdl = new Dictionary<string, string>();
            MDLXReader mdlReader = new MDLXReader();

            // A missing folder is not an error. The map stays empty, and every LibraryObject then
            // uses its GUID string as its code.
            if (Directory.Exists(mdlfolder))
            {
                string[] mdlMDLXFiles = Directory.GetFiles(mdlfolder, "*.mdl");

                foreach (string file in mdlMDLXFiles)
                {
                    List<ObjectModel> objects = mdlReader.Read(file);

                    if (objects != null)
                    {
                        foreach (ObjectModel model in objects)
                        {
                            // The key is the GUID in braces, in the lowercase form Guid.ToString
                            // gives, which matches the lowercased name attribute read later. A
                            // GUID found in two model files makes Add throw.
                            guid2mdl.Add("{" + model.GUID.ToString() + "}", Path.GetFileNameWithoutExtension(model.FilePath).ToLower());
                        }
                    }
                }
            }
            // Both creates receive the same path, and each shape index written to the .shp is used
            // as the row index in the .dbf.
            IntPtr shp = ShapeLib.SHPCreate(shpfile, ShapeLib.ShapeType.POINT);
            IntPtr dbf = ShapeLib.DBFCreate(shpfile);

            // The field indices returned here are used for every attribute write. DOUBLE fields
            // are 16 wide with 6 decimals.
            int altField = ShapeLib.DBFAddField(dbf, "alt", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int tmField = ShapeLib.DBFAddField(dbf, "altIsAgl", ShapeLib.DBFFieldType.STRING, 10, 0);
            int aooField = ShapeLib.DBFAddField(dbf, "aoo", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int pitchField = ShapeLib.DBFAddField(dbf, "pitch", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int bankField = ShapeLib.DBFAddField(dbf, "bank", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int completxField = ShapeLib.DBFAddField(dbf, "imageComplexity", ShapeLib.DBFFieldType.STRING, 32, 0);
            int scaleField = ShapeLib.DBFAddField(dbf, "Scale", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int guidField = ShapeLib.DBFAddField(dbf, "guid", ShapeLib.DBFFieldType.STRING, 40, 0);
            int codeField = ShapeLib.DBFAddField(dbf, "code", ShapeLib.DBFFieldType.STRING, 64, 0);
            // len, wid, hgt and RoofToGnd are written only for GenericBuilding rows. alt and guid
            // are written only for LibraryObject rows.
            int lenField = ShapeLib.DBFAddField(dbf, "len", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int widField = ShapeLib.DBFAddField(dbf, "wid", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int hgtField = ShapeLib.DBFAddField(dbf, "hgt", ShapeLib.DBFFieldType.DOUBLE, 16, 6);
            int roofgndField = ShapeLib.DBFAddField(dbf, "RoofToGnd", ShapeLib.DBFFieldType.STRING, 64, 0);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlfile);

            XmlElement rootElement = xmlDoc.DocumentElement;

            foreach (XmlNode objectNode in rootElement.SelectNodes("SceneryObject"))
            {

                // These are one-element arrays because SHPCreateSimpleObject takes coordinate
                // arrays, and one vertex makes a point. The same z array is used for every child
                // of this SceneryObject.
                double[] x = new double[1];
                double[] y = new double[1];
                double[] z = new double[1];

                // x is longitude and y is latitude. Both are parsed with the invariant culture, so
                // "12.5" reads the same under any system locale.
                x[0] = Convert.ToDouble(objectNode.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture);
                y[0] = Convert.ToDouble(objectNode.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture);         
  
                string alt = objectNode.Attributes.GetNamedItem("alt").Value.ToLower();
                string altIsAgl = objectNode.Attributes.GetNamedItem("altitudeIsAgl").Value;

                // Altitude may carry a unit suffix after lowercasing. "100m" gives 100. "328F"
                // gives 328 × 0.3048 ≈ 99.97 metres. A bare number is taken as metres.
                if (alt.Contains("m"))
                {
                    alt = alt.Trim("m".ToCharArray());
                    z[0] = Convert.ToDouble(alt, CultureInfo.InvariantCulture);
                }
                else if (alt.Contains("f"))
                {
                    alt = alt.Trim("f".ToCharArray());
                    z[0] = Convert.ToDouble(alt, CultureInfo.InvariantCulture) * 0.3048;
                }
                else
                {
                    z[0] = Convert.ToDouble(alt, CultureInfo.InvariantCulture);
                }

                // The heading attribute is stored in the aoo field.
                double aoo = Convert.ToDouble(objectNode.Attributes.GetNamedItem("heading").Value, CultureInfo.InvariantCulture);
                double pitch = Convert.ToDouble(objectNode.Attributes.GetNamedItem("pitch").Value, CultureInfo.InvariantCulture);
                double bank = Convert.ToDouble(objectNode.Attributes.GetNamedItem("bank").Value, CultureInfo.InvariantCulture);
                string imgComplx = objectNode.Attributes.GetNamedItem("imageComplexity").Value;

                foreach (XmlNode childNode in objectNode.ChildNodes)
                {
                    if (childNode.Name == "LibraryObject")
                    {
                        string objNameGUID = childNode.Attributes.GetNamedItem("name").Value.ToLower();
                        string objName = null;

                        // Known GUIDs map to the model file name. Unknown GUIDs fall back to the
                        // GUID string itself, so objName is never null here and the code field is
                        // always written.
                        if (guid2mdl.ContainsKey(objNameGUID))
                        {
                            objName = guid2mdl[objNameGUID];
                        }
                        else
                        {
                            objName = objNameGUID;
                        }
                        
                        double scale = Convert.ToDouble(childNode.Attributes.GetNamedItem("scale").Value, CultureInfo.InvariantCulture);                        
                        
                        // Passing -1 to SHPWriteObject appends a new shape and returns its index,
                        // which then selects the DBF row for the attribute writes. The shape
                        // object is released right after it is written.
                        IntPtr psCShape = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.POINT, 1, x, y, z);

                        int shapeID = ShapeLib.SHPWriteObject(shp, -1, psCShape);
                        ShapeLib.SHPDestroyObject(psCShape);

                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, aooField, aoo);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, pitchField, pitch);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, bankField, bank);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, altField, z[0]);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, tmField, altIsAgl);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, completxField, imgComplx);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, scaleField, scale);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, guidField, objNameGUID);

                        if (objName != null)
                        {
                            ShapeLib.DBFWriteStringAttribute(dbf, shapeID, codeField, objName);
                        }
                    }
                    else if (childNode.Name == "GenericBuilding")
                    {

                        double scale = Convert.ToDouble(childNode.Attributes.GetNamedItem("scale").Value, CultureInfo.InvariantCulture);

                        // Only the first child of the GenericBuilding is read for the sizes.
                        XmlNode childchildNode = childNode.ChildNodes[0];


                        double len = Convert.ToDouble(childchildNode.Attributes.GetNamedItem("sizeX").Value, CultureInfo.InvariantCulture);
                        double wid = Convert.ToDouble(childchildNode.Attributes.GetNamedItem("sizeZ").Value, CultureInfo.InvariantCulture);
                        // Height is the sum of the bottom, window and top parts. For example, 3 +
                        // 6 + 1 at scale 2 gives hgt 20, and len and wid are likewise doubled.
                        double hgt = Convert.ToDouble(childchildNode.Attributes.GetNamedItem("sizeBottomY").Value, CultureInfo.InvariantCulture) +
                                     Convert.ToDouble(childchildNode.Attributes.GetNamedItem("sizeWindowY").Value, CultureInfo.InvariantCulture) +
                                     Convert.ToDouble(childchildNode.Attributes.GetNamedItem("sizeTopY").Value, CultureInfo.InvariantCulture);

                        len *= scale;
                        wid *= scale;
                        hgt *= scale;
                        
                        // The point's z is raised by the scaled building height before the point
                        // is written.
                        z[0] += hgt;

                        IntPtr psCShape = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.POINT, 1, x, y, z);

                        int shapeID = ShapeLib.SHPWriteObject(shp, -1, psCShape);
                        ShapeLib.SHPDestroyObject(psCShape);

                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, aooField, aoo);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, pitchField, pitch);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, bankField, bank);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, tmField, altIsAgl);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, completxField, imgComplx);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, lenField, len);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, widField, wid);
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, hgtField, hgt);
                        // The sizes already include the scale, so 1 is written as the scale. code
                        // and RoofToGnd get fixed values for these rows.
                        ShapeLib.DBFWriteDoubleAttribute(dbf, shapeID, scaleField, 1);
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, codeField, "scattered_cx_buildings");
                        ShapeLib.DBFWriteStringAttribute(dbf, shapeID, roofgndField, "hgt");
                    }

                }
            }

            // Both handles are closed only after every SceneryObject has been written.
            ShapeLib.SHPClose(shp);
            ShapeLib.DBFClose(dbf);
        }
    }
}
