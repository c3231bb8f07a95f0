using System;
using System.Collections.Generic;

using EvviRex.Utils;
using EvviRex.ObjectModel3D;
using EvviRex.Autogen;

namespace EvviRex.scenProc
{
	/// <summary>
	/// Holds the features, 3D model, autogen tile and materials for one area of the grid.
	/// </summary>
	public class GridCell
	{
		#region Private variables

		readonly BoundingBox extends;
		readonly List<BaseFeature> features;
		readonly ObjectModel objectModel;
		readonly Dictionary<string, MaterialDef> materials;
		readonly AGNTile autogenTile;

		#endregion
		#region Constructore

		/// <summary>
		/// Constructor
		/// </summary>
		public GridCell()
		{
			features      = new List<BaseFeature>();
			objectModel   = new ObjectModel();
			autogenTile   = new AGNTile();
			materials     = new Dictionary<string, MaterialDef>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="bbox">The extends of the cell</param>
		public GridCell(BoundingBox bbox)
			: this()
		{
			extends     = bbox;
		}
		#endregion

        #region Public methods

		/// <summary>
		/// Check if the feature overlaps the cell/extends
		/// </summary>
		/// <param name="feat">Feature to check</param>
		/// <returns>True if the feature overlaps the cell</returns>
		public bool FeatureIsWithinExtends(BaseFeature feat)
		{
			// Overlap is enough; a feature can be counted in several cells.
			if (extends.Overlaps(feat.GetBoundingBox()))
			{
				return(true);
			}
			return(false);
		}

		/// <summary>
		/// Returns a bounding-box surrounding all features in the gridcell
		/// </summary>
		/// <returns>The bounding box</returns>
		public BoundingBox GetBoundingBox()
		{
			BoundingBox bbox = new BoundingBox();
			foreach (BaseFeature feature in features)
			{
				bbox += feature.GetBoundingBox();
			}
			return(bbox);
		}

		/// <summary>
		/// The features within the cell
		/// </summary>
		public List<BaseFeature> Features
		{
			get
			{
				return features;
			}
		}

		/// <summary>
		/// The object model of the cell
		/// </summary>
		public ObjectModel ObjectModel
		{
			get
			{
				return(objectModel);
			}
		}

		/// <summary>
		/// The autogen tile of the cell
		/// </summary>
		public AGNTile  AutogenTile
		{
			get
			{
				return(autogenTile);
			}
		}

		/// <summary>
		/// The extends/bounding box of the cell
		/// </summary>
		public BoundingBox  Extends
		{
			get
			{
				return(extends);
			}
		}

		/// <summary>
		/// Returns a list of the names of all attributes used in
		/// all the features in the cell
		/// </summary>
		/// <returns></returns>
		internal List<string> GetAttributeList()
		{
			List<string> attributes = new List<string>();
			foreach (BaseFeature feature in features)
			{
				foreach (string attribute in feature.GetAttributes())
				{
					if (!attributes.Contains(attribute))
					{
						attributes.Add(attribute);
					}
				}
			}
			return(attributes);
		}

		/// <summary>
		/// Rules are separated by ';' and all must match. With a two-character operator such as
		/// "!=" or "&lt;=" the value is taken from the part after it. A rule without an operator
		/// makes ruleParts[1] throw.
		/// </summary>
		private static List<FilterRule> ParseFilterRules(string filter)
		{
			// Split the filter string into rules
			List<FilterRule> rules = new List<FilterRule>();
			string[] filterRules = filter.Split(';');
			// for each rule
			foreach (string rule in filterRules)
			{
				FilterRule newFilterRule = new FilterRule();
				rules.Add(newFilterRule);
				// Get the attribute name and the value to check for
				string[] ruleParts = rule.Split('>', '<', '!', '=');
				newFilterRule.Attribute = ruleParts[0].Trim();
				newFilterRule.Value     = ruleParts[ruleParts.Length > 2 ? 2 : 1].Trim();
				if (rule.Contains("="))
				{
					newFilterRule.Operator = FilterOperator.Equal;
				}
				if (rule.Contains("!"))
				{
					newFilterRule.Operator = FilterOperator.NotEqual;
				}
				// Later checks override earlier ones, so a rule with both '>' and '=' ends up as
				// Greater.
				if (rule.Contains(">"))
				{
					newFilterRule.Operator = FilterOperator.Greater;
				}
				if (rule.Contains("<"))
				{
					newFilterRule.Operator = FilterOperator.Smaller;
				}
			}
			return(rules);
		}

		/// <summary>
		/// Returns a list of features that match the given filter
		/// </summary>
		/// <param name="filter">The filter to test against</param>
		/// <returns>A list of all features that matched the filter</returns>
		internal List<BaseFeature> FilteredFeatures(string filter)
		{
			if (filter == "*")
			{
				// "*" returns the cell's own list, not a copy; callers that change the result
				// change the cell.
				return(features);
			}
			List<BaseFeature> filteredFeatures = new List<BaseFeature>();
			List<FilterRule> rules = ParseFilterRules(filter);
			// for each feature
			foreach (BaseFeature feat in features)
			{
				bool featurePassedFilters = true;
				// check for each rule if the attribute has
				// the correct value (accord. to operator)
				foreach (FilterRule rule in rules)
				{
					if (!rule.Matches(feat))
					{
						featurePassedFilters = false;
						break;
					}
				}
				if (featurePassedFilters)
				{
					filteredFeatures.Add(feat);
				}
			}
			return(filteredFeatures);
		}

		/// <summary>
		/// Adds a new material to the cell
		/// </summary>
		/// <param name="name">The unique name of the material</param>
		/// <param name="texture">The texture to use for the material</param>
		/// <param name="mappingCenter">The center of the texture</param>
		/// <param name="mappingWidth">The width of the texture</param>
		public void AddMaterialDef(string name, string texture, double mappingCenter, double mappingWidth)
		{
			MaterialDef matDef = new MaterialDef(name, texture, mappingCenter, mappingWidth);
			// Names must be unique per cell; adding a name twice throws.
			materials.Add(name, matDef);
		}

		/// <summary>
		/// Returns the given material
		/// </summary>
		/// <param name="name">The material name to fetch</param>
		/// <returns>The material definition with the given name. null, if not found</returns>
		public MaterialDef GetMaterialDef(string name)
		{
			if (materials.ContainsKey(name))
			{
				return(materials[name]);
			}
			return(null);
		}

		/// <summary>
		/// Copies the material definitions from another cell
		/// </summary>
		/// <param name="cell">The cell to copy them from</param>
		public void CopyMaterialDefs(GridCell cell)
		{
			foreach(KeyValuePair<string, MaterialDef> pair in cell.materials)
			{
				// The same MaterialDef objects are shared, and a name already present here throws.
				this.materials.Add(pair.Key, pair.Value);
			}
		}

		#endregion
	}
}
