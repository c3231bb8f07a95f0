/*
 * A mesh vertex holding position, normal and texture coordinate vectors. New vertices start from
 * default vectors, with the normal marked as a normal. Copy clones all three vectors, while the
 * Vector3d constructor keeps the given vector. Equality compares the three vectors with Vector3d's
 * ==, and the hash adds their hashes.
 */
using System;

namespace EvviRex.ObjectModel3D
{
    [Serializable]
	public class Vertex
	{
        private Vector3d m_coor;
        private Vector3d m_normal;
        private Vector3d m_texcoor;

        public Vertex()
        {
            m_coor = new Vector3d();
            m_normal = new Vector3d();
            m_normal.Type = Vector3d.VectorType.Normal;
            m_texcoor = new Vector3d();
        }

        public Vertex(double x, double y, double z)
        {
            m_coor = new Vector3d(x, y, z);
            m_normal = new Vector3d();
            m_normal.Type = Vector3d.VectorType.Normal;
            m_texcoor = new Vector3d();
        }

        public Vertex(Vector3d coor) : this()
        {
            m_coor = coor;
        }

        public Vector3d Coor
        {
            get {return m_coor;}
            set { m_coor = value; }
        }

        public Vector3d Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        public Vector3d TexCoor
        {
            get { return m_texcoor; }
            set { m_texcoor = value; }
        }

        public Vertex Copy()
        {
            return new Vertex()
            {
                Coor = this.m_coor.Clone(),
                Normal = this.m_normal.Clone(),
                TexCoor = this.m_texcoor.Clone(),
            };
        }

        public static bool operator ==(Vertex lhs, Vertex rhs)
        {
            if ((object)rhs == null) return ((object)lhs == null);
            // A null lhs against a non-null rhs is false; two nulls were already handled on the
            // line above.
            if ((object)lhs == null) return false;
            if (lhs.Coor == rhs.Coor && lhs.Normal == rhs.Normal && lhs.TexCoor == rhs.TexCoor) { return true; }

            else return false;

        }

        public static bool operator !=(Vertex lhs, Vertex rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Vertex)) return false;

            return (this == (Vertex)obj);
        }

        public override int GetHashCode()
        {
            // The hash reads the current vectors, so if a vertex's vectors are replaced after it
            // becomes a hash set entry or dictionary key, it is not found again.
            return Coor.GetHashCode() + Normal.GetHashCode() + TexCoor.GetHashCode();
        }
	}
}
