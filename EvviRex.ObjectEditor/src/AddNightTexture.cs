// my namespaces
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;
using EvviRex.TextureObject;

namespace EvviRex.ObjectEditor
{
	public class AddNightTexture : Interfaces.BatchOperator
	{
		public AddNightTexture()
		{ }

		override public string ToString()
		{
			return "Add night texture";
		}

		/// <summary>
		/// One template instance is applied to each material of the model, in list order.
		/// </summary>
		public void Perform(ObjectModel obj)
		{
			MaterialTemplateNightTexture template = new MaterialTemplateNightTexture();

			foreach (Material mat in obj.MaterialList)
			{
				template.Apply(obj, mat);
			}
		}
	}
}
