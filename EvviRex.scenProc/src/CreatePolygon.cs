/*
 * Turns each feature that passes a filter into flat triangles facing upward in its cell's object
 * model, coloured from an R;G;B argument. For each feature it copies the vertices into a polygon
 * and triangulates it. It then adds the triangles to the model part that the cell's object model
 * returns for a material of that colour.
 */
using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.ObjectEditor;
using EvviRex.Utils;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
	class CreatePolygon : ProcStep
	{
		public CreatePolygon()
		{
		}

		#region ProcStep implementation	
		public override string Name() {
			return "CREATEPOLYGON";
		}
		
		public override string SampleLine() {
			return "CREATEPOLYGON|filter|colour";
		}
		
		public override string DescriptionText() {
			return "Create a polygon for all features that match the given filter." + Environment.NewLine + "The colour of hte polygon is specified as R;G;B";
		}
		
		public override void Clean(){
		}
		
		public override int MinimumAttributes() {
			return 2;
		}
		
		public override int MaximumAttributes() {
			return 2;
		}
		
		public override AttributeType GetAttributeType(int attributeNum) {
			switch (attributeNum) {
				case 0 : return AttributeType.Filter; 
				case 1 : return AttributeType.Number3;
				default : return AttributeType.None;
			}
		}
		
		public override void Process(List<GridCell> cells, string[] arguments) {
			string filter = arguments[0];
			string[] colourRGBtxt = arguments[1].Split(new char[]{';'});
			
			// Colour components are given as 0 to 255 and scaled to 0 to 1: 255;128;0 gives 1,
			// about 0.502 and 0.
			double r = Converter.ToDouble(colourRGBtxt[0]) / 255.0;
			double g = Converter.ToDouble(colourRGBtxt[1]) / 255.0;
			double b = Converter.ToDouble(colourRGBtxt[2]) / 255.0;
			
			RaiseEventLogMessage(String.Format("Creating polygons with filter {0}...", filter), EventLogLevel.Information);
			
			Vector3d normal = new Vector3d(0,0,1,Vector3d.VectorType.Normal);
			
			foreach (GridCell cell in cells) {
				List<BaseFeature> features = cell.FilteredFeatures(filter);
				
				foreach (BaseFeature feat in features) {
					ModelPart part = GetModelPart(cell, r, g, b);
					// A numeric COLOR attribute overrides the configured colour: 1 selects red and
					// 7 white, while other values keep the colour from the argument.
					if (feat.HasAttribute("COLOR")) {
						int color = Convert.ToInt32(feat.GetAttribute("COLOR"));
						if (color == 1)
							part = GetModelPart(cell, 1, 0, 0);
						if (color == 7)
							part = GetModelPart(cell, 1, 1, 1);
					}
					
					Polygon poly = new Polygon();
					for (int i=0; i<feat.NumberOfVertices(); i++) {
						poly.AddVertex(new Vertex(feat.GetVertex(i)));
					}
					
					poly.SetNormal(normal, false);
					
					foreach (Triangle t in Triangulator.TriangulatePolygon(poly)) {
						// Triangles whose normal points below the horizontal are flipped, so every
						// triangle faces +Z.
						if (t.GetNormal().Dot(normal) < 0)
							t.Flip();
						
						part.TriangleList.Add(t);
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a diffuse material of the given colour and asks the cell's object model for the
		/// part under the root node that uses it.
		/// </summary>
		private static ModelPart GetModelPart(GridCell cell, double r, double g, double b) {
			Material mat = new Material();
			mat.SetColor(new Color(r, g, b, Color.colorType.Diffuse));
			ObjectModel om = cell.ObjectModel;
			return om.GetPart(om.RootNode, mat);
		}
		#endregion
	}
}
