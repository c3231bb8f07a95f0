// Stand-in for GMap.NET's GMapControl: no tiles and no network; it draws its overlays' polygons and markers on a plain latitude/longitude grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms.Markers;

namespace GMap.NET.WindowsForms
{
	/// <summary>
	/// Map centred on Position. At zoom z one degree of latitude spans 256 * 2^z / 360 pixels; a
	/// degree of longitude spans that times the cosine of the centre latitude. The wheel zooms, and
	/// with CanDragMap the right button drags the map.
	/// </summary>
	public class GMapControl : UserControl
	{
		private PointLatLng position;
		private double zoom;
		private Point dragStart;

		// Tile settings: the stand-in loads no tiles, so they are only kept.
		public bool GrayScaleMode;
		public int LevelsKeepInMemmory;
		public int RetryLoadTile;
		public bool ShowTileGridLines;
		public bool RoutesEnabled;
		public GMapProvider MapProvider;

		public bool CanDragMap;
		public bool MarkersEnabled = true;
		public bool PolygonsEnabled = true;
		public int MinZoom;
		public int MaxZoom = 20;
		public MouseWheelZoomType MouseWheelZoomType;
		public readonly List<GMapOverlay> Overlays = new List<GMapOverlay>();

		public GMapControl()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
			BackColor = Color.FromArgb(236, 240, 232);
		}

		public PointLatLng Position
		{
			get { return position; }
			set
			{
				position = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Kept between MinZoom and MaxZoom.
		/// </summary>
		public double Zoom
		{
			get { return zoom; }
			set
			{
				zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
				Invalidate();
			}
		}

		private double PixelsPerDegree
		{
			get { return 256 * Math.Pow(2, zoom) / 360; }
		}

		private double LongitudeFactor
		{
			get { return Math.Max(0.01, Math.Cos(position.Lat * Math.PI / 180)); }
		}

		public PointLatLng FromLocalToLatLng(int x, int y)
		{
			double lng = position.Lng + (x - Width / 2.0) / (PixelsPerDegree * LongitudeFactor);
			double lat = position.Lat - (y - Height / 2.0) / PixelsPerDegree;
			return new PointLatLng(lat, lng);
		}

		private PointF FromLatLngToLocal(PointLatLng p)
		{
			return new PointF(
				(float)(Width / 2.0 + (p.Lng - position.Lng) * PixelsPerDegree * LongitudeFactor),
				(float)(Height / 2.0 - (p.Lat - position.Lat) * PixelsPerDegree));
		}

		/// <summary>
		/// Polygons are placed on the screen at each paint, so this only repaints.
		/// </summary>
		public void UpdatePolygonLocalPosition(GMapPolygon polygon)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			DrawGrid(g);
			foreach (GMapOverlay overlay in Overlays)
			{
				if (PolygonsEnabled)
				{
					foreach (GMapPolygon polygon in overlay.Polygons)
					{
						if (polygon.Points.Count >= 3)
						{
							PointF[] points = polygon.Points.ConvertAll(FromLatLngToLocal).ToArray();
							g.FillPolygon(polygon.Fill, points);
							g.DrawPolygon(polygon.Stroke, points);
						}
					}
				}
				if (MarkersEnabled)
				{
					foreach (GMapMarkerCross marker in overlay.Markers)
					{
						PointF p = FromLatLngToLocal(marker.Position);
						g.DrawLine(Pens.Red, p.X - 8, p.Y, p.X + 8, p.Y);
						g.DrawLine(Pens.Red, p.X, p.Y - 8, p.X, p.Y + 8);
					}
				}
			}
		}

		/// <summary>
		/// Grid lines every 1, 2 or 5 times a power of ten degrees, at least 80 pixels apart, each
		/// labelled with its degrees.
		/// </summary>
		private void DrawGrid(Graphics g)
		{
			double minStep = 80 / (PixelsPerDegree * LongitudeFactor);
			double step = Math.Pow(10, Math.Floor(Math.Log10(minStep)));
			if (step * 2 >= minStep)
			{
				step *= 2;
			}
			else if (step * 5 >= minStep)
			{
				step *= 5;
			}
			else
			{
				step *= 10;
			}
			PointLatLng topLeft = FromLocalToLatLng(0, 0);
			PointLatLng bottomRight = FromLocalToLatLng(Width, Height);
			using (Pen pen = new Pen(Color.Silver))
			{
				for (double lng = Math.Ceiling(topLeft.Lng / step) * step; lng <= bottomRight.Lng; lng += step)
				{
					float x = FromLatLngToLocal(new PointLatLng(position.Lat, lng)).X;
					g.DrawLine(pen, x, 0, x, Height);
					g.DrawString(lng.ToString("0.#####", CultureInfo.InvariantCulture), Font, Brushes.Gray, x + 2, Height - 16);
				}
				for (double lat = Math.Ceiling(bottomRight.Lat / step) * step; lat <= topLeft.Lat; lat += step)
				{
					float y = FromLatLngToLocal(new PointLatLng(lat, position.Lng)).Y;
					g.DrawLine(pen, 0, y, Width, y);
					g.DrawString(lat.ToString("0.#####", CultureInfo.InvariantCulture), Font, Brushes.Gray, 2, y + 2);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			dragStart = e.Location;
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (CanDragMap && e.Button == MouseButtons.Right)
			{
				PointLatLng from = FromLocalToLatLng(dragStart.X, dragStart.Y);
				PointLatLng to = FromLocalToLatLng(e.X, e.Y);
				Position = new PointLatLng(position.Lat + from.Lat - to.Lat, position.Lng + from.Lng - to.Lng);
				dragStart = e.Location;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			position = FromLocalToLatLng(e.X, e.Y);
			Zoom = zoom + Math.Sign(e.Delta);
			base.OnMouseWheel(e);
		}
	}
}
