// Stand-in for GMap.NET's GMapOverlay and GMapPolygon: a named layer of markers and polygons that the stand-in map control draws.
using System.Collections.Generic;
using System.Drawing;
using GMap.NET.WindowsForms.Markers;

namespace GMap.NET.WindowsForms
{
	public class GMapOverlay
	{
		public readonly List<GMapMarkerCross> Markers = new List<GMapMarkerCross>();
		public readonly List<GMapPolygon> Polygons = new List<GMapPolygon>();

		/// <summary>
		/// The overlay is drawn once it is added to the control's Overlays.
		/// </summary>
		public GMapOverlay(GMapControl control, string id)
		{
		}
	}

	public class GMapPolygon
	{
		public List<PointLatLng> Points;
		public Brush Fill = new SolidBrush(Color.FromArgb(64, Color.Blue));
		public Pen Stroke = new Pen(Color.Blue, 1);

		public GMapPolygon(List<PointLatLng> points, string name)
		{
			Points = points;
		}
	}
}
