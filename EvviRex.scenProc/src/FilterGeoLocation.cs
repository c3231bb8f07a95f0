using System;
using System.Collections.Generic;

using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
	/// <summary>
	/// Keeps only features whose every vertex lies strictly inside the given box.
	/// </summary>
	public class FilterGeoLocation : ProcStep
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FilterGeoLocation()
		{
		}

		/// <summary>
		/// Returns the name of the scenProc step
		/// </summary>
		/// <returns>The scenProc name of the step</returns>
		public override string Name()
		{
			return("FILTERGEOLOCATION");
		}

		/// <summary>
		/// Returns a line of text showing an example for the step
		/// </summary>
		/// <returns>The a text describing how to use the step</returns>
		public override string SampleLine()
		{
			return("FILTERGEOLOCATION|xmin|xmax|ymin|ymax");
		}

		/// <summary>
		/// Returns a line describing the step
		/// </summary>
		/// <returns></returns>
		public override string DescriptionText()
		{
			return("Remove all features that are not within the given area");
		}

        /// <summary>
        /// The function that removes any unneeded memory for the step.
        /// </summary>
        public override void Clean()
        {
        }

		/// <summary>
		/// Returns the minimum number of attributes that is needed to perform the step.
		/// </summary>
		/// <returns>The minimum number of attributes</returns>
		public override int MinimumAttributes()
		{
			return(4);
		}

		/// <summary>
		/// The minimum number if attributes needed to perform the step
		/// </summary>
		/// <returns>The maximum number of attributes</returns>
		public override int MaximumAttributes()
		{
			return(4);
		}

		/// <summary>
		/// Gets the type the attribute in the attributeNum position should have
		/// </summary>
		/// <param name="attributeNum">The attribute number</param>
		/// <returns>The expected type</returns>
		public override AttributeType GetAttributeType(int attributeNum)
		{
			switch (attributeNum)
			{
				case 0:
				case 1:
				case 2:
				case 3:
					return(AttributeType.Number);
				default:
					return(AttributeType.None);
			}
		}

		/// <summary>
		/// Performs the step
		/// </summary>
		/// <param name="cells">The list of all grid cells to process</param>
		/// <param name="arguments">The argument list, which should hold xmin, xmax, ymin, ymax
		/// in double values</param>
		public override void Process(List<GridCell> cells, string[] arguments)
		{
			double xmin = Converter.ToDouble(arguments[0]);
			double xmax = Converter.ToDouble(arguments[1]);
			double ymin = Converter.ToDouble(arguments[2]);
			double ymax = Converter.ToDouble(arguments[3]);
			foreach (GridCell cell in cells)
			{
				int featsBefore = cell.Features.Count;
				List<BaseFeature> newFeatures = new List<BaseFeature>();
				foreach (BaseFeature feature in cell.Features)
				{
					bool outsideArea = false;
					for (int i = 0; i < feature.NumberOfVertices(); i++)
					{
						Vector3d vertex = feature.GetVertex(i);
						// The bounds are exclusive: a vertex exactly on xmin, xmax, ymin or ymax
						// counts as outside and drops the feature.
						if (!(vertex.x > xmin && vertex.x < xmax && vertex.y > ymin && vertex.y < ymax))
						{
							outsideArea = true;
						}
					}
					// A feature with no vertices is kept.
					if (!outsideArea)
					{
						newFeatures.Add(feature);
					}
				}
				// The list is rebuilt in place, so anything holding a reference to cell.Features
				// sees the filtered result.
				cell.Features.Clear();
				cell.Features.AddRange(newFeatures);
				int featsAfter = cell.Features.Count;
				RaiseEventLogMessage(String.Format("Filtered features on geo location: {0} of {1} features passed", featsAfter, featsBefore), Interfaces.EventLogLevel.Information);
			}
		}
	}
}
