/*
 * Static vector helpers for the simplex search: reflect, expand and contract rewrite a vertex's
 * coordinates in place about a center point, while copy, randomize, fill_vertex and update build
 * new arrays or vertices that share no storage with their input.
 */
using System;

namespace Optimize {
	public sealed class Coord {
		// One generator for every call: Randoms made in quick succession share a clock seed.
		private static Random random = new Random();

		public static double[] copy(double[] origin) {
			int dim = origin.Length;
			double[] newVtx = new double[dim];
			for (int i = 0; i < dim; i++)
				newVtx[i] = origin[i];
			return newVtx;
		}

		/// <summary>
		/// Mirrors origin through center, 2c - o per coordinate: center 1 and origin 3 give -1.
		/// </summary>
		public static void reflect(double[] center, double[] origin) {
			for (int i = 0, dim = center.Length; i < dim; i++)
				origin[i] = getReflectedVal(center[i], origin[i]); 
		}
		/// <summary>
		/// Moves origin farther from center, c + f(o - c): center 1, origin -1 and factor 2 give
		/// -3.
		/// </summary>
		public static void expand(double[] center, double[] origin, double expandFactor) {
			int dim = center.Length;
			for (int i = 0; i < dim; i++)
				if (center[i] != origin[i])
					origin[i] = getExpandedVal(center[i], origin[i], expandFactor); 
		}

		private static double getExpandedVal(double center, double origin, double expandFactor) {
			return (center + expandFactor * (origin - center));
		}
		private static double getReflectedVal(double center, double origin) {
			return (2.0 * center - origin);
		}
		/// <summary>
		/// Moves origin toward center, o + f(c - o): origin 3, center 1 and factor 0.5 give 2.
		/// </summary>
		public static void contract(double[] center, double[] origin, double contractionFactor) {
			for (int i = 0, dim = center.Length; i < dim; i++)
				origin[i] = origin[i] + contractionFactor * (center[i] - origin[i]);
		}

		/// <summary>
		/// Adds maxDeviation times a value in [0, 1) to each coordinate, so with a positive
		/// maxDeviation every point lies at or above the center.
		/// </summary>
		public static double[] randomize(double[] center, double maxDeviation) {
			int dim = center.Length;
			double[] origin = new double[dim];
			for (int i = 0; i < dim; i++) {
				origin[i] = center[i] + maxDeviation * random.NextDouble();
			}
			return origin;
		}

		public static Vertex fill_vertex(double[] unknowns) {
			int dim = unknowns.Length;
			Vertex v = new Vertex(dim);
			for (int i = 0; i < dim; i++)
				v.coord[i] = unknowns[i];
			return v;
		}

		public static double[] update(Vertex v) {
			int dim = v.coord.Length;
			double[] unknowns = new double[dim];
			for (int i = 0; i < dim; i++)
				unknowns[i] = v.coord[i];
			return unknowns;
		}
	}
}
