/*
 * Reads scenery objects from a Telrebex XML file and writes one point per recognised child element
 * to a Shapefile (.shp) and its attribute table (.dbf). A lookup built from the MDL folder turns
 * library GUIDs into model file names. Each LibraryObject or GenericBuilding child of a
 * SceneryObject becomes one point record. The index returned by each shape write is the row its
 * attributes go to in the .dbf, so the two files stay aligned row by row. Both handles stay open
 * for the whole loop and are closed only at the end.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using MapTools;

namespace EvviRex
{
    /// <summary>
    /// Konvertiert XML nach SHP
    /// </summary>
    public class Xml2ShpConverter
    {

        /// <summary>
        /// Konvertiert eine XML Scenary Datei (Telrebex) in eine 
        /// Shapefile Datei zur Weiterverarbeitung in GIS Applikationen 
        /// oder um in den CX Object Placer zu lassen.
        /// </summary>
        /// <param name="xmlfile">Quell XML Datei</param>
        /// <param name="shpfile">Ziel Shapedatei</param>
        /// <param name="mdlfolder">Zugehoeriger Ordner mit MDL Dateien um guid</param>
        public void ConvertXML2SHP(string xmlfile, string shpfile, string mdlfolder)
        {

            // zuerst alle mdl dateien laden
            // Dictionary fuer dateiname / guid
            MDLXReader mdlreader = new MDLXReader();
            // Keys are "{" + GUID + "}". Guid.ToString() gives lowercase hex, so they match the
            // lowercased LibraryObject name looked up later. Values are lowercase model file names
            // without extension.
            Dictionary<string, string> modelfileToGUID = new Dictionary<string, string>();
            // If the folder does not exist the lookup stays empty, and every LibraryObject falls
            // back to its own name as its code.
            if (System.IO.Directory.Exists(mdlfolder))
            {
                // Only *.mdl files directly in the folder are read, not subfolders.
                foreach (string s in System.IO.Directory.GetFiles(mdlfolder, "*.mdl"))
                {
                    // Every model returned for a file is registered, not only the first one.
                    List<ObjectModel> ll = mdlreader.Read(s);
                    if (ll != null)
                        foreach (ObjectModel om in ll)
                        {
                            // Dictionary.Add throws if two models anywhere in the folder share a
                            // GUID, which stops the conversion.
                            modelfileToGUID.Add("{" + om.GUID.ToString() + "}", System.IO.Path.GetFileNameWithoutExtension(om.FilePath).ToLower());
                        }
                }
            }

            // shape file erzeugen
            IntPtr SHPHandle = ShapeLib.SHPCreate(shpfile, ShapeLib.ShapeType.Point);
            // dbf file
            IntPtr DBFHandle = ShapeLib.DBFCreate(shpfile);

            // dbf columns anlegen
            int NUM_ALT = ShapeLib.DBFAddField(DBFHandle, "alt", ShapeLib.DBFFieldType.Double, 16,6);
            // DBFAddField returns the column index. Each NUM_ value is passed to the attribute
            // writes below, so renaming or reordering a field here needs no change there.
            int NUM_ALTISAGL = ShapeLib.DBFAddField(DBFHandle, "altIsAgl", ShapeLib.DBFFieldType.String, 10, 0);
            // The "aoo" column is filled with the heading attribute further down.
            int NUM_AOO = ShapeLib.DBFAddField(DBFHandle, "aoo", ShapeLib.DBFFieldType.Double, 16, 6);
            int NUM_PITCH = ShapeLib.DBFAddField(DBFHandle, "pitch", ShapeLib.DBFFieldType.Double, 16, 6);
            int NUM_BANK = ShapeLib.DBFAddField(DBFHandle, "bank", ShapeLib.DBFFieldType.Double, 16, 6);
            int NUM_IMAGECOMPLEXITY = ShapeLib.DBFAddField(DBFHandle, "imageComplexity", ShapeLib.DBFFieldType.String, 32, 0);
            int NUM_SCALE = ShapeLib.DBFAddField(DBFHandle, "Scale", ShapeLib.DBFFieldType.Double, 16, 6);
            // Width 40 fits a braced 36-character GUID string.
            int NUM_GUID = ShapeLib.DBFAddField(DBFHandle, "guid", ShapeLib.DBFFieldType.String, 40, 0);
            int NUM_CODE = ShapeLib.DBFAddField(DBFHandle, "code", ShapeLib.DBFFieldType.String,64,0);
            int NUM_LEN = ShapeLib.DBFAddField(DBFHandle, "len", ShapeLib.DBFFieldType.Double, 16, 6);
            int NUM_WID = ShapeLib.DBFAddField(DBFHandle, "wid", ShapeLib.DBFFieldType.Double, 16, 6);
            int NUM_HGT = ShapeLib.DBFAddField(DBFHandle, "hgt", ShapeLib.DBFFieldType.Double, 16, 6);
            // For buildings this column holds the text "hgt", naming the column that carries the
            // height.
            int NUM_ROOFTOGND = ShapeLib.DBFAddField(DBFHandle, "RoofToGnd",ShapeLib.DBFFieldType.String,64,0);
            
            // xml geparst laden
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Load throws on a missing file or malformed XML. The .shp and .dbf files
            // already exist by this point.
            doc.Load(xmlfile);
            XmlElement root = doc.DocumentElement;
            // SelectNodes with a bare name only matches SceneryObject elements that are direct
            // children of the root.
            foreach (XmlNode node in root.SelectNodes("SceneryObject"))
            {
                // group einlesen
                double[] lon = new double[1];
                // These are one-element arrays because SHPCreateSimpleObject takes coordinate
                // arrays. A point uses vertex count 1.
                double[] lat = new double[1];
                double[] alt = new double[1];
                // InvariantCulture forces "." as the decimal separator whatever the machine locale
                // is.
                lon[0] = Convert.ToDouble(node.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture);
                lat[0] = Convert.ToDouble(node.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture);
                // Lowercasing lets "M"/"F" suffixes work too. The "m" test runs first, so a value
                // containing both letters is treated as metres.
                string alts = node.Attributes.GetNamedItem("alt").Value.ToLower();
                if (alts.Contains("m"))
                {
                    // Trim only strips the suffix from the ends, e.g. "12.5m" becomes 12.5.
                    alts = alts.Trim("m".ToCharArray());
                    alt[0] = Convert.ToDouble(alts, CultureInfo.InvariantCulture);
                }
                else if (alts.Contains("f"))
                {
                    alts = alts.Trim("f".ToCharArray());

                    // Feet are converted to metres, e.g. "100F" becomes "100f", then 100 * 0.3048
                    // = 30.48.
                    alt[0] = Convert.ToDouble(alts, CultureInfo.InvariantCulture) * 0.3048;
                }
                else
                    alt[0] = Convert.ToDouble(alts, CultureInfo.InvariantCulture);

                // GetNamedItem returns null for an absent attribute, so each of these attributes
                // must be present or .Value throws.
                string aoo = node.Attributes.GetNamedItem("altitudeIsAgl").Value;
                double heading = Convert.ToDouble(node.Attributes.GetNamedItem("heading").Value, CultureInfo.InvariantCulture);
                double pitch = Convert.ToDouble(node.Attributes.GetNamedItem("pitch").Value, CultureInfo.InvariantCulture);
                double bank = Convert.ToDouble(node.Attributes.GetNamedItem("bank").Value, CultureInfo.InvariantCulture);
                string ic = node.Attributes.GetNamedItem("imageComplexity").Value;
                // Every qualifying child writes its own record. Two LibraryObjects under one
                // SceneryObject give two points at the same position.
                foreach (XmlNode nn in node.ChildNodes)
                {
                    if (nn.Name == "LibraryObject")
                    {
                        // Lowercased so it matches the lowercase dictionary keys.
                        string name = nn.Attributes.GetNamedItem("name").Value.ToLower();
                        string cod = null;
                        // If there is a match, the code is the model file name. Otherwise the raw
                        // lowercased name is used as the code.
                        if (modelfileToGUID.ContainsKey(name))
                        {
                            cod = modelfileToGUID[name];
                        }
                        else
                            cod = name;

                        // The scale is written unchanged here, unlike buildings, whose sizes are
                        // pre-multiplied.
                        double scel = Convert.ToDouble(nn.Attributes.GetNamedItem("scale").Value, CultureInfo.InvariantCulture);

                        // shp objekt erzeugen
                        IntPtr SHPObjectHandle = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Point, 1, lon, lat, alt);
                        // datensatz eintragen
                        int ni = ShapeLib.SHPWriteObject(SHPHandle, -1, SHPObjectHandle);
                        // SHPWriteObject with index -1 appends a new shape and returns its record
                        // number ni. The object is no longer needed once written. ni then
                        // addresses the matching .dbf row.
                        ShapeLib.SHPDestroyObject(SHPObjectHandle);

                        // atttribute setzen
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_AOO, heading);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_PITCH, pitch);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_BANK, bank);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_ALT, alt[0]);
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_ALTISAGL, aoo);
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_IMAGECOMPLEXITY, ic);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_SCALE, scel);
                        // The guid column gets the lowercased name as it appears in the XML, while
                        // code gets the resolved file name.
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_GUID, name);

                        if (cod != null)
                            ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_CODE, cod);
                    }
                    else if (nn.Name == "GenericBuilding")
                    {
                        // ok, also generic building node
                        // laden
                        double scel = Convert.ToDouble(nn.Attributes.GetNamedItem("scale").Value, CultureInfo.InvariantCulture);
                        // erstes childelemnt in einer generic building node ist
                        // immer ein building element
                        XmlNode child = nn.ChildNodes[0];
                        // Only the first child of GenericBuilding is read, and it must carry these
                        // size attributes.
                        double wx = Convert.ToDouble(child.Attributes.GetNamedItem("sizeX").Value, CultureInfo.InvariantCulture);
                        double wz = Convert.ToDouble(child.Attributes.GetNamedItem("sizeZ").Value, CultureInfo.InvariantCulture);
                        // Height is the sum of the three vertical sections.
                        double wy = Convert.ToDouble(child.Attributes.GetNamedItem("sizeBottomY").Value, CultureInfo.InvariantCulture) +
                            Convert.ToDouble(child.Attributes.GetNamedItem("sizeWindowY").Value, CultureInfo.InvariantCulture) +
                            Convert.ToDouble(child.Attributes.GetNamedItem("sizeTopY").Value, CultureInfo.InvariantCulture);

                        // probleme mit der skalierung.. FS9 Modell ist absolute groesse,
                        // MS Modell nur auf 1m forgeskaliert.. daher kleiner weil es damit
                        // skaliert wird
                        wx *= scel;
                        // Example: bottom 3 + window 6 + top 1 = 10 at scale 0.5 gives height 5,
                        // and an X size of 20 gives length 10.
                        wz *= scel;
                        wy *= scel;
                        // The point is raised to roof height. alt is shared by all children of
                        // this SceneryObject, so any later child starts from the raised value.
                        alt[0] += wy;

                        // shp objekt erzeugen
                        IntPtr SHPObjectHandle = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Point, 1, lon, lat, alt);
                        // datensatz eintragen
                        int ni = ShapeLib.SHPWriteObject(SHPHandle, -1, SHPObjectHandle);
                        // Same append-then-release order as for library objects.
                        ShapeLib.SHPDestroyObject(SHPObjectHandle);

                        // Building rows do not write the alt or guid columns.
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_AOO, heading);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_PITCH, pitch);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_BANK, bank);
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_ALTISAGL, aoo);
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_IMAGECOMPLEXITY, ic);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_LEN, wx);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_WID, wz);
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_HGT, wy);
                        // The scale is stored as 1.0 because len/wid/hgt already include it.
                        ShapeLib.DBFWriteDoubleAttribute(DBFHandle, ni, NUM_SCALE, 1.0);
                        // Every building gets this fixed code regardless of its XML content.
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_CODE, "scattered_cx_buildings");
                        ShapeLib.DBFWriteStringAttribute(DBFHandle, ni, NUM_ROOFTOGND, "hgt");
                    }


                }
            }


            // Closing writes out both files. Nothing is closed if an exception occurs earlier.
            ShapeLib.SHPClose(SHPHandle);
            ShapeLib.DBFClose(DBFHandle);
        }


    }
}
