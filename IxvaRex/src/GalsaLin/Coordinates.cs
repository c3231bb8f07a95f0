/*
 * Converts between signed decimal degrees and a degrees/minutes/seconds form with a compass
 * letter. The first constructor splits the absolute value and picks the letter from the sign; the
 * second rebuilds the signed decimal from the parts and the letter. The properties are plain
 * settable values, so changing one never updates the others.
 */
using System;

namespace GalsaLin
{
    public class Coordinates
    {
        public Coordinates(double Decimal, string _Type)
        {
            bool n = true;
            // Zero counts as non-negative, so it gets "E" or "N".
            if(Decimal >= 0)
                n = false;


		    double d = Math.Abs(Decimal);
            double dg  = Math.Floor(d);
            // For example, -73.5125 gives 73 degrees, then 0.5125*60 = 30.75, so 30 minutes, then
            // 0.75*60 = 45 seconds, with "W".
            d = d - dg;
            d = d * 60;
            double dm  = Math.Floor(d);
            d = d - dm;
            d = d * 60;
            double ds = d;

            this.Deg =        dg;
            this.Min =        dm;
            // Only seconds are rounded, to four places.
            this.Sec =        Math.Round(ds, 4);
            this.Type = _Type;
            this.Decimal = Decimal;

            // Any other Type leaves Compas null.
            switch(Type)
            {
                case("longitude"): if(n)
                                        this.Compas = "W";
                                    else
                                        this.Compas = "E";
                                    break;

                case("latitude"): if(n)
                                        this.Compas = "S";
                                    else
                                        this.Compas = "N";
                                    break;
            }
        }

        public Coordinates(double Degree, double Minutes, double Sec, string _Type, string _Compas)
        {
            this.Deg = Degree;
            this.Min = Minutes;
            this.Sec = Sec;
            this.Type = _Type;
            this.Compas = _Compas;

            this.Decimal = Degree + Minutes/60 + Sec/3600;
            // Only exact uppercase "W" or "S" negate the sum.
            if(_Compas == "W" || _Compas == "S")
                this.Decimal *= -1;
        }

        public double Decimal{ get; set; }

        public double Deg{ get; set; }

        public double Min{ get; set; }

        public double Sec{ get; set; }
        
        public string Type { get; set; }
        
        public string Compas { get; set; }
    }
}
