/*
 * Keeps the attribute map that processing steps read and write for a feature, and works out nine
 * more attributes from the geometry a subclass supplies. Subclasses provide the vertices, area,
 * bounding box and minimum-area polygon. The computed values turn degree lengths into metres with
 * a factor based on the latitude of the bounding-box centre. GetAttribute returns a stored value
 * first and only falls back to computing one, so a stored attribute with a computed name hides the
 * value derived from the geometry.
 */
using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Coordinates;

namespace EvviRex.scenProc
{
	public abstract class BaseFeature
	{
		/// <summary>
		/// Holds only stored attributes; computed categories are never written here by this class.
		/// </summary>
		private readonly Dictionary<string,string> attributes;
		
		public abstract BoundingBox GetBoundingBox();
		public abstract Polygon GetMinimumAreaPolygon();
		public abstract double GetArea();
		public abstract int NumberOfVertices();
		public abstract void AddVertex(Vector3d pos);
		public abstract Vector3d GetVertex(int index);
		public abstract void Optimize();
		public abstract BaseFeature Copy(Vector3d offset, double rotation, Vector3d scale);
		
		public BaseFeature()
		{
			attributes = new Dictionary<string, string>();
		}
		
		/// <summary>
		/// Copies with no rotation and unit scale, so only the offset moves the feature.
		/// </summary>
		public BaseFeature Copy(Vector3d offset) {
			return Copy(offset, 0, new Vector3d(1, 1, 1));
		}
		
		public void AddAttribute(string category, string value) {
			AddAttribute(category, value, false);
		}
		
		/// <summary>
		/// A new category is stored as given. An existing one is overwritten when singleValue is
		/// true and extended otherwise: adding "B" to "A" gives "A;B". Once set, FTYPE never
		/// changes, whichever flag is passed.
		/// </summary>
		public void AddAttribute(string category, string value, bool singleValue) {
			if (!HasAttribute(category)) {
				attributes.Add(category, value);
			} else if (category != "FTYPE") {
				if (singleValue) {
					attributes[category] = value;
				} else {
					attributes[category] = attributes[category] + ";" + value;
				}
			}
		}
		
		internal void RemoveAttribute(string category) {
			if (HasAttribute(category)) {
				attributes.Remove(category);
			}
		}
		
		/// <summary>
		/// Lists the same nine categories that GetSpecialAttributes can compute.
		/// </summary>
		internal bool IsSpecialCategory(string category) {
			if (category == "FNUMVERT" || category == "FMINSIDE" || category == "FAREA" || category == "FAREARAT" || category == "FLENGTH" || category == "FWIDTH" || category == "FNUMPERPANG" || category == "FNUMNOTPAR" || category == "FCONVEX")
				return true;
			
			return false;
		}
		
		internal bool HasAttribute(string category) {
			return attributes.ContainsKey(category);
		}
		
		/// <summary>
		/// Multiplies lengths measured in degrees, averaging full scale with the cosine of the
		/// centre latitude: at latitude 0 it is 111120, and at 60 it is 111120 × 0.75 = 83340. The
		/// bounding box is worked out again on every read.
		/// </summary>
		private double deg2m {
			get {
				BoundingBox box = GetBoundingBox();
				Vector3d center = box.Center;
				return 111120 * (0.5 * Math.Cos(center.y * Math.PI / 180) + 0.5);
			}
		}
		
		/// <summary>
		/// Projects the vertices onto a flat plane around vertex 0. For each vertex it measures the
		/// turn from the edge leaving it to the next edge, brought into the range -180 to 180,
		/// giving one angle per vertex.
		/// </summary>
		private List<double> GetAnglesList() {
			CoordinateConverter converter = new CoordinateConverter();
			List<double> angles = new List<double>();
			
			for (int i=0; i<NumberOfVertices(); i++) {
				Vector3d p1 = converter.LatLongWGS84toFlatEarthXY(GetVertex(i), GetVertex(0));
				Vector3d p2 = converter.LatLongWGS84toFlatEarthXY(GetVertex(i + 1), GetVertex(0));
				Vector3d p3 = converter.LatLongWGS84toFlatEarthXY(GetVertex(i + 2), GetVertex(0));
				
				Vector3d dir1 = p2 - p1;
				Vector3d dir2 = p3 - p2;
				
				double angle = dir1.AngleWith(dir2);
				if (angle > 180)
					angle -= 360;
				if (angle < -180)
					angle += 360;
				
				angles.Add(angle);
			}
			
			return angles;
		}
		
