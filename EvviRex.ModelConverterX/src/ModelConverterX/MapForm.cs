/*
 * Shows a GMap.NET map in a tool window, with a cross marker at the current object placement and a
 * translucent polygon over the object's rotated, scaled bounding-box footprint. The constructor
 * builds the controls, the provider table and the overlay, then sets position and map type, and
 * registers the form with the event distributor. Left clicks and drags write the new latitude and
 * longitude into the shared placement and raise PlacementChanged. Placement changes from other
 * senders recenter the map, and object changes at or below translation level redraw the polygon.
 * The search box asks a geocoding web service for a place and recenters on what it returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using System.Xml;
using Color = System.Drawing.Color;

using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.ToolTips;
using GMap.NET.WindowsForms.Markers;

using EvviRex.Coordinates;
using EvviRex.Interfaces;
using EvviRex.ModelConverterX.Properties;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
	public class MapForm : Form, ReceiveObjectChanged, TransmitPlacementChanged, ReceivePlacementChanged
	{
		// Enum for supported map types.
		enum SupportedMapTypes { 
            GoogleMap, 
            GoogleSatellite, 
            GoogleTerrain, 
            GoogleHybrid, 
            OpenStreetMap, 
            OpenStreetOsm, 
            YahooMap, 
            YahooSatellite, 
            YahooHybrid, 
            BingMap, 
            BingSatellite, 
            BingHybrid
	    };

		// Dictionary of map providers.
		private Dictionary<string, GMapProvider> mapProviders;

		// Map marker and object.
		private GMapMarkerCross mapMarker;
		private GMapPolygon mapPoly;

		/// <summary>
		/// Mouse handlers change this instance's latitude and longitude in place; only a search or
		/// an incoming event replaces it.
		/// </summary>
		private ObjectPlacement currentPlacement;
		private ObjectModel currentObject;

		private ComboBox cmbMapType;
		private GMapControl gMapControl;
		private Button cmdSearch;
		private TextBox txtSearch;

		private IContainer components = null;

		#region constructor, destructor
		public MapForm(ObjectModel obj) {
			InitializeComponent();
			currentObject = obj;

			if (currentObject != null) {
				currentPlacement = obj.Placement;
			} else {
				// With no object, the map starts at the default latitude and longitude from
				// settings, and the polygon stays empty because currentObject is null.
				ModelConverterXSetting setting = new ModelConverterXSetting();
				currentPlacement = new ObjectPlacement(setting.DefaultLatitude, setting.DefaultLongitude);
			}

			// Initialize map and start map.
			InitProviders();
			// Must run before SetupMapPosition, because UpdateMapPosition reaches
			// UpdateMarkerPosition and UpdateMapPolygon, which use mapMarker and mapPoly.
			SetupOverlay();

			SetupMapPosition();
			SetupMapType();

			// Undone in MapForm_FormClosing through UnRegisterComponent.
			EventDistributor.Instance.RegisterComponent(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		
		#region Interfaces
		public event PlacementChanged PlacementChanged;
		/// <summary>
		/// Passes this form as sender, so its own OnPlacementChanged ignores the echo.
		/// </summary>
		void RaisePlacementChanged(ObjectPlacement placement) {
			if (PlacementChanged != null) {
				PlacementChanged(placement, this);
			}
		}


        public void OnPlacementChanged(ObjectPlacement placement, object sender) {
            // Don't update using contol's own event.
            if (sender != this) { 
                currentPlacement = placement;
                UpdateMapPosition();
            }
        }

        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription) {
			// Compares the enum's integer values, so levels numbered at or below Translation
			// redraw the polygon. The map center and marker are not moved here.
			if ((int)level <= (int)ObjectChangeLevel.Translation) {
				currentObject = obj;
				currentPlacement = obj.Placement;
				UpdateMapPolygon();
			}
        }
		#endregion

		#region Map provider and overlay management
		// Initialize map providers.
		private void InitProviders()
		{
			// Intialize supported map providers.
			mapProviders = new Dictionary<string, GMapProvider>();

			mapProviders.Add("GoogleMap", GoogleMapProvider.Instance);
			mapProviders.Add("GoogleSatellite", GoogleSatelliteMapProvider.Instance);
			mapProviders.Add("GoogleTerrain", GoogleTerrainMapProvider.Instance);
			mapProviders.Add("GoogleHybrid", GoogleHybridMapProvider.Instance);

			mapProviders.Add("OpenStreetMap", OpenStreetMapProvider.Instance);
			mapProviders.Add("OpenStreetOsm", OpenStreetOsmProvider.Instance);

			mapProviders.Add("YahooMap", YahooMapProvider.Instance);
			mapProviders.Add("YahooSatellite", YahooSatelliteMapProvider.Instance);
			mapProviders.Add("YahooHybrid", YahooHybridMapProvider.Instance);

			mapProviders.Add("BingMap", BingMapProvider.Instance);
			mapProviders.Add("BingSatellite", BingSatelliteMapProvider.Instance);
			mapProviders.Add("BingHybrid", BingHybridMapProvider.Instance);
		}

		// Setup overlay.
		private void SetupOverlay()
		{
			GMapOverlay overlay = new GMapOverlay(gMapControl, "objectsOverlay");

			// Object marker.
			PointLatLng p = new PointLatLng(currentPlacement.Latitude, currentPlacement.Longitude);
			mapMarker = new GMapMarkerCross(p);
			mapMarker.ToolTipText = "objectMarker";
			// The tooltip text is set but never shown.
			mapMarker.ToolTipMode = MarkerTooltipMode.Never;
			overlay.Markers.Add(mapMarker);

			// Starts with no points; UpdateMapPolygon fills in the corners. The fill uses alpha 64
			// and the stroke alpha 128.
			mapPoly = new GMapPolygon(new List<PointLatLng>(), "objectPoly");
			mapPoly.Fill = new SolidBrush(Color.FromArgb(64, Color.Red));
			mapPoly.Stroke = new Pen(Color.FromArgb(128, Color.White), 1);
			overlay.Polygons.Add(mapPoly);

			gMapControl.Overlays.Add(overlay);
		}
		#endregion

		#region UI setup
		private void SetupMapType()
		{
			cmbMapType.DataSource = Enum.GetValues(typeof(SupportedMapTypes));
			// The map starts on OpenStreetMap, and the combo is set to the same enum value so the
			// list matches the provider.
			gMapControl.MapProvider = OpenStreetMapProvider.Instance;
			cmbMapType.SelectedItem = SupportedMapTypes.OpenStreetMap;
		}

		private void SetupMapPosition()
		{
			gMapControl.Zoom = 12;
			UpdateMapPosition();
		}
		#endregion

		#region UI event handling
		// Change map provider.
		private void cmbMapType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Text is the enum member's name, so each SupportedMapTypes member needs a same-named
			// key in mapProviders, or this lookup throws KeyNotFoundException.
			gMapControl.MapProvider = mapProviders[cmbMapType.Text];
			// MaxZoom is set back to 20 after every provider switch.
			gMapControl.MaxZoom = 20;
			gMapControl.Focus();
		}


		private void gMapControl_MouseClick(object sender, MouseEventArgs e)
		{
			// On left button update object position.
			if (e.Button == MouseButtons.Left)
			{
				// Converts the clicked pixel to latitude and longitude using the current view and
				// zoom.
				PointLatLng p = gMapControl.FromLocalToLatLng(e.X, e.Y);
				currentPlacement.Latitude = p.Lat;
				currentPlacement.Longitude = p.Lng;

				// A click moves the marker and polygon before other components are told of the
				// change.
				UpdateMarkerPosition();
				RaisePlacementChanged(currentPlacement);
			}
		}
		#endregion



		#region Map position and polygon changing
		private void UpdateMapPosition()
		{
			if (currentPlacement != null) {
				gMapControl.Position = new PointLatLng(currentPlacement.Latitude, currentPlacement.Longitude);
				UpdateMarkerPosition();
			}
		}

		private void UpdateMapPolygon() {
			CoordinateConverter converter = new CoordinateConverter();
			// Cleared on every call so the polygon never holds more than four points, and it stays
			// empty when there is no object or placement.
			mapPoly.Points.Clear();
			if (currentObject != null && currentPlacement != null) {
				// Do a 2d rotation of object.
				Transformation transform = new Transformation();
				// Rotates about the vertical axis by the negated heading. Corners are given z = 0,
				// so only the x and y footprint matters.
				transform.SetRotationByAxis(0, 0, -currentPlacement.Heading);

				double scale = currentPlacement.Scale;

				// Create current origin.
				Coordinate origin = new Coordinate(currentPlacement.Longitude, currentPlacement.Latitude);

				BoundingBox box = currentObject.GetBoundingBox();

				// Add the corners of the bounding box
				MapPolygonAddVertex(converter.FlatEarthXYtoLatLongWGS84(scale * transform.Apply(new Vector3d(box.min.x, box.min.y, 0)), (Vector3d)origin));
				MapPolygonAddVertex(converter.FlatEarthXYtoLatLongWGS84(scale * transform.Apply(new Vector3d(box.max.x, box.min.y, 0)), (Vector3d)origin));
				MapPolygonAddVertex(converter.FlatEarthXYtoLatLongWGS84(scale * transform.Apply(new Vector3d(box.max.x, box.max.y, 0)), (Vector3d)origin));
				MapPolygonAddVertex(converter.FlatEarthXYtoLatLongWGS84(scale * transform.Apply(new Vector3d(box.min.x, box.max.y, 0)), (Vector3d)origin));
			}
			// Recomputes the polygon's screen positions after its points change; Refresh then
			// repaints.
			gMapControl.UpdatePolygonLocalPosition(mapPoly);
			gMapControl.Refresh();
		}

		void MapPolygonAddVertex(Vector3d pos) {
			PointLatLng p = new PointLatLng(pos.y, pos.x);
			mapPoly.Points.Add(p);
		}

		private void UpdateMarkerPosition() {
			mapMarker.Position = new PointLatLng(currentPlacement.Latitude, currentPlacement.Longitude);
			UpdateMapPolygon();
		}
		#endregion

		private void gMapControl_MouseMove(object sender, MouseEventArgs e)
		{
			// On left button update object position.
			if (e.Button == MouseButtons.Left)
			{
				// Dragging with the left button only updates the placement and notifies listeners;
				// it does not move the marker or polygon here.
				PointLatLng p = gMapControl.FromLocalToLatLng(e.X, e.Y);
				currentPlacement.Latitude = p.Lat;
				currentPlacement.Longitude = p.Lng;

				RaisePlacementChanged(currentPlacement);
			}
		}

		private void MapForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		private void cmdSearch_Click(object sender, EventArgs e) {
			if (txtSearch.Text.Length > 0) {
				// The query is URL-escaped and the request times out after 15 seconds.
				WebRequest request = WebRequest.Create(string.Format("http://where.yahooapis.com/geocode?q={0}&appid=YOUR_APP_ID", Uri.EscapeDataString(txtSearch.Text)));
				request.Timeout = 15 * 1000;

				WebResponse response;
				// A network failure returns quietly and leaves the map unchanged.
				try { response = request.GetResponse(); } catch (WebException) { return; }
				using (StreamReader responseReader = new StreamReader(response.GetResponseStream())) {
					// Any parse or conversion error is swallowed by the empty catch. The map keeps
					// whatever position was last applied.
					try {
						XmlDocument doc = new XmlDocument();
						// With no resolver, loading does not fetch external resources.
						doc.XmlResolver = null;
						doc.Load(responseReader);
						XmlElement root = doc.DocumentElement;
						double lat = 0;
						double lon = 0;
						
						// Each Result replaces currentPlacement with a new object and recenters,
						// so the last result wins. A missing latitude or longitude keeps the
						// previous value, or 0. The new placement is not sent out through
						// PlacementChanged.
						foreach (XmlNode node in root.SelectNodes("Result"))
						{
							foreach (XmlNode childNode in node.SelectNodes("latitude")) {
								lat = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
							}

							foreach (XmlNode childNode in node.SelectNodes("longitude"))
							{
								lon = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
							}
							currentPlacement = new ObjectPlacement(lat, lon);
							UpdateMapPosition();
						}
					} catch { }
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The map is added last, so the combo, text box and button sit in front of it in z-order.
		/// AcceptButton makes Enter run the search.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MapForm));
			this.cmbMapType = new ComboBox();
			this.gMapControl = new GMapControl();
			this.txtSearch = new TextBox();
			this.cmdSearch = new Button();
			this.SuspendLayout();
			// 
			// cmbMapType
			// 
			this.cmbMapType.FormattingEnabled = true;
			this.cmbMapType.Location = new Point(0, 0);
			this.cmbMapType.Name = "cmbMapType";
			this.cmbMapType.Size = new Size(121, 21);
			this.cmbMapType.TabIndex = 19;
			this.cmbMapType.SelectedIndexChanged += new EventHandler(this.cmbMapType_SelectedIndexChanged);
			// 
			// gMapControl
			// 
			this.gMapControl.CanDragMap = true;
			this.gMapControl.Dock = DockStyle.Fill;
			this.gMapControl.GrayScaleMode = false;
			this.gMapControl.LevelsKeepInMemmory = 5;
			this.gMapControl.Location = new Point(0, 0);
			this.gMapControl.MarkersEnabled = true;
			this.gMapControl.MaxZoom = 20;
			this.gMapControl.MinZoom = 2;
			this.gMapControl.MouseWheelZoomType = MouseWheelZoomType.MousePositionAndCenter;
			this.gMapControl.Name = "gMapControl";
			this.gMapControl.PolygonsEnabled = true;
			this.gMapControl.RetryLoadTile = 0;
			this.gMapControl.RoutesEnabled = true;
			this.gMapControl.ShowTileGridLines = false;
			this.gMapControl.Size = new Size(576, 426);
			this.gMapControl.TabIndex = 18;
			this.gMapControl.Zoom = 0D;
			this.gMapControl.MouseClick += new MouseEventHandler(this.gMapControl_MouseClick);
			this.gMapControl.MouseMove += new MouseEventHandler(this.gMapControl_MouseMove);
			// 
			// txtSearch
			// 
			this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.txtSearch.Location = new Point(364, 3);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new Size(189, 20);
			this.txtSearch.TabIndex = 21;
			// 
			// cmdSearch
			// 
			this.cmdSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cmdSearch.Image = Resources.system_search;
			this.cmdSearch.Location = new Point(553, 0);
			this.cmdSearch.Name = "cmdSearch";
			this.cmdSearch.Size = new Size(23, 23);
			this.cmdSearch.TabIndex = 20;
			this.cmdSearch.UseVisualStyleBackColor = true;
			this.cmdSearch.Click += new EventHandler(this.cmdSearch_Click);
			// 
			// MapForm
			// 
			this.AcceptButton = this.cmdSearch;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(576, 426);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.cmdSearch);
			this.Controls.Add(this.cmbMapType);
			this.Controls.Add(this.gMapControl);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "MapForm";
			this.Text = "Map viewer";
			this.FormClosing += new FormClosingEventHandler(this.MapForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
