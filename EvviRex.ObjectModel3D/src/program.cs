using System;

namespace EvviRex.ObjectModel3D
{
public class EventLogArgs : EventArgs
{
    public enum EventLogLevel { None, Information, Warning, Error };
    public readonly string message;
    public readonly DateTime time;
    public readonly EventLogLevel level;
    public readonly string sender;

    public EventLogArgs(string aMessage, string aSender, DateTime aTime, EventLogLevel aLevel)
    {
        message = aMessage;
        sender = aSender;
        time = aTime;
        level = aLevel;
    }
}
public class BoundingBox
{
    Vector3d m_min;
    Vector3d m_max;

    // Constructor
    public BoundingBox()
    {
        m_min = new Vector3d();
        m_max = new Vector3d();
    }

    // Properties
    public Vector3d min
    {
        get { return m_min; }
        set { m_min = value; }
    }
    public Vector3d max
    {
        get { return m_max; }
        set { m_max = value; }
    }
    public double Radius
    {
        // Half the length of the box diagonal. For example, min (0,0,0) and max (2,2,1) give
        // half-extents (1,1,0.5) and a radius of 1.5.
        get { return new Vector3d() { x = (max.x - min.x) / 2.0, y = (max.y - min.y) / 2.0, z = (max.z - min.z) / 2.0 }.Length(); }
    }
    public Vector3d Center
    {
        // Midpoint of the two corners. For example, min (0,0,0) and max (2,4,6) give (1,2,3).
        get { return (max + min) / 2.0; }
    }

    /// <summary>
    /// True when the two boxes share some of the x-y plane (touching counts); heights are not
    /// compared, as the map and ground callers work in that plane.
    /// </summary>
    public bool Overlaps(BoundingBox other)
    {
        return min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y;
    }

    /// <summary>
    /// True when the point lies in the box in the x-y plane, edges included.
    /// </summary>
    public bool IsInside(Vector3d pos)
    {
        return pos.x >= min.x && pos.x <= max.x && pos.y >= min.y && pos.y <= max.y;
    }

    /// <summary>
    /// The box outline in the x-y plane at the lowest height, counter-clockwise from min.
    /// </summary>
    public Polygon AsPolygon()
    {
        Polygon p = new Polygon();
        p.AddVertex(new Vertex(min.x, min.y, min.z));
        p.AddVertex(new Vertex(max.x, min.y, min.z));
        p.AddVertex(new Vertex(max.x, max.y, min.z));
        p.AddVertex(new Vertex(min.x, max.y, min.z));
        return p;
    }

    // Operators

    /// <summary>
    /// Sum two bounding boxes, producing a bounding box that contains both of them
    /// </summary>
    /// <param name="b1">One bounding box to sum</param>
    /// <param name="b2">Another bounding box to sum</param>
    /// <returns>The sum of two bounding boxes</returns>
    public static BoundingBox operator +(BoundingBox b1, BoundingBox b2)
    {
        // Ignore default (empty) bounding boxes
        if (b1.min == b1.max)
        {
            // A box whose corners are equal counts as empty. The other operand instance itself is
            // returned, not a copy, so later changes to it show through. If both boxes are empty,
            // b2 is returned.
            return b2;
        }
        if (b2.min == b2.max)
        {
            return b1;
        }

        // The nested initializers set x, y and z on the Vector3d objects the constructor already
        // created, rather than assigning new vectors.
        return new BoundingBox()
        {
            min = {
                    x = Math.Min(b1.min.x, b2.min.x),
                    y = Math.Min(b1.min.y, b2.min.y),
                    z = Math.Min(b1.min.z, b2.min.z),
            },
            max = {
                    x = Math.Max(b1.max.x, b2.max.x),
                    y = Math.Max(b1.max.y, b2.max.y),
                    z = Math.Max(b1.max.z, b2.max.z),
            }
        };
    }

    /// <summary>
    /// Scale a bounding box
    /// </summary>
    /// <param name="bb">Bounding box to scale</param>
    /// <param name="val">Scaling factor</param>
    public static BoundingBox operator *(BoundingBox bb, double val)
    { 
        // Both corners are scaled about the origin, not about the center, so a box away from the
        // origin also moves.
        return new BoundingBox()
        {
            min = bb.min * val,
            max = bb.max * val
        };
    }

    /// <summary>
    /// Scale a bounding box
    /// </summary>
    /// <param name="val">Scaling factor</param>
    /// <param name="bb">Bounding box to scale</param>
    public static BoundingBox operator *(double val, BoundingBox bb)
    {
        return new BoundingBox()
        {
            min = bb.min * val,
            max = bb.max * val
        };
    }
}
/// <summary>
/// Contract for position transformations. The overloads taking time serve animated items, and the
/// others serve time-independent use.
/// </summary>
public interface TransformItem{
    // Returns the transformed position using certain time, position constant
    Vector3d Apply(Vector3d dataIn);

    // Returns the transformed position using certain time
    Vector3d Apply(Vector3d dataIn, double time);

    // Returns the object's transformation using time, position constant
    Transformation GetTransformation();

    // Returns the current transformation using certain time
    Transformation GetTransformation(double time);

    // Gets the length of the transformation
    double GetLength();

    // Checks if the object is animated (is time dependent)
    bool IsAnimation();

    // Query if the current object is equal to the given
    bool Equals(Object obj);

    // Get Hash Code
    int GetHashCode();
}
}
