using System;
using System.Collections.Generic;

namespace EvviRex
{
    public class StatLOD
    {
        private int m_LOD_value;
        private List<StatPart> m_parts;

        public StatLOD()
        {
            m_parts = new List<StatPart>();
        }

        public int Value
        {
            get { return m_LOD_value; }
            set { m_LOD_value = value; }
        }

        public List<StatPart> PartList
        {
            get { return m_parts; }
        }

        /// <summary>
        /// Each part counts as one draw call.
        /// </summary>
        public int DrawCalls
        {
            get { return m_parts.Count; }
        }

        public int Triangles
        {
            get
            {
                int triangles = 0;
                foreach (StatPart part in m_parts)
                {
                    triangles += part.Triangles;
                }
                return triangles;
            }
        }

        public int Vertices
        {
            get
            {
                int vertices = 0;
                foreach (StatPart part in m_parts)
                {
                    vertices += part.Vertices;
                }
                return vertices;
            }
        }

    }
    public class StatPart
    {
        private int m_triangles;
        private int m_vertices;

        /// <summary>
        /// Sort comparisons for part lists by vertices, triangles or texture name.
        /// </summary>
        public static System.Comparison<StatPart> VerticesComparison = new System.Comparison<StatPart>(
            delegate(StatPart p1, StatPart p2)
            {
                return p1.Vertices.CompareTo(p2.Vertices);
            });

        public static System.Comparison<StatPart> TriangleComparison = new System.Comparison<StatPart>(
            delegate(StatPart p1, StatPart p2)
            {
                return p1.Triangles.CompareTo(p2.Triangles);
            });

        public static System.Comparison<StatPart> TextureComparison = new System.Comparison<StatPart>(
            delegate(StatPart p1, StatPart p2)
            {
                return p1.Texture.CompareTo(p2.Texture);
            });

        public int Triangles
        {
            get { return m_triangles; }
            set { m_triangles = value; }
        }

        public int Vertices
        {
            get { return m_vertices; }
            set { m_vertices = value; }
        }

        public String Texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }
        /// <summary>
        /// Starts empty so the texture comparison never compares a null name.
        /// </summary>
        private String m_texture = "";
    }

    public class ObjectStatistics
    {
        private Guid m_guid;
        private String m_name;
        private List<StatLOD> m_lods;
    	
        public ObjectStatistics()
        {
            m_lods = new List<StatLOD>();
        }

	    public Guid GUID
	    {
	        get { return m_guid; }
	        set { m_guid = value; }
	    }
    	
	    public string Name
	    {
	        get { return m_name; }
	        set { m_name = value; }
	    }

	    public List<StatLOD> LOD
	    {
	        get { return m_lods; }
	    }

        /// <summary>
        /// Returns the entry with this LOD value, creating and appending one if none exists, so
        /// looking it up can grow the list.
        /// </summary>
        public StatLOD GetLOD(int value)
        {
            foreach (StatLOD lod in m_lods)
            {
                if (lod.Value == value) return lod;
            }
            StatLOD l = new StatLOD();
            l.Value = value;
            m_lods.Add(l);
            return l;
        }
    }
}
