// Stand-in for GMap.NET's cross marker and its tooltip mode: a position that the stand-in map control draws as a cross.
using GMap.NET.WindowsForms.ToolTips;

namespace GMap.NET.WindowsForms.Markers
{
	public class GMapMarkerCross
	{
		public PointLatLng Position;
		public string ToolTipText;
		public MarkerTooltipMode ToolTipMode;

		public GMapMarkerCross(PointLatLng position)
		{
			Position = position;
		}
	}
}

namespace GMap.NET.WindowsForms.ToolTips
{
	public enum MarkerTooltipMode
	{
		Never
	}
}
