/*
 * Computes boolean combinations of two polygons by classifying their edges and tracing loops. The
 * constructor takes clones of both inputs and splits edges at every crossing, so no edge crosses
 * the other boundary mid-span. It then labels each edge by where its midpoint lies relative to the
 * other polygon, and maps vertex coordinates to the edges touching them. Each result property
 * resets the visited flags, picks unvisited edges of the operation's start types, and walks from
 * edge to edge through allowed types until a loop closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// my namespaces
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
	public class BooleanOperator
	{
		private Polygon polA;
		private Polygon polB;

		/// <summary>
		/// Class of each edge; a boundary shared by both polygons is stored once, as AandB.
		/// </summary>
		private Dictionary<Edge, EdgeType> edgeDict;
		/// <summary>
		/// Keyed by Vector3d coordinate, so edges connect wherever their endpoint keys compare
		/// equal.
		/// </summary>
		private Dictionary<Vector3d, List<Edge>> connectionDict;
		private Dictionary<Edge, bool> visitedDict;

		/// <summary>
		/// For each operation, entries 0 and 1 are the types a loop may start on, and all three may
		/// be followed while walking; Ignore fills the third slot where shared edges are not used.
		/// </summary>
		private Dictionary<BooleanType, EdgeType[]> preferedEdges;

		private enum BooleanType
		{
			Union,
			Intersection,
			AminusB,
			BminusA
		}

		private enum EdgeType
		{
			Aonly,
			Bonly,
			AwithinB,
			BwithinA,
			AandB,
			Ignore
		}

		/// <summary>
		/// Splitting must come before classification, since classification tests midpoints of the
		/// final edges. The connection map is built from the classified set, so shared edges
		/// dropped as duplicates never join a walk.
		/// </summary>
		public BooleanOperator(Polygon a, Polygon b)
		{
			// set input
			polA = a.Clone();
			polB = b.Clone();

			FillPreferedEdges();

			// split edges to get minimal amount of edges to be classified
			SplitEdges(true);

			// classify edges
			ClassifyEdges();

			// build connection dictionary
			BuildConnectionDict();
		}

		private void FillPreferedEdges()
		{
			preferedEdges = new Dictionary<BooleanType, EdgeType[]>();

			EdgeType[] union = new EdgeType[3];
			union[0] = EdgeType.Aonly;
			union[1] = EdgeType.Bonly;
			union[2] = EdgeType.AandB;
			preferedEdges.Add(BooleanType.Union, union);

			EdgeType[] intersection = new EdgeType[3];
			intersection[0] = EdgeType.AwithinB;
			intersection[1] = EdgeType.BwithinA;
			intersection[2] = EdgeType.AandB;
			preferedEdges.Add(BooleanType.Intersection, intersection);

			EdgeType[] AminusB = new EdgeType[3];
			AminusB[0] = EdgeType.Aonly;
			AminusB[1] = EdgeType.BwithinA;
			AminusB[2] = EdgeType.Ignore;
			preferedEdges.Add(BooleanType.AminusB, AminusB);

			EdgeType[] BminusA = new EdgeType[3];
			BminusA[0] = EdgeType.Bonly;
			BminusA[1] = EdgeType.AwithinB;
			BminusA[2] = EdgeType.Ignore;
			preferedEdges.Add(BooleanType.BminusA, BminusA);
		}

		/// <summary>
		/// The loop bounds are re-read on every iteration, so edges created by a split are also
		/// tested against the other polygon. A crossing on an existing corner does not split that
		/// side.
		/// </summary>
		private void SplitEdges(bool first)
		{
			int intersections = 0;
			// split edges until there are no more intersections
			for (int i = 0; i < polA.NumVertices; i++)
			{
				Edge eA = polA.Edges[i];

				for (int j = 0; j < polB.NumVertices; j++)
				{
					Edge eB = polB.Edges[j];

					LineIntersection li = new LineIntersection(eA.Line, eB.Line);

					if (li.IntersectsOnA && li.IntersectsOnB)
					{
						// interpolate attributes
						Vertex newVertexForA = null;
						Vertex newVertexForB = null;

						if (li.IntersectsOnCornerA == false)
						{
							// positions
							Vector3d p = li.Intersection;

							// normals
							Vector3d nA = eA.Vertices[0].Normal + li.IntersectionFactorA * (eA.Vertices[1].Normal - eA.Vertices[0].Normal);
							nA.Type = Vector3d.VectorType.Coordinate;

							// tex coords
							Vector3d tA = eA.Vertices[0].TexCoor + li.IntersectionFactorA * (eA.Vertices[1].TexCoor - eA.Vertices[0].TexCoor);

							newVertexForA = new Vertex();
							newVertexForA.Coor = p;
							newVertexForA.Normal = nA;
							newVertexForA.TexCoor = tA;
						}
						
						if (li.IntersectsOnCornerB == false)
						{
							// positions
							Vector3d p = li.Intersection;

							// normals
							Vector3d nB = eB.Vertices[0].Normal + li.IntersectionFactorB * (eB.Vertices[1].Normal - eB.Vertices[0].Normal);
							nB.Type = Vector3d.VectorType.Coordinate;

							// tex coords
							Vector3d tB = eB.Vertices[0].TexCoor + li.IntersectionFactorB * (eB.Vertices[1].TexCoor - eB.Vertices[0].TexCoor);

							newVertexForB = new Vertex();
							newVertexForB.Coor = p;
							newVertexForB.Normal = nB;
							newVertexForB.TexCoor = tB;
						}

						if (newVertexForA != null)
						{
							polA.SplitEdge(eA, newVertexForA);
							intersections ++;
						}
						if (newVertexForB != null)
						{
							polB.SplitEdge(eB, newVertexForB);
							intersections ++;
						}
					}
				}
			}

			// in case of A inside B or B inside A (no intersection but still need boolean operations)
			if (intersections == 0 && first == true)
			{
				if (polA.IsInside(polB.GetVertex(0).Coor) == InsidePolygon.Inside)
				{
					FixPolyInside(polA, polB);
					SplitEdges(false);
				}
				else if (polB.IsInside(polA.GetVertex(0).Coor) == InsidePolygon.Inside)
				{
					FixPolyInside(polB, polA);
					SplitEdges(false);
				}
			}
		}

		private void FixPolyInside(Polygon outPoly, Polygon inPoly)
		{
			double y = inPoly.GetBoundingBox().max.y;

			for (int i = 0; i < inPoly.NumVertices; i++)
			{
				if (inPoly.GetVertex(i).Coor.y == y)
				{
					// split edge behind
					Vertex v = inPoly.GetVertex(i).Copy();
					// The new vertex is placed beyond the outer polygon's top by 10% of its height,
					// which forces crossings with it.
					BoundingBox outBox = outPoly.GetBoundingBox();
					// E.g. an outer box spanning y 0 to 10 puts the new vertex at y = 11.
					v.Coor.y = outBox.max.y + 0.1 * (outBox.max.y - outBox.min.y);
					inPoly.SplitEdge(inPoly.Edges[i], v);

					// split edge in front to show the split
					inPoly.SplitEdge(inPoly.Edges[i + 1], inPoly.GetVertex(i));

					break;
				}
			}
		}

		/// <summary>
		/// A midpoint test is enough because splitting left no edge crossing the other boundary
		/// mid-span. For border edges, only the first of a coincident pair, in either direction, is
		/// kept.
		/// </summary>
		private void ClassifyEdges()
		{
			// init dictionary
			edgeDict = new Dictionary<Edge, EdgeType>();

			// for each edge in A 
			foreach (Edge eA in polA.Edges)
			{
				Vector3d mid = (eA.Vertices[0].Coor + eA.Vertices[1].Coor) / 2.0;

				InsidePolygon insidePol = polB.IsInside(mid);

				if (insidePol == InsidePolygon.Outside)
				{
					edgeDict.Add(eA, EdgeType.Aonly);
				}
				else if (insidePol == InsidePolygon.Border)
				{
					if (SimilarEdgeAlreadyInSet(eA) == false)
					{ 
						edgeDict.Add(eA, EdgeType.AandB);
					}
				}
				else // if (insidePol == InsidePolygon.Inside
				{
					edgeDict.Add(eA, EdgeType.AwithinB);
				}
			}

			// for each edge in B
			foreach (Edge eB in polB.Edges)
			{
				Vector3d mid = (eB.Vertices[0].Coor + eB.Vertices[1].Coor) / 2.0;

				InsidePolygon insidePol = polA.IsInside(mid);

				if (insidePol == InsidePolygon.Outside)
				{
					edgeDict.Add(eB, EdgeType.Bonly);
				}
				else if (insidePol == InsidePolygon.Border)
				{
					if (SimilarEdgeAlreadyInSet(eB) == false)
					{
						edgeDict.Add(eB, EdgeType.AandB);
					}
				}
				else // if (insidePol == InsidePolygon.Inside
				{
					edgeDict.Add(eB, EdgeType.BwithinA);
				}
			}
		}

		/// <summary>
		/// Linear scan over all classified edges, matching in the same or reversed direction.
		/// </summary>
		private bool SimilarEdgeAlreadyInSet(Edge eb)
		{
			foreach (KeyValuePair<Edge, EdgeType> entry in edgeDict)
			{
				if (entry.Key.IsReverseOf(eb) || entry.Key.IsEqualTo(eb))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each edge is registered under both endpoint coordinates.
		/// </summary>
		private void BuildConnectionDict()
		{
			// build connection dictionary
			connectionDict = new Dictionary<Vector3d, List<Edge>>();

			foreach (Edge e in edgeDict.Keys)
			{
				foreach (Vertex v in e.Vertices)
				{
					if (connectionDict.ContainsKey(v.Coor))
					{
						connectionDict[v.Coor].Add(e);
					}
					else
					{
						List<Edge> list = new List<Edge>();
						list.Add(e);
						connectionDict.Add(v.Coor, list);
					}
				}
			}
		}

		private void InitVistedDict()
		{
			visitedDict = new Dictionary<Edge, bool>();
			foreach (Edge e in edgeDict.Keys)
			{
				visitedDict.Add(e, false);
			}
		}

		/// <summary>
		/// Each outer iteration marks at least its start edge visited, so the loop ends once no
		/// unvisited start edge remains. The start edge adds both vertices, and each following edge
		/// adds only its end vertex.
		/// </summary>
		private List<Polygon> GetBooleanResult(BooleanType btype)
		{
			List<Polygon> polygons = new List<Polygon>();

			InitVistedDict();

			Edge fresh;

			while ((fresh = GetStartEdge(btype)) != null)
			{
				Polygon poly = new Polygon();

				// add the start edge
				poly.AddVertex(fresh.Vertices[0]);
				poly.AddVertex(fresh.Vertices[1]);
				visitedDict[fresh] = true;

				// GetNextPol
				while ((fresh = GetNextEdge(fresh, btype)) != null)
				{
					poly.AddVertex(fresh.Vertices[1]);
					visitedDict[fresh] = true;
				}

				// save the polygon
				if (poly.Edges.Count > 2)
				{
					poly.CleanPolygon();
					polygons.Add(poly);
				}
			}

			return polygons;
		}

		public List<Polygon> Union
		{
			get
			{
				return GetBooleanResult(BooleanType.Union);
			}
		}

		public List<Polygon> Intersection
		{
			get
			{
				return GetBooleanResult(BooleanType.Intersection);
			}
		}

		public List<Polygon> AminusB
		{
			get
			{
				return GetBooleanResult(BooleanType.AminusB);
			}
		}
		public List<Polygon> BminusA
		{
			get
			{
				return GetBooleanResult(BooleanType.BminusA);
			}
		}

		/// <summary>
		/// Returns the first unvisited edge in dictionary order whose type is one of the two start
		/// types, so AandB edges never begin a loop.
		/// </summary>
		private Edge GetStartEdge(BooleanType btype)
		{
			// start edge types depend on the boolean opeation
			// union			: Conly, Donly
			// intersection		: CwithinD, DwithinC
			// C minus D(A-B)	: Conly, DwithinC
			// D minus C(B-A)	: Donly, CwithinD
			
			foreach (Edge e in edgeDict.Keys)
			{
				if (visitedDict[e] == false)
				{
					if (edgeDict[e] == preferedEdges[btype][0] || edgeDict[e] == preferedEdges[btype][1])
					{
						return e;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Candidates touch prev's end coordinate, are unvisited, are not prev reversed, and have
		/// an allowed type. When several qualify, the one turning closest to 90° wins: a 90° turn
		/// (deviation 0) beats a 45° turn (deviation about 0.785).
		/// </summary>
		private Edge GetNextEdge(Edge prev, BooleanType btype)
		{
			// list the possible edges
			List<Edge> edgeList = new List<Edge>();


			foreach (Edge e in connectionDict[prev.Vertices[1].Coor])
			{
				if (visitedDict[e] == false && e.IsReverseOf(prev) == false)
				{
					if (edgeDict[e] == preferedEdges[btype][0] || edgeDict[e] == preferedEdges[btype][1] || edgeDict[e] == preferedEdges[btype][2])
					{
						// The candidate is reversed so its first vertex sits at the join and
						// Vertices[1] continues the walk; the stored edge itself changes
						// direction.
						if (e.Vertices[0].Coor != prev.Vertices[1].Coor)
						{
							e.Reverse();
						}
						edgeList.Add(e);
					}
				}
			}

			// if there are no possible edges
			if (edgeList.Count == 0)
			{
				return null;
			}
			// if there is only one possible edge
			else if (edgeList.Count == 1)
			{
				return edgeList[0];
			}
			// else select edge with smallest deviation from orthogonal
			//		for all candiate edges choose the one closest to PI/2 difference
			else
			{
				double bestDeviation = Double.MaxValue;
				Edge bestEdge = null;

				Vector3d prevDir = prev.Line.Direction.Clone();
				prevDir.Normalize();

				foreach (Edge e in edgeList)
				{
					// testedge direction
					Vector3d currDir = e.Line.Direction.Clone();
					currDir.Normalize();

					// current angle to orthogonal
					double angle = Math.Acos(prevDir.Dot(currDir));

					if (Math.Abs((Math.PI / 2.0) - angle) < bestDeviation)
					{
						bestDeviation = Math.Abs((Math.PI / 2.0) - angle);
						bestEdge = e;
					}
				}
				return bestEdge;
			}
		}
	}
}
