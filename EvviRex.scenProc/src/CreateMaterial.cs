/*
 * Registers one named material on every grid cell, built from a texture file and a horizontal
 * mapping range.
 */
using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
	public class CreateMaterial : ProcStep
	{
		public CreateMaterial()
		{
		}
		
		#region ProcStep implementation	
		public override string Name() {
			return "CREATEMATERIAL";
		}
		
		public override string SampleLine() {
			return "CREATEMATERIAL|name|texture|mapping";
		}
		
		public override string DescriptionText() {
			return "Create a material definition with the given name. It will use" + Environment.NewLine + "the part of the texture that is specified by the 2 coordinates" + Environment.NewLine + "of the mapping, like: xmin;ymin;xmax;ymax";
		}
		
		public override void Clean(){
		}
		
		public override int MinimumAttributes() {
			return 3;
		}
		
		public override int MaximumAttributes() {
			return 3;
		}
		
		public override AttributeType GetAttributeType(int attributeNum) {
			switch (attributeNum) {
				case 0 : return AttributeType.String; 
				case 1 : return AttributeType.Filename; 
				case 2 : return AttributeType.Number4; 
				default : return AttributeType.None;
			}
		}
		
		/// <summary>
		/// Arguments arrive in the order GetAttributeType checks: name, texture file, then the four
		/// mapping numbers.
		/// </summary>
		public override void Process(List<GridCell> cells, string[] arguments) {
			string matName = arguments[0];
			string texName = arguments[1];
			// Validation expects four numbers. The texture repeats along the line, so only xmin and
			// xmax are read here: they give the centre and width of the mapping across the line.
			string[] mapping = arguments[2].Split(new char[]{';'});
			
			double Xmin = Converter.ToDouble(mapping[0]);
			double Xmax = Converter.ToDouble(mapping[2]);
						
			foreach (GridCell cell in cells) {
				// Passes the centre and width of the mapping: xmin 0.25 and xmax 0.75 give a
				// centre of 0.5 and a width of 0.5.
				cell.AddMaterialDef(matName, texName, (Xmin + Xmax) / 2.0, Xmax - Xmin);
			}
		}
		#endregion
	}
}
