/*
 * Holds statistics gathered for one object: its GUID, name, bounding box, texture names, animation
 * flag and version, plus one StatisticsLOD per level-of-detail value. Each StatisticsLOD owns a
 * list of StatisticsPart entries. It computes its draw calls, triangles and vertices from that
 * list on every read, so they follow the current parts without any update step. Levels are found
 * or added through GetLOD, and parts are added through PartList.
 */
using System;
using System.Collections.Generic;
using EvviRex.Utils;

namespace EvviRex.ObjectModel3D
{
    /// <summary>
    /// Statistics for one level of detail; Value is the level number that GetLOD matches against.
    /// </summary>
    public class StatisticsLOD
    {
        private int m_LOD_value;
        private List<StatisticsPart> m_parts;

        public StatisticsLOD()
        {
            m_parts = new List<StatisticsPart>();
        }

        public int Value
        {
            get { return m_LOD_value; }
            set { m_LOD_value = value; }
        }

        public List<StatisticsPart> PartList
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

        /// <summary>
        /// Summed anew on each read, e.g. parts of 12 and 30 triangles give 42.
        /// </summary>
        public int Triangles
        {
            get
            {
                int triangles = 0;
                foreach (StatisticsPart part in m_parts)
                {
                    triangles += part.Triangles;
                }
                return triangles;
            }
        }

        /// <summary>
        /// Summed over the parts the same way as Triangles.
        /// </summary>
        public int Vertices
        {
            get
            {
                int vertices = 0;
                foreach (StatisticsPart part in m_parts)
                {
                    vertices += part.Vertices;
                }
                return vertices;
            }
        }

    }
    /// <summary>
    /// Counts for one part, together with the texture name it uses.
    /// </summary>
    public class StatisticsPart
    {
        private int m_triangles;
        private int m_vertices;

        /// <summary>
        /// Sort comparisons for part lists by vertices, triangles or texture name.
        /// </summary>
        public static System.Comparison<StatisticsPart> VerticesComparison = new System.Comparison<StatisticsPart>(
            delegate(StatisticsPart p1, StatisticsPart p2)
            {
                // Ascending order, so List.Sort with this puts the part with the fewest vertices
                // first.
                return p1.Vertices.CompareTo(p2.Vertices);
            });

        public static System.Comparison<StatisticsPart> TriangleComparison = new System.Comparison<StatisticsPart>(
            delegate(StatisticsPart p1, StatisticsPart p2)
            {
                return p1.Triangles.CompareTo(p2.Triangles);
            });

        public static System.Comparison<StatisticsPart> TextureComparison = new System.Comparison<StatisticsPart>(
            delegate(StatisticsPart p1, StatisticsPart p2)
            {
                // Uses string.CompareTo, which compares culture-sensitively rather than ordinally.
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
        private List<StatisticsLOD> m_lods;
    	
        /// <summary>
        /// Levels, bounding box and texture list are created here, so they are non-null right after
        /// construction.
        /// </summary>
        public ObjectStatistics()
        {
            m_lods = new List<StatisticsLOD>();
            BoundingBox = new BoundingBox();
            TextureList = new List<string>();
        }

        public BoundingBox BoundingBox { get; set; }
        public bool HasAnimations { get; set; }
        public List<string> TextureList { get; set; }
        public FSVersion Version { get; set; }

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

	    public List<StatisticsLOD> LOD
	    {
	        get { return m_lods; }
	    }

        /// <summary>
        /// Returns the entry with this LOD value, creating and appending one if none exists, so
        /// looking it up can grow the list.
        /// </summary>
        public StatisticsLOD GetLOD(int value)
        {
            foreach (StatisticsLOD lod in m_lods)
            {
                // Linear scan that returns the first entry with this value. On levels 50 and 200,
                // GetLOD(100) finds no match, appends level 100 at the end and returns it. The
                // list therefore keeps insertion order and is not sorted by value.
                if (lod.Value == value) return lod;
            }
            StatisticsLOD l = new StatisticsLOD();
            l.Value = value;
            m_lods.Add(l);
            return l;
        }
    }
}
