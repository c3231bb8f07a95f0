using System;
using System.Collections.Generic;

// my namespaces
using EvviRex.ObjectModel3D;

namespace EvviRex.Autogen
{
    /// <summary>
    /// An object placed as a rectangle: Position is a corner and Offset the size, in tile units
    /// from the tile centre. Some kinds also have a type GUID and a Direction (the unit vector
    /// along the first side, the side of Offset.x); the text line holds, in this order, the GUID,
    /// Position, Direction and Offset of the kind.
    /// </summary>
    public abstract class AGNRectangle : AGNObject
    {
        private readonly bool hasGuid;
        private readonly bool hasDirection;
        protected Guid guid;
        protected Vector3d direction;

        protected AGNRectangle(bool hasGuid, bool hasDirection)
        {
            this.hasGuid = hasGuid;
            this.hasDirection = hasDirection;
        }

        public Vector3d Position
        {
            get;
            set;
        }

        public Vector3d Offset
        {
            get;
            set;
        }

        public override AGNObject Parse(string[] words)
        {
            Fields fields = new Fields(words, 4 + (hasGuid ? 1 : 0) + (hasDirection ? 2 : 0), false);
            if (hasGuid)
            {
                guid = fields.NextGuid();
            }
            Position = fields.NextVector();
            if (hasDirection)
            {
                direction = fields.NextVector();
            }
            Offset = fields.NextVector();
            return this;
        }

        public override string ToString()
        {
            List<object> values = new List<object>();
            if (hasGuid)
            {
                values.Add(guid);
            }
            values.Add(Position);
            if (hasDirection)
            {
                values.Add(direction);
            }
            values.Add(Offset);
            return Line(values.ToArray());
        }
    }

    /// <summary>
    /// A rectangle of a type GUID with a direction: a generic building or a library object.
    /// </summary>
    public abstract class AGNOrientedObject : AGNRectangle
    {
        protected AGNOrientedObject()
            : base(true, true)
        {
        }

        public Guid GUID
        {
            get { return guid; }
            set { guid = value; }
        }

        public Vector3d Direction
        {
            get { return direction; }
            set { direction = value; }
        }
    }
}
