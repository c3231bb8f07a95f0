/*
 * Deletes the named stored attributes from every feature in every cell.
 */
using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.Interfaces;

namespace EvviRex.scenProc
{
	class RemoveAttribute : ProcStep
	{
		public RemoveAttribute()
		{
		}

		#region ProcStep implementation	
		public override string Name() {
			return "REMOVEATTRIBUTE";
		}
		
		public override string SampleLine() {
			return "REMOVEATTRIBUTE|names";
		}
		
		public override string DescriptionText() {
			return "Remove all attributes with a name matching the list" + Environment.NewLine + "of names given. Name should be seperated by a" + Environment.NewLine + "semicolon.";
		}
		
		public override void Clean(){
		}
		
		public override int MinimumAttributes() {
			return 1;
		}
		
		public override int MaximumAttributes() {
			return 1;
		}
		
		public override AttributeType GetAttributeType(int attributeNum) {
			switch (attributeNum) {
				case 0 : return AttributeType.String; 
				default : return AttributeType.None;
			}
		}
		
		public override void Process(List<GridCell> cells, string[] arguments) {
			string attribNames = arguments[0];
			
			// Names are split on semicolons: "a;b" removes a and b, and names a feature lacks are
			// skipped.
			string[] attribList = attribNames.Split(new char[]{';'});
			
			RaiseEventLogMessage(String.Format("Removing attributes with names: {0}", attribNames), EventLogLevel.Information);
			
			foreach (GridCell cell in cells) {
				foreach(BaseFeature feat in cell.Features) {
					foreach(string attribName in attribList) {
						// Only stored attributes are removed. Computed categories such as FAREA
						// are still returned by GetAttribute, and removing a stored one of that
						// name lets the computed value show again.
						if (feat.HasAttribute(attribName)) {
							feat.RemoveAttribute(attribName);
						}
					}
				}
			}
		}
		#endregion
	}
}
