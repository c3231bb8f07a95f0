// Stand-in for GMap.NET's PointLatLng and MouseWheelZoomType: a geographic point in degrees and the wheel zoom mode.
namespace GMap.NET
{
	public struct PointLatLng
	{
		public double Lat;
		public double Lng;

		public PointLatLng(double lat, double lng)
		{
			Lat = lat;
			Lng = lng;
		}
	}

	public enum MouseWheelZoomType
	{
		/// <summary>
		/// The wheel zooms one level and centres the map on the point under the mouse.
		/// </summary>
		MousePositionAndCenter
	}
}