		/// <summary>
		/// Sorts edge directions into parallel groups and counts the edges in each. Each direction
		/// is normalized and flipped when it points away from the (1,1) reference, so opposite
		/// edges of a rectangle fall into the same group.
		/// </summary>
		private Dictionary<Vector3d,int> GetParallelDict() {
			CoordinateConverter converter = new CoordinateConverter();
			Vector3d refDir = new Vector3d(1, 1, 0);
			refDir.Normalize();
			
			Dictionary<Vector3d,int> parallelDict = new Dictionary<Vector3d, int>();
			
			for (int i=0; i<NumberOfVertices(); i++) {
				Vector3d p1 = converter.LatLongWGS84toFlatEarthXY(GetVertex(i), GetVertex(0));
				Vector3d p2 = converter.LatLongWGS84toFlatEarthXY(GetVertex(i + 1), GetVertex(0));
				
				Vector3d dir = p2 - p1;
				dir.Normalize();
				if (dir.Dot(refDir) < 0)
					dir.Flip();
				
				bool found = false;
				scenProcSettings settings = new scenProcSettings();
				foreach (KeyValuePair<Vector3d,int> kvp in parallelDict) {
					// An edge joins the first group whose key is within ParallelDotTolerance; the
					// key stays the direction of that group's first edge.
					if (kvp.Key.Dot(dir) > settings.ParallelDotTolerance) {
						parallelDict[kvp.Key]++;
						found = true;
						break;
					}
				}
				
				if (!found)
					parallelDict.Add(dir, 1);
			}
			
			return parallelDict;
		}
		
		private string GetSpecialAttributes(string category) {
			if (category == "FNUMVERT") {
				return NumberOfVertices().ToString();
			}
			
			if (category == "FMINSIDE") {
				double minSide = double.MaxValue;
				for (int i=0; i<NumberOfVertices(); i++) {
					Vector3d p1 = GetVertex(i);
					Vector3d p2 = GetVertex(i + 1);
					double length = (p2 - p1).Length();
					if (length < minSide)
						minSide = length;
				}
				// minSide is measured in degrees until it is scaled here.
				return (minSide * deg2m).ToString();
			}
			
			if (category == "FAREA") {
				Polygon poly = GetMinimumAreaPolygon();
				// Uses the lengths of the first two edges of the minimum-area polygon, so the
				// result is their product in square metres, not the feature's own area.
				double side1 = poly.GetEdge(0).Line.Length * deg2m;
				double side2 = poly.GetEdge(1).Line.Length * deg2m;
				return (side1 * side2).ToString();
			}
			
			if (category == "FAREARAT") {
				Polygon poly = GetMinimumAreaPolygon();
				double side1 = poly.GetEdge(0).Line.Length * deg2m;
				double side2 = poly.GetEdge(1).Line.Length * deg2m;
				double area = GetArea();
				// GetArea is scaled by deg2m squared to match the sides in metres; a feature whose
				// area equals side1 × side2 gives 1.
				double ratio = area * deg2m * deg2m / (side1 * side2);
				return ratio.ToString();
			}
			
			if (category == "FLENGTH") {
				Polygon poly = GetMinimumAreaPolygon();
				double side1 = poly.GetEdge(0).Line.Length * deg2m;
				double side2 = poly.GetEdge(1).Line.Length * deg2m;
				return Math.Max(side1, side2).ToString();
			}
			
			if (category == "FWIDTH") {
				Polygon poly = GetMinimumAreaPolygon();
				double side1 = poly.GetEdge(0).Line.Length * deg2m;
				double side2 = poly.GetEdge(1).Line.Length * deg2m;
				return Math.Min(side1, side2).ToString();
			}
			
			if (category == "FNUMPERPANG") {
				scenProcSettings settings = new scenProcSettings();
				List<double> angles = GetAnglesList();
				int count = 0;
				foreach (double angle in angles) {
					// A turn counts when its size is within PerpendicularTolerance of 90, so
					// right-angle turns in either direction count.
					if (Math.Abs(Math.Abs(angle) - 90) < settings.PerpendicularTolerance)
						count++;
				}
				return count.ToString();
			}
			
			if (category == "FNUMNOTPAR") {
				Dictionary<Vector3d,int> parallelDict = GetParallelDict();
				int count = 0;
				foreach (KeyValuePair<Vector3d,int> kvp in parallelDict) {
					// Counts groups that hold a single edge, that is edges with no parallel
					// partner.
					if (kvp.Value < 2)
						count++;
				}
				return count.ToString();
			}
			
			if (category == "FCONVEX") {
				List<double> angles = GetAnglesList();
				// After sorting, the first and last angles are the extremes. If their signs match,
				// every turn goes the same way.
				angles.Sort();
				if (Math.Sign(angles[0]) == Math.Sign(angles[angles.Count - 1]))
					return "1";
				return "0";
			}
			
			// Unknown categories yield null.
			return null;
		}
		
		internal string GetAttribute(string category) {
			if (HasAttribute(category)) {
				return attributes[category];
			}
			
			// Special categories are computed again on each call and are not stored.
			return GetSpecialAttributes(category);
		}
		
		internal List<string> GetAttributes() {
			List<string> names = new List<string>();
			foreach (string key in attributes.Keys) {
				names.Add(key);
			}
			return names;
		}
		
		internal void CopyAttributesTo(BaseFeature toFeat) {
			foreach (KeyValuePair<string,string> kvp in attributes) {
				// Goes through AddAttribute without singleValue, so a category the target already
				// has gets this value added after a semicolon, and the target keeps its own FTYPE.
				toFeat.AddAttribute(kvp.Key, kvp.Value);
			}
		}
	}
}
