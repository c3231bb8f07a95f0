using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex
{
	/// <summary>
	/// Holds no data.
	/// </summary>
	public class PolyLine
	{
		public PolyLine ()
		{
		}
	}
}
