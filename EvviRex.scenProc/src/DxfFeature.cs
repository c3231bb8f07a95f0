#region Using directives

using System;
using System.Collections.Generic;

using EvviRex.ObjectModel3D;
using EvviRex.Utils;

#endregion


namespace EvviRex.scenProc
{
    /// <summary>
    /// One DXF entity, from its code 0 line up to the next entity, with the geometries it stands
    /// for. The COLOR attribute (code 62) is handed on to the geometries.
    /// </summary>
    abstract class DxfFeature
    {
        protected readonly List<DxfCommand> commands = new List<DxfCommand>();

        /// <summary>
        /// Gives the feature for an entity name, or null for entities that are not imported.
        /// </summary>
        public static DxfFeature CreateDxfFeature(string entity)
        {
            switch (entity)
            {
                case "POINT": return new DxfPoint();
                case "LINE": return new DxfLine();
                case "LWPOLYLINE":
                case "POLYLINE": return new DxfPolyLine();
                case "ARC":
                case "CIRCLE": return new DxfArc();
                case "ELLIPSE": return new DxfEllipse();
                case "BLOCK": return new DxfBlock();
                case "ENDBLK": return new DxfEndBlk();
                case "INSERT": return new DxfInsert();
            }
            return null;
        }

        public void AddCommand(DxfCommand command)
        {
            commands.Add(command);
        }

        public string GetLayer()
        {
            return GetValue(8, "0");
        }

        public List<BaseFeature> GetGeometries(bool polylineAsPolygon)
        {
            List<BaseFeature> geometries = CreateGeometries(polylineAsPolygon);
            if (commands.Exists(c => c.Id == 62))
            {
                foreach (BaseFeature f in geometries)
                {
                    f.AddAttribute("COLOR", GetValue(62, null), true);
                }
            }
            return geometries;
        }

        protected virtual List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            return new List<BaseFeature>();
        }

        /// <summary>
        /// The value of the first command with the given code.
        /// </summary>
        protected string GetValue(int id, string defaultValue)
        {
            DxfCommand command = commands.Find(c => c.Id == id);
            return command == null ? defaultValue : command.Value;
        }

        protected double GetDouble(int id, double defaultValue)
        {
            string value = GetValue(id, null);
            return value == null ? defaultValue : Converter.ToDouble(value);
        }

        /// <summary>
        /// The point of codes id, id + 10 and id + 20, e.g. 10/20/30.
        /// </summary>
        protected Vector3d GetPoint(int id)
        {
            return new Vector3d(GetDouble(id, 0), GetDouble(id + 10, 0), GetDouble(id + 20, 0));
        }

        protected static List<BaseFeature> AsList(BaseFeature feature)
        {
            return new List<BaseFeature> { feature };
        }
    }

    class DxfPoint : DxfFeature
    {
        protected override List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            PointFeature point = new PointFeature();
            point.AddVertex(GetPoint(10));
            return AsList(point);
        }
    }

    class DxfLine : DxfFeature
    {
        protected override List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            LineFeature line = new LineFeature();
            line.AddVertex(GetPoint(10));
            line.AddVertex(GetPoint(11));
            return AsList(line);
        }
    }

    /// <summary>
    /// ARC (centre 10/20, radius 40, angles 50/51 in degrees) or CIRCLE.
    /// </summary>
    class DxfArc : DxfFeature
    {
        protected override List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            return AsList(LineFeature.CreateCurvedPolyLine(GetPoint(10), GetDouble(40, 0), GetDouble(50, 0), GetDouble(51, 360)));
        }
    }

    /// <summary>
    /// ELLIPSE: centre 10/20, end of the major axis 11/21 relative to it, minor to major ratio 40,
    /// start and end parameters 41/42 in radians.
    /// </summary>
    class DxfEllipse : DxfFeature
    {
        protected override List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            // The parameters count from the major axis, the arc's angles from the x axis.
            Vector3d majorEnd = GetPoint(11);
            double start = (GetDouble(41, 0) + Math.Atan2(majorEnd.y, majorEnd.x)) * 180.0 / Math.PI;
            double end = (GetDouble(42, 2 * Math.PI) + Math.Atan2(majorEnd.y, majorEnd.x)) * 180.0 / Math.PI;
            return AsList(LineFeature.CreateCurvedPolyLine(GetPoint(10), majorEnd, GetDouble(40, 1), start, end));
        }
    }

    /// <summary>
    /// LWPOLYLINE (vertices 10/20, bulge 42) or POLYLINE with VERTEX entities up to SEQEND; flag
    /// 70 bit 1 closes it. Bulged segments become arcs.
    /// </summary>
    class DxfPolyLine : DxfFeature
    {
        protected override List<BaseFeature> CreateGeometries(bool polylineAsPolygon)
        {
            List<Vector3d> points = new List<Vector3d>();
            List<double> bulges = new List<double>();
            bool closed = false;
            // A POLYLINE's own 10/20/30 is no vertex; its vertices follow the VERTEX lines.
            bool inVertex = commands[0].Value == "LWPOLYLINE";
            foreach (DxfCommand command in commands)
            {
                if (command.Id == 0 && command.Value == "VERTEX")
                    inVertex = true;
                else if (command.Id == 70 && points.Count == 0)
                    closed = (Convert.ToInt32(command.Value) & 1) == 1;
                else if (inVertex && command.Id == 10)
                {
                    points.Add(new Vector3d(Converter.ToDouble(command.Value), 0, 0));
                    bulges.Add(0);
                }
                else if (inVertex && command.Id == 20 && points.Count > 0)
                    points[points.Count - 1].y = Converter.ToDouble(command.Value);
                else if (inVertex && command.Id == 42 && points.Count > 0)
                    bulges[bulges.Count - 1] = Converter.ToDouble(command.Value);
            }

            BaseFeature feature = polylineAsPolygon ? (BaseFeature)new PolygonFeature() : new LineFeature();
            int segments = closed ? points.Count : points.Count - 1;
            if (points.Count > 0)
                feature.AddVertex(points[0]);
            for (int i = 0; i < segments; i++)
            {
                Vector3d end = points[(i + 1) % points.Count];
                if (bulges[i] != 0)
                {
                    LineFeature arc = LineFeature.CreateCurvedPolyLine(points[i], end, bulges[i]);
                    for (int j = 1; j < arc.NumberOfVertices(); j++)
                        feature.AddVertex(arc.GetVertex(j));
                }
                else
                    feature.AddVertex(end.Clone());
            }
            return AsList(feature);
        }
    }
}
