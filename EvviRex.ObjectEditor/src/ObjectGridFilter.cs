using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
    {
    public class ObjectGridFilter
        {
        private ObjectModel currentObject;

        public ObjectGridFilter(ObjectModel obj)
            {
            currentObject = obj;
            }

        public List<ObjectModel> GridFilterObject(double size)
            {
            BoundingBox box = currentObject.GetBoundingBox();
            //We don't mind when for instance maz.x == 0 and max.x == 100.
            //This results in an empty column of models, but this is more efficiant than requiring approximations. 
            //Furthermore, since the triangle midpoint is used to deside its model admission, the final objects won't have too many faces in it. 
            int xStart = (int)Math.Floor(box.min.x / size);
            int xEnd = (int)Math.Floor(box.max.x / size);
            int yStart = (int)Math.Floor(box.min.y / size);
            int yEnd = (int)Math.Floor(box.max.y / size);
            
            // Both ends are inclusive; with min 0, max 100 and size 10 there are 11 columns, the
            // last one empty.
            int xCount = xEnd - xStart + 1;
            int yCount = yEnd - yStart + 1;

            ObjectModel[,] objectGrid = new ObjectModel[xCount, yCount];
            ModelPart[,] partGrid = new ModelPart[xCount, yCount];

            //Create empty models
            for (int x = 0; x < xCount; x++)
                {
                for (int y = 0; y < yCount; y++)
                    {
                    objectGrid[x, y] = new ObjectModel();
                    }
                }

            //Add all triangles to the correct model
            foreach (ModelPart part in currentObject.ModelPartList)
                {
                for (int x = 0; x < xCount; x++)
                    {
                    for (int y = 0; y < yCount; y++)
                        {
                        // Each cell gets a part with this material, so faces keep their material
                        // after tiling.
                        partGrid[x, y] = objectGrid[x, y].GetPart(objectGrid[x, y].RootNode, part.Material);
                        }
                    }

                foreach (Triangle face in part.TriangleList)
                    {
                    BoundingBox bBox = face.GetBoundingBox();
                    // The triangle's bounding box centre picks the cell, so a face crossing a cell
                    // edge goes to exactly one tile.
                    int xIndex =(int)Math.Floor(bBox.Center.x / size) - xStart;
                    int yIndex = (int)Math.Floor(bBox.Center.y / size) - yStart;
                    partGrid[xIndex, yIndex].TriangleList.Add(face);
                    }
                }

            //Optimize all models
            foreach (ObjectModel obj in objectGrid)
                {
                // Empty cells are still returned as models after optimizing.
                obj.OptimizeSceneGraph(true, true, true, true, true);
                }

            List<ObjectModel> modelList = new List<ObjectModel>();
            foreach (ObjectModel obj in objectGrid)
                {
                modelList.Add(obj);
                }
            return modelList;
            }
        }
    }
