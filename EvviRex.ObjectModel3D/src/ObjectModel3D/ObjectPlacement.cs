namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Scenery density setting from which a placed object shows, as stored in a placement.
    /// </summary>
    public enum ImageComplexity
    {
        VerySparse,
        Sparse,
        Normal,
        Dense,
        VeryDense,
        ExtremelyDense
    }

    /// <summary>
    /// Where a model stands on the earth: position in degrees (altitude in metres), angles in
    /// degrees and a scale factor.
    /// </summary>
    public class ObjectPlacement
    {
        public ObjectPlacement(double lat, double lon)
        {
            Latitude = lat;
            Longitude = lon;
            Scale = 1.0;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public bool AltIsAgl { get; set; }
        public double Heading { get; set; }
        public double Pitch { get; set; }
        public double Roll { get; set; }
        public double Scale { get; set; }
        public ImageComplexity Complexity { get; set; }

        public ObjectPlacement Clone()
        {
            return (ObjectPlacement)MemberwiseClone();
        }
    }
}
