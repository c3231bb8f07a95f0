/*
 * Reads an OpenStreetMap XML file into point, line and polygon features, all added to the first
 * grid cell. The file is streamed twice. The first pass records the member ids of multipolygon
 * relations. The second pass builds an OSMFeature per node, way or relation and hands the previous
 * one to AddCurrentFeature whenever a new one starts, and once more at the end. Node coordinates
 * are looked up by id, so ways resolve only from nodes read earlier, and multipolygon ways are
 * held back until their relation assembles outer rings minus inner rings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using EvviRex.ObjectModel3D;
using EvviRex.Interfaces;


namespace EvviRex.scenProc
{
    public class ImportOSM : GenericImporter, TransmitProgressMessage, TransmitEventLogMessage
    {
        private String osmFile;
        private List<String> acceptedTags;
        private Boolean applyBoundingBox;
        private BoundingBox boundingBox;

        /// <summary>
        /// Maps node id to a coordinate vector with x longitude and y latitude; when a bounding box
        /// applies, it holds only nodes inside that box.
        /// </summary>
        private Dictionary<String, Vector3d> nodes;
        /// <summary>
        /// Ids of members of relations tagged type=multipolygon, gathered in the first pass.
        /// </summary>
        private List<String> usedInRelation;
        /// <summary>
        /// Features built from ways listed in usedInRelation, keyed by way id; they are not added
        /// to a cell directly but consumed by MakeMultiPolygon.
        /// </summary>
        private Dictionary<String, BaseFeature> relationFeatures;

        public ImportOSM()
            : base()
        {
        }

        public override String Name()
        {
            return "IMPORTOSM";            
        }

        public override String SampleLine()
        {
            return "IMPORTOSM|filename|lonmin;lonmax;latmin;latmax|acceptedTags";
        }

        public override String DescriptionText()
        {
            return "Import the given OSM file. Only features within the specified" + Environment.NewLine +
                   "geographical bounding box are imported. Or specify * to import" + Environment.NewLine +
                   "all features. Only features with a tag listed in the list of" + Environment.NewLine +
                   "accepted tags are imported. These tags must be separated"  + Environment.NewLine +
                   "by a semicolon. Or use * for all features.";
        }

        /// <summary>
        /// Resets all per-run state, so the next Process call starts from nothing.
        /// </summary>
        public override void Clean()
        {
            acceptedTags = null;
            osmFile = null;
            applyBoundingBox = false;
            boundingBox = null;
            nodes = null;
            usedInRelation = null;
            relationFeatures = null;
        }

        public override int MinimumAttributes()
        {
            return 3;
        }

        public override int MaximumAttributes()
        {
            return 3;
        }

        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0:
                    return AttributeType.Filename;
                case 1:
                    return AttributeType.BoundingBox;
                case 2:
                    return AttributeType.String;
                default:
                    return AttributeType.None;
            }
        }

        public override void Process(List<GridCell> cells, String[] arguments)
        {
            String file = arguments[0];
            ParseBoundingBox(arguments[1]);
            ProcessAcceptedTags(arguments[2]);
            // cells[0] is read right after this call, so the list must hold at least one cell
            // here.
            EnsureAtLeastOneCell(cells);

            // Every feature read goes to cells[0], so the difference in its count before and after
            // reading is the number of features the file added.
            int numFeaturesFirst = cells[0].Features.Count;
            RaiseEventLogMessage(String.Format ("Reading OSM file {0}", file), EventLogLevel.Information);
            RaiseProgressMessage(0.0, "Reading OSM");
            ReadOSMFile(file, cells);
            int numFeaturesDone = cells[0].Features.Count;
            RaiseEventLogMessage(String.Format("Read {0} features from file", numFeaturesDone - numFeaturesFirst), EventLogLevel.Information);
            RaiseProgressMessage(1.0, "Reading OSM");
        }

        private void ParseBoundingBox(String bbox)
        {
            // "*" disables the filter and leaves boundingBox unassigned.
            if (bbox == "*")
            {
                applyBoundingBox = false;
            }
            else
            {
                applyBoundingBox = true;
                boundingBox = new BoundingBox();
                // The order is lonmin;lonmax;latmin;latmax, parsed with the invariant culture so
                // '.' is the decimal separator. For example, "4.0;5.0;51.0;52.0" gives min (4, 51)
                // and max (5, 52), matching the (lon, lat) node vectors.
                String[] split = bbox.Split(';');
                boundingBox.min = new Vector3d(Convert.ToDouble(split[0], CultureInfo.InvariantCulture), Convert.ToDouble(split[2], CultureInfo.InvariantCulture), 0.0);
                boundingBox.max = new Vector3d(Convert.ToDouble(split[1], CultureInfo.InvariantCulture), Convert.ToDouble(split[3], CultureInfo.InvariantCulture), 0.0);
            }
        }

        private void ProcessAcceptedTags(String tags)
        {
            acceptedTags = new List<String>();
            // Entries are kept as given, so "*" remains a literal entry that IsFeatureAccepted
            // looks for, and "building;landuse" yields two keys.
            String[] split = tags.Split(';');
            foreach (String s in split)
            {
                acceptedTags.Add(s);
            }
        }

        private void ReadOSMFile(String file, List<GridCell> cells)
        {
            osmFile = file;
            Boolean featureIsOpen = false;
            OSMFeature currentFeature = null;
            nodes = new Dictionary<string, Vector3d>();
            usedInRelation = new List<String>();
            relationFeatures = new Dictionary<String, BaseFeature>();

            Double numProcessed = 0;
            Double done = 0;
            Double lastDone = 0;


            // XmlReader.Read also visits end tags, so a closing relation tag starts a fresh refs
            // list as well. Members gathered since the last relation element are added to
            // usedInRelation when a type=multipolygon tag appears. numProcessed counts every
            // reader node and becomes the progress denominator in the second pass.
            XmlReader reader1 = XmlReader.Create(osmFile);
            List<String> refs = null;
            while (reader1.Read())
            {
                numProcessed++;
                if (reader1.Name == "relation")
                {
                    refs = new List<string>();
                }
                if (reader1.Name == "member")
                {
                    refs.Add(reader1.GetAttribute("ref"));
                }
                if (reader1.Name == "tag" && reader1.GetAttribute("k") == "type" && reader1.GetAttribute("v") == "multipolygon")
                {
                    usedInRelation.AddRange(refs);
                }
            }

            XmlReader reader = XmlReader.Create(osmFile);
            while (reader.Read())
            {
                done++;
                Double frac = done / numProcessed;
                // Progress is sent only when the fraction has grown by more than 0.01 since the
                // last report, which limits it to about a hundred messages.
                if (frac - lastDone > 0.01)
                {
                    RaiseProgressMessage(frac, "Reading OSM");
                    lastDone = frac;
                }

                // Only start elements are handled, so a feature stays open until the next node,
                // way or relation, or until an unrecognised element closes it.
                if (reader.IsStartElement())
                {
                    if (reader.Name == "node")
                    {
                        // The previous feature is complete once a new node begins, so it is handed
                        // on before currentFeature is replaced.
                        AddCurrentFeature(cells, currentFeature, osmFile);
                        featureIsOpen = true;
                        currentFeature = new OSMFeature();

                        // The node's own id becomes its single node reference, which MakeFeature
                        // treats as a point candidate; the ID property is not set for nodes.
                        String id = reader.GetAttribute("id");
                        currentFeature.Nodes.Add(id);
                        Double lat = Convert.ToDouble(reader.GetAttribute("lat"), CultureInfo.InvariantCulture);
                        Double lon = Convert.ToDouble(reader.GetAttribute("lon"), CultureInfo.InvariantCulture);
                        Vector3d nodeCoord = new Vector3d(lon, lat, 0.0);

                        // Nodes outside the box are not stored, so any way referencing one fails
                        // its lookup in MakeFeature and is dropped whole. Dictionary.Add throws on
                        // a repeated node id.
                        if (applyBoundingBox == false || boundingBox.IsInside(nodeCoord))
                        {
                            nodes.Add(id, nodeCoord);
                        }
                    }
                    else if (reader.Name == "way")
                    {
                        AddCurrentFeature(cells, currentFeature, osmFile);
                        featureIsOpen = true;
                        currentFeature = new OSMFeature();
                        currentFeature.ID = reader.GetAttribute("id");
                    }
                    else if (reader.Name == "nd" && featureIsOpen)
                    {
                        currentFeature.Nodes.Add(reader.GetAttribute("ref"));
                    }
                    else if (reader.Name == "tag" && featureIsOpen)
                    {
                        currentFeature.Tags.Add(reader.GetAttribute("k"), reader.GetAttribute("v"));
                    }
                    else if (reader.Name == "relation")
                    {
                        AddCurrentFeature(cells, currentFeature, osmFile);
                        featureIsOpen = true;
                        currentFeature = new OSMFeature();
                    }
                    else if (reader.Name == "member")
                    {
                        String refID = reader.GetAttribute("ref");
                        // A member listed twice in one relation keeps its first role.
                        if (!currentFeature.Relations.ContainsKey(refID))
                        {
                            currentFeature.Relations.Add(reader.GetAttribute("ref"), reader.GetAttribute("role"));
                        }
                    }
                    else
                    {
                        featureIsOpen = false;
                    }
                }
                
            }
            // The last feature has no following element to trigger its hand-off, so it is added
            // here.
            AddCurrentFeature(cells, currentFeature, osmFile);
            reader.Close();
        }

        /// <summary>
        /// Routes a finished feature. A relation's pieces from MakeMultiPolygon are added without
        /// an acceptance check or file attribute. Other features are built if accepted or needed by
        /// a relation, then either stored in relationFeatures or added to cells[0].
        /// </summary>
        private void AddCurrentFeature(List <GridCell> cells, OSMFeature currentFeature, String osmFile)
        {
            if (currentFeature != null)
            {
                BaseFeature feat = null;
                // Only relation elements fill Relations, so this branch handles relations.
                if (currentFeature.Relations.Count > 0)
                {
                    List<PolygonFeature> polyItems = MakeMultiPolygon(currentFeature);
                    foreach (PolygonFeature p in polyItems)
                    {
                        cells[0].Features.Add(p);
                    }
                }
                else
                {
                    Boolean accept = IsFeatureAccepted(currentFeature);
                    // A way that is a multipolygon member is built even when its own tags are not
                    // accepted, because the relation needs its geometry.
                    if (accept || usedInRelation.Contains(currentFeature.ID))
                    {
                        feat = MakeFeature(currentFeature);
                    }
                    if (feat != null)
                    {
                        AddFromFileAttribute(feat, osmFile);
                        if (usedInRelation.Contains(currentFeature.ID))
                        {
                            // Dictionary.Add throws if the same way id is stored twice.
                            relationFeatures.Add(currentFeature.ID, feat);
                        }
                        else
                        {
                            cells[0].Features.Add(feat);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Members resolve only if their way was stored in relationFeatures earlier in the file;
        /// missing members and roles other than outer or inner are skipped. Each inner ring is
        /// subtracted from every current piece in turn: one outer and two inners gives the outer
        /// minus the first inner, then each resulting piece minus the second. Inner rings whose own
        /// tags are accepted are then returned as features too.
        /// </summary>
        private List<PolygonFeature> MakeMultiPolygon(OSMFeature currentFeature)
        {
            List<PolygonFeature> polyFeatures = new List<PolygonFeature>();
            List<PolygonFeature> innerFeatures = new List<PolygonFeature>();
            foreach (KeyValuePair<String, String> item in currentFeature.Relations)
            {

                String role = item.Value;
                if (role == "outer")
                {
                    PolygonFeature feat;
                    if (relationFeatures.ContainsKey(item.Key))
                    {
                        feat = relationFeatures[item.Key] as PolygonFeature;
                        polyFeatures.Add(feat);
                    }
                }
                else if (role == "inner")
                {
                    if (relationFeatures.ContainsKey(item.Key))
                    {
                        PolygonFeature feat = relationFeatures[item.Key] as PolygonFeature;
                        innerFeatures.Add(feat);
                    }
                }
            }
            foreach (PolygonFeature innerFeature in innerFeatures)
            {
                List<PolygonFeature> newFeatures = new List<PolygonFeature>();
                foreach (PolygonFeature feat in polyFeatures)
                {
                    newFeatures.AddRange(feat.SubtractInnerPolygon(innerFeature));
                }
                polyFeatures = newFeatures;
            }
            foreach (PolygonFeature innerFeature in innerFeatures)
            {
                if (IsFeatureAccepted(innerFeature))
                {
                    polyFeatures.Add(innerFeature);
                }
            }
           
            return polyFeatures;
        }

        /// <summary>
        /// A single node reference with any tag other than source or created_by becomes a point; a
        /// single reference with only those tags, or none, yields null. Otherwise a landuse,
        /// natural, building or area key, or membership in a multipolygon, makes a polygon, and
        /// anything else becomes a line.
        /// </summary>
        private BaseFeature MakeFeature(OSMFeature currentFeature)
        {
            BaseFeature newFeat = null;
            
            if (currentFeature.Nodes.Count == 1)
            {
                foreach (String t in currentFeature.Tags.Keys)
                {
                    if (t != "source" && t != "created_by")
                    {
                        newFeat = new PointFeature();
                        break;
                    }
                }
            }
            else if (currentFeature.Tags.ContainsKey ("landuse") || currentFeature.Tags.ContainsKey ("natural") || currentFeature.Tags.ContainsKey ("building") || currentFeature.Tags.ContainsKey ("area") || usedInRelation.Contains(currentFeature.ID))
            {
                newFeat = new PolygonFeature();
            }
            else
            {
                newFeat = new LineFeature();
            }
            // If any referenced node is missing from the table, because it lay outside the box or
            // was not yet read, the whole feature is discarded by returning null; otherwise the
            // tags are copied as attributes.
            if (newFeat != null)
            {
                foreach (String s in currentFeature.Nodes)
                {
                    if (nodes.ContainsKey(s))
                    {
                        newFeat.AddVertex(nodes[s].Clone());
                    }
                    else
                    {
                        return null;
                    }
                }
                AddTags(currentFeature, newFeat);
            }
            return newFeat;
        }

        /// <summary>
        /// Acceptance checks tag keys only, not values, and "*" in the list accepts every feature.
        /// With "building;landuse", a way tagged building=yes passes and one tagged only
        /// highway=residential does not.
        /// </summary>
        private Boolean IsFeatureAccepted(OSMFeature currentFeature)
        {
            Boolean result = acceptedTags.Contains("*");
            foreach (String tag in acceptedTags)
            {
                if (currentFeature.Tags.ContainsKey(tag))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same rule to the attributes of an already built feature; MakeMultiPolygon
        /// uses it for inner rings, whose tags AddTags copied as attributes.
        /// </summary>
        private Boolean IsFeatureAccepted(BaseFeature currentFeature)
        {
            Boolean result = acceptedTags.Contains("*");
            foreach (String tag in acceptedTags)
            {
                if (currentFeature.HasAttribute(tag))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private static void AddTags(OSMFeature currentFeature, BaseFeature feat)
        {
            foreach (KeyValuePair<String, String> tag in currentFeature.Tags)
            {
                feat.AddAttribute(tag.Key, tag.Value);
            }
        }
    }
}
