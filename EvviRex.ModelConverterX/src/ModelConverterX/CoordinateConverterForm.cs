/*
 * Computes where a secondary point lies relative to a reference point, each given as latitude,
 * longitude and altitude, and shows that offset both as flat-earth X/Y and as curved geocentric
 * X/Y/Z. Each input box's change handler reruns UpdateCoordinates, which reads all six inputs and
 * writes all five disabled output boxes through the one converter created in the constructor.
 */
using System;
using System.Windows.Forms;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    public partial class CoordinateConverterForm : Form
    {
        private EvviRex.Coordinates.CoordinateConverter coorConv;


        public CoordinateConverterForm()
        {
            InitializeComponent();

            coorConv = new EvviRex.Coordinates.CoordinateConverter();

            // Runs after coorConv is assigned, because each Value change fires a ValueChanged
            // handler that calls UpdateCoordinates.
            SetDefaults();
        }

        private void SetDefaults()
        {
            ModelConverterXSetting cnvSett = new ModelConverterXSetting();

            // Both points start from the same defaults, so the outputs first show the offset of a
            // point from itself. A default outside a box's Minimum/Maximum, such as a latitude
            // beyond ±90, makes the Value assignment throw.
            txtLatRef.Value = Convert.ToDecimal(cnvSett.DefaultLatitude);
            txtLonRef.Value = Convert.ToDecimal(cnvSett.DefaultLongitude);
            txtAltRef.Value = Convert.ToDecimal(cnvSett.DefaultAltitude);

            txtLatPos.Value = Convert.ToDecimal(cnvSett.DefaultLatitude);
            txtLonPos.Value = Convert.ToDecimal(cnvSett.DefaultLongitude);
            txtAltPos.Value = Convert.ToDecimal(cnvSett.DefaultAltitude);
        }

        private void UpdateCoordinates()
        {
            // The Coordinate constructor takes longitude before latitude.
            EvviRex.ObjectModel3D.Coordinate refPoint = new EvviRex.ObjectModel3D.Coordinate(Convert.ToDouble(txtLonRef.Value), Convert.ToDouble(txtLatRef.Value));
            refPoint.Altitude = Convert.ToDouble(txtAltRef.Value);
            EvviRex.ObjectModel3D.Coordinate position = new EvviRex.ObjectModel3D.Coordinate(Convert.ToDouble(txtLonPos.Value), Convert.ToDouble(txtLatPos.Value));
            position.Altitude = Convert.ToDouble(txtAltPos.Value);

            Vector3d relativeFlatEarth = coorConv.LatLongWGS84toFlatEarthXY(position, refPoint);
            Vector3d relativeGeocCurved = coorConv.LatLongWGS84toRelativeGeoCentricXYCurved(position, refPoint);

            // The output boxes only accept values within ±100,000,000 meters, so a result outside
            // that range makes the assignment throw.
            txtXFlat.Value = Convert.ToDecimal(relativeFlatEarth.x);
            txtYFlat.Value = Convert.ToDecimal(relativeFlatEarth.y);

            txtXGeoc.Value = Convert.ToDecimal(relativeGeocCurved.x);
            txtYGeoc.Value = Convert.ToDecimal(relativeGeocCurved.y);
            txtZGeoc.Value = Convert.ToDecimal(relativeGeocCurved.z);
        }

        private void txtLatRef_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }

        private void txtLonRef_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }

        private void txtLatPos_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }

        private void txtLonPos_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }

        private void txtAltRef_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }

        private void txtAltPos_ValueChanged(object sender, EventArgs e)
        {
            UpdateCoordinates();
        }
    }
}
