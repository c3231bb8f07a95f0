using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using EvviRex.Utils;
using EvviRex.ObjectModel3D;

namespace EvviRex.scenProc
{
	/// <summary>
	/// Removes lines whose every vertex lies within 0.02 of some polygon vertex, so a line matches
	/// even if its vertices follow the polygon in another order or use only part of the edge.
	/// </summary>
	public class FilterLineOnPolygon : ProcStep
	{
		public FilterLineOnPolygon()
		{
		}

		/// <summary>
		/// Returns the name of the scenProc step
		/// </summary>
		/// <returns>The scenProc name of the step</returns>
		public override string Name()
		{
			return("FILTERLINEONPOLYGON");
		}

		/// <summary>
		/// Returns a line of text showing an example for the step
		/// </summary>
		/// <returns>The a text describing how to use the step</returns>
		public override string SampleLine()
		{
			return("FILTERLINEONPOLYGON");
		}

		/// <summary>
		/// Returns a line describing the step
		/// </summary>
		/// <returns></returns>
		public override string DescriptionText()
		{
			return("Remove all line features that match exactly with the edge of a polygon");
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
			return(0);
		}

		/// <summary>
		/// The minimum number if attributes needed to perform the step
		/// </summary>
		/// <returns>The maximum number of attributes</returns>
		public override int MaximumAttributes()
		{
			return(0);
		}

		/// <summary>
		/// Gets the type the attribute in the attributeNum position should have
		/// </summary>
		/// <param name="attributeNum">The attribute number</param>
		/// <returns>The expected type</returns>
		public override AttributeType GetAttributeType(int attributeNum)
		{
			return(AttributeType.None);
		}

		/// <summary>
		/// Performs the step
		/// </summary>
		/// <param name="cells">The list of all grid cells to process</param>
		/// <param name="arguments">No argument</param>
		public override void Process(List<GridCell> cells, string[] arguments)
		{
			RaiseEventLogMessage("Filtering out lines that are on polygons...", Interfaces.EventLogLevel.Information);
			int featsBefore = 0;
			int featsAfter  = 0;
			foreach (GridCell cell in cells)
			{
				featsBefore += cell.Features.Count;
				List<BaseFeature> lineFeats = cell.FilteredFeatures("FTYPE=LINE");
				List<BaseFeature> polyFeats = cell.FilteredFeatures("FTYPE=POLYGON");
				// Removal waits until the loops end, because lineFeats comes from the same feature
				// list being changed.
				List<BaseFeature> removeFeats = new List<BaseFeature>();
				foreach (BaseFeature line in lineFeats)
				{
					foreach (BaseFeature poly in polyFeats)
					{
						if (FeaturesMatch(line, poly))
						{
							removeFeats.Add(line);
							// One matching polygon is enough to remove a line.
							break;
						}
					}
				}
				foreach (BaseFeature feature in removeFeats)
				{
					cell.Features.Remove(feature);
				}
				featsAfter  += cell.Features.Count;
			}
			RaiseEventLogMessage(String.Format("Reduced amount of features from {0} to {1}", featsBefore, featsAfter), Interfaces.EventLogLevel.Information);
		}

		#region Private methods

		private static bool FeaturesMatch(BaseFeature line, BaseFeature poly)
		{
			// The bounding box test is a cheap rejection before the per-vertex distance checks.
			if (line.GetBoundingBox().Overlaps(poly.GetBoundingBox()))
			{
				for (int i = 0; i < line.NumberOfVertices(); i++)
				{
					if (!VertexOnPolygon(poly, line.GetVertex(i)))
					{
						return(false);
					}
				}
				return(true);
			}
			return(false);
		}

		private static bool VertexOnPolygon(BaseFeature poly, Vector3d vertex)
		{
			for (int i = 0; i < poly.NumberOfVertices(); i++)
			{
				// Points are compared by distance, with 0.02 as tolerance in the feature
				// coordinate units, not by exact equality.
				if ((poly.GetVertex(i) - vertex).Length() < 0.02)
				{
					return(true);
				}
			}
			return(false);
		}
		#endregion
	}
}
