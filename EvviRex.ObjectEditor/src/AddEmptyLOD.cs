// my namespaces
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
	public class AddEmptyLOD : Interfaces.BatchOperator
	{
		[System.ComponentModel.Description("LOD value of empty LOD that is created")]
		[System.ComponentModel.Browsable(true)]
		public int LOD { get; set; }

		public AddEmptyLOD()
		{
			this.LOD = 5;
		}

		override public string ToString()
		{
			return "Add empty LOD";
		}

		/// <summary>
		/// Adds at most one empty LOD. Nothing happens if the model already has one; otherwise a
		/// part flagged empty, carrying the configured LOD (default 5), is attached under the root
		/// node.
		/// </summary>
		public void Perform(ObjectModel obj)
		{
			if (obj.ContainsEmptyLOD() == false)
			{
				ModelPart mp = new ModelPart();
				mp.LOD = this.LOD;
				mp.EmptyLOD = true;

				obj.RootNode.Children.Add(mp);
			}
		}
	}
}
