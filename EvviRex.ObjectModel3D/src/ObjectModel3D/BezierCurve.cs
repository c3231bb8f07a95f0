/*
 * Holds control vertices in insertion order and samples a Bezier curve from their Bernstein blend,
 * mixing positions and texture coordinates with the same weights.
 */
using System;
using System.Collections.Generic;

namespace EvviRex.ObjectModel3D {
    public class BezierCurve {
        private List<Vertex> vertexList;

        public BezierCurve() {
            vertexList = new List<Vertex>();
        }

        public void AddVertex(Vertex v) {
            vertexList.Add(v);
        }

        public List<Vertex> InterpolateCurve(int segments) {
            List<Vertex> result = new List<Vertex>();

            if (vertexList.Count > 1) {
                for (int s = 0; s <= segments; s++) {
                    // The parameter runs evenly from 0 to 1, so segments = 4 yields t = 0, 0.25,
                    // 0.5, 0.75, 1, giving segments + 1 vertices.
                    double t = s == 0 ? 0.0 : Convert.ToDouble(s) / Convert.ToDouble(segments);
                    Vertex v = new Vertex();

                    for (int i = 0; i < vertexList.Count; i++) {
                        // Bernstein weight: for three vertices at t = 0.5 this gives 0.25, 0.5,
                        // 0.25, which sum to 1.
                        double weight = Convert.ToDouble(Binom(vertexList.Count - 1, i))
                                      * (Math.Pow(1 - t, vertexList.Count - 1 - i))
                                      * (Math.Pow(t, i));
                        v.Coor += weight * vertexList[i].Coor;
                        v.TexCoor += weight * vertexList[i].TexCoor;
                    }

                    result.Add(v);
                }
            }
            else {
                // A single vertex is returned unchanged, without sampling.
                result.Add(vertexList[0]);
            }

            return result;
        }

        private static int Binom(int n, int m) {
            // Builds row n of Pascal's triangle in place, updating right to left so each sum uses
            // the previous row; n = 3 gives 1, 3, 3, 1.
            int[] coeffs = new int[n + 1];

            coeffs[0] = 1;
            for (int k = 1; k <= n; k++) {
                coeffs[k] = 1;
                for (int j = k - 1; j > 0; j--) {
                    coeffs[j] += coeffs[j - 1];
                }
            }

            return coeffs[m];
        }

        /// <summary>
        ///  Berechnet die geschaetze Laenge der Kurve
        /// </summary>
        /// <returns> Die geschaetzte Laenge</returns>
        internal double GetLength() {
            double len = 0;
            // Sums the control polygon's edge lengths, not the sampled curve's.
            for (int i = 0; i < vertexList.Count - 1; i++) {
                len += (vertexList[i + 1].Coor - vertexList[i].Coor).Length();
            }
            return len;
        }
    }
}
