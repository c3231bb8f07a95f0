/*
 * Reads a DXF text file as pairs of lines (group code, then value), groups those pairs into entity
 * objects, and then turns the entities on the chosen layers into features in the first grid cell.
 * Process takes its options from the arguments, builds the layer filter and passes the projection
 * string to InitProjections. It then runs ParseDxfFile, which fills the features list through
 * AddDxfCommand and the shared currentFeature, and after that ProcessDxfFeatures. Block
 * definitions are collected in blockDict while the entities are walked in file order, and each
 * insert adds reprojected copies of a block's geometries, so a block must come before any insert
 * that uses it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;

using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectWriter;
using EvviRex.Coordinates;

#endregion


namespace EvviRex.scenProc
{
    public class ImportDXF : GenericImporter
    {
        /// <summary>
        /// Set to true whenever a fourth argument is given, whatever its text; it is handed to
        /// GetGeometries for every accepted entity.
        /// </summary>
        bool polylineAsPolygon = false;
        bool acceptAllLayers;
        /// <summary>
        /// Entity that incoming group-code pairs are appended to; it is null after CreateDxfFeature
        /// gave no entity, so those pairs are dropped until the next entity starts.
        /// </summary>
        DxfFeature currentFeature;
        List<DxfFeature> features;
        List<string> acceptedLayersList;
        /// <summary>
        /// Block name mapped to the geometries of that block's definition, stored with the negated
        /// base point; it is filled and read within one ProcessDxfFeatures pass.
        /// </summary>
        Dictionary<string, List<BaseFeature>> blockDict;

        /// <summary>
        /// File name without its folder, passed to AddFromFileAttribute for every feature this
        /// importer creates.
        /// </summary>
        string fromFile;

        public ImportDXF()
        {            

        }

        public override string Name()
        {
            return "IMPORTDXF";
        }

        public override string SampleLine()
        {
            return Name() + "|filename|proj|layers|polylineAsPolygon";
        }

        public override string DescriptionText()
        {
            return "Import the given DXF file. Only the layers specified will" + Environment.NewLine +
                "be imported. Multiple layers are seperated by ;, * can be" + Environment.NewLine +
                "used for all layers. The projection used by the features" + Environment.NewLine +
                "is specified as a Proj4 string. The last parameter is optional" + Environment.NewLine +
                "when a value is specified for it, polylines will be imported as" + Environment.NewLine +
                "polygons, else they will be imported as lines";
        }

        public override void Clean()
        {
            currentFeature = null;
            features = null;
            acceptedLayersList = null;
            acceptAllLayers = false;
        }
        public override int MinimumAttributes()
        {
            return 3;
        }

        public override int MaximumAttributes()
        {
            return 4;
        }

        /// <summary>
        /// Validate checks that position 0 names an existing file and position 1 is a projection
        /// string; the layer list and the optional fourth argument are accepted as they are.
        /// </summary>
        public override AttributeType GetAttributeType(int attributeNum)
        {
            switch (attributeNum)
            {
                case 0: return AttributeType.Filename;
                case 1: return AttributeType.Projection;
                case 2: return AttributeType.String;
                case 3: return AttributeType.Any;
            }
            return AttributeType.None;
        }

        public override void Process(List<GridCell> cells, string[] arguments)
        {
            string dxfFile = arguments[0];
            fromFile = Path.GetFileName(dxfFile);

            string proj = arguments[1];

            string acceptedLayers = arguments[2];

            if (arguments.Length > 3)
            {
                //as long as there are more arguments, assume that they transform polyline to polygon
                polylineAsPolygon = true;
            }

            // The layer filter must exist before ProcessDxfFeatures reads it, and the whole file
            // is parsed before any block or insert is resolved.
            ParseAcceptedLayers(acceptedLayers);
            InitProjections(proj);
            RaiseEventLogMessage(String.Format("Parsing DXF file {0}", dxfFile), EventLogLevel.Information); 

            ParseDxfFile(dxfFile);

            RaiseEventLogMessage("Processing DXF features...", EventLogLevel.Information);
            ProcessDxfFeatures(cells);
 
  
        }

        /// <summary>
        /// "*" accepts every layer; anything else is split on ';' into exact, case-sensitive names,
        /// so "ROADS;BUILDINGS" gives two entries and a trailing ';' adds an empty name.
        /// </summary>
        private void ParseAcceptedLayers(string acceptedLayers)
        {
            acceptedLayersList = new List<string>();
            if (acceptedLayers == "*")
            {
                acceptAllLayers = true;
            }
            else
            {
                acceptAllLayers = false;

                string[] layers = acceptedLayers.Split(new char[] { ';' });
                foreach(string l in layers)
                {
                    acceptedLayersList.Add(l);
                }
            }
        }

        /// <summary>
        /// Walks the entities once in file order and tracks whether it is inside a BLOCK to ENDBLK
        /// section; all output goes into cells[0].
        /// </summary>
        private void ProcessDxfFeatures(List<GridCell> cells)
        {
            EnsureAtLeastOneCell(cells);
            GridCell mainCell = cells[0];

            blockDict = new Dictionary<string, List<BaseFeature>>();
            List<BaseFeature> currentBlock = null;
            bool insideBlockDefinition = false;


            Vector3d basePoint = null;

            //iterate over the features and create the geometries
            int reportedProgress = 0;
            int index = 0;
            foreach (DxfFeature feature in features)
            {
                index++;
                // Progress is reported after each run of more than 100000 entities, as the
                // fraction of the entity list already walked.
                if (reportedProgress + 100000 < index)
                {
                    RaiseProgressMessage(Convert.ToDouble(index) / Convert.ToDouble(features.Count), "Importing DXF");
                    reportedProgress = index;
                }


                //detect if we start a block definition
                if (feature is DxfBlock)
                {
                    DxfBlock block = feature as DxfBlock;
                    insideBlockDefinition = true;
                    currentBlock = CreateBlock(block.GetBlockName());
                    basePoint = block.GetBasePoint();
                }
                if (feature is DxfEndBlk)
                {
                    insideBlockDefinition = false;
                }

                // Inserts are expanded whatever their own layer is, because this test comes before
                // the layer filter.
                if (feature is DxfInsert)
                {
                    //add a copy of all the block components to the list
                    DxfInsert dp = feature as DxfInsert;
                    string blockName = dp.GetBlockName();
                    Vector3d offset = dp.GetOffset();
                    double rotation = dp.GetRotationAngle();
                    Vector3d scale = dp.GetScale();

                    // The indexer throws KeyNotFoundException for a block name that was not
                    // defined earlier in the file.
                    foreach (BaseFeature f in blockDict[blockName])
                    {
                        // The copy applies rotation and then offset; LineFeature and PointFeature
                        // ignore the scale, and only PolygonFeature applies it. The copy is placed
                        // in the file's coordinates before it is reprojected.
                        BaseFeature copy = f.Copy(offset, rotation, scale);
                        copy.Optimize();
                        ReProjectFeature(copy);
                        AddFromFileAttribute(copy,fromFile);
                        mainCell.Features.Add(copy);
                    }
 

                }
                else if (acceptAllLayers == true || acceptedLayersList.Contains(feature.GetLayer()))
                {
                    // Entities inside a block definition pass the same layer filter, so a block
                    // keeps only geometry from accepted layers.
                    List<BaseFeature> featureList = feature.GetGeometries(polylineAsPolygon);
                    //if we are in defining a block, then add the geometries to the current block

                    if (insideBlockDefinition == true)
                    {
                        // Block members are stored unoptimized and unprojected; each insert
                        // optimizes and reprojects its own copy instead.
                        foreach (BaseFeature f in featureList)
                        {
                            currentBlock.Add(f.Copy(-1.0 * basePoint));
                        }
                    }
                    else
                    {
                        foreach (BaseFeature f in featureList)
                        {
                            //make sure the features are optimized (has to be done after the -1.0*basepoint)
                            f.Optimize();

                            // Only features placed directly are reprojected here, after Optimize.
                            ReProjectFeature(f);
                            //add features to the main cell
                            AddFromFileAttribute(f,fromFile);
                            mainCell.Features.Add(f);
                        }

                    }
                }
            }

            // index counts every entity in the list, including block markers, inserts and entities
            // on rejected layers.
            RaiseEventLogMessage(String.Format("Created {0} geometries out of {1} features", mainCell.Features.Count, index), EventLogLevel.Information);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the same block name is defined twice in one
        /// file.
        /// </summary>
        private List<BaseFeature> CreateBlock(string blockName)
        {
            List<BaseFeature> newBlock = new List<BaseFeature>();
            blockDict.Add(blockName, newBlock);
            return newBlock;
        }

        /// <summary>
        /// Reads two lines at a time, so a value line must follow every group code line. A code
        /// line such as " 10" parses because Convert.ToInt32 allows surrounding spaces, while a
        /// non-numeric code throws FormatException and ends the import.
        /// </summary>
        private void ParseDxfFile(string filename)
        {
            features = new List<DxfFeature>();

            //read line per line
            using (StreamReader stream = new StreamReader(filename))
            {
                long reportPosition = 0;
                while (stream.EndOfStream == false)
                {

                    // Position belongs to the underlying stream, which runs ahead of the lines
                    // read because StreamReader buffers, so the fraction is approximate; a report
                    // comes roughly every 100000 bytes.
                    if (reportPosition + 100000L < stream.BaseStream.Position)
                    {
                        RaiseProgressMessage(Convert.ToDouble(stream.BaseStream.Position) / Convert.ToDouble(stream.BaseStream.Length), "Reading DXF file");
                        reportPosition = stream.BaseStream.Position;
                    }


                    DxfCommand tempCommand = new DxfCommand();
                    tempCommand.Id = Convert.ToInt32(stream.ReadLine());
                    tempCommand.Value = stream.ReadLine().Trim();

                    AddDxfCommand(tempCommand);
   
                }

                stream.Close();
            }
            
        }

        /// <summary>
        /// Group code 0 starts a new entity, except VERTEX, whose pairs stay with the enclosing
        /// polyline entity. For example, the pair 0/LINE creates a feature and is itself added to
        /// it, and a following 8/ROADS is appended to that same feature.
        /// </summary>
        private void AddDxfCommand(DxfCommand dxf)
        {
            //if a new feature starts, then create a new one and add it to the list
            //else add the command to the curent feature

            if (dxf.Id == 0 && dxf.Value != "VERTEX")
            {
                //else if we are parsing a new feature, create a new one and add it to the list
                currentFeature = DxfFeature.CreateDxfFeature(dxf.Value);

                // When CreateDxfFeature gives null, nothing is listed and currentFeature stays
                // null, so the following pairs are skipped until the next group code 0.
                if (currentFeature != null)
                    features.Add(currentFeature);
            }
            
            //once the appropriate feature is created, then simply add our command
            if (currentFeature != null)
            {
                currentFeature.AddCommand(dxf);
            }

        }


    }


}
