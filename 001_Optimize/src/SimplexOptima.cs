/*
 * Runs a Nelder-Mead downhill simplex over ErrorF. Simplex builds dim + 1 vertices around the
 * starting unknowns, and Iterate scores each one. Each pass replaces the worst vertex with its
 * reflection, expansion or contraction through the centroid of the others. When none of these
 * helps, the whole simplex shrinks toward the best vertex. This stops once the best error reaches
 * Tolerance or InternalLoop passes have run, then writes the best point into unknowns and returns
 * its error.
 */
using System;

namespace Optimize {
	public class SimplexOptima { 
		private SimplexProtocol simplexProtocol;
		private OptimaDialog optima;

		public SimplexOptima(OptimaDialog optima, SimplexProtocol simplexProtocol) {
			this.simplexProtocol = simplexProtocol;
			this.optima = optima;
		}
		public double Iterate(double[] unknowns) {
			int best, worst;

			int iterator = 0;
			int dim = unknowns.Length;

			Simplex simplex = new Simplex(unknowns, simplexProtocol.PrcntInitCoef);
			for (int i = 0; i < dim + 1; i++)
				simplex.s[i].error = optima.ErrorF(simplex.s[i].coord);

			do {
				best = simplex.bestVertex();
				worst = simplex.worstVertex();
				double[] mid = simplex.midPoint(worst);
				Vertex reflected = new Vertex(simplex.s[worst]);
				Coord.reflect(mid,  reflected.coord);
				reflected.error = optima.ErrorF(reflected.coord);

				// A reflection that beats the best vertex tries one step farther out. The
				// expansion is kept only if it is no worse than the reflection.
				if (reflected.error < simplex.s[best].error) {
					Vertex expanded = new Vertex(reflected);
					Coord.expand(mid, expanded.coord, simplexProtocol.ExpFactor);
					expanded.error = optima.ErrorF(expanded.coord);
					if (expanded.error <= reflected.error)
						simplex.s[worst] = expanded;
					else
						simplex.s[worst] = reflected;
				}

				else
				if (reflected.error <= simplex.s[worst].error)
					simplex.s[worst] = reflected;
				else {
					// The contraction moves the worst vertex toward the centroid, halfway with
					// ConFactor 0.5. If that is still worse, every other vertex is pulled toward
					// the best and all errors are scored again.
					Vertex contracted = new Vertex(simplex.s[worst]);
					Coord.contract(mid, contracted.coord, simplexProtocol.ConFactor);
					contracted.error = optima.ErrorF(contracted.coord);
					if (contracted.error <= simplex.s[worst].error)
						simplex.s[worst] = contracted;
					else {
						simplex.contract_all(best, simplexProtocol.ConFactor);
						for (int i = 0; i < dim + 1; i++)
							simplex.s[i].error = optima.ErrorF(simplex.s[i].coord);
					}
				}
				iterator++;
			}
			while (!(simplex.s[best].error <= simplexProtocol.Tolerance) && iterator < simplexProtocol.InternalLoop);
			best = simplex.bestVertex();

			for (int i = 0; i < dim; i++)
				unknowns[i] = simplex.s[best].coord[i];
			
			return simplex.s[best].error;
		}
	}

	public class Simplex {
		public Vertex[] s;

		public Simplex(double[] ukn, double prcntInitCoef) {
			int dim = ukn.Length;

			s = new Vertex[dim + 1];
			// Vertex 0 is the start point. Vertex i raises unknown i - 1 by PrcntInitCoef percent,
			// or sets it to 0.01 when it is zero or less. For example, start [2, 0] at 5 percent
			// gives [2.1, 0] and [2, 0.01].
			s[0].coord = Coord.copy(ukn);
			
			for (int i = 1; i < dim + 1; i++) {
				s[i].coord = Coord.copy(ukn);
				if (ukn[i - 1] <= 0.0)
					s[i].coord[i - 1] = 0.01;
				else
				s[i].coord[i - 1] = (1 + prcntInitCoef / 100.0) * ukn[i - 1];
			}
		}
		public double[] midPoint(int worst) {
			int dim = s[0].coord.Length;
			double[] midpoint = new double[dim];

			for (int j = 0; j < dim; j++)
				midpoint[j] = 0;

			for (int i = 0; i < s.Length; i++)
				if (i != worst)
					for (int j = 0; j < dim; j++)
						midpoint[j] += s[i].coord[j];

			// Leaving out the worst of the dim + 1 vertices leaves dim summands, so this yields
			// their centroid.
			for (int j = 0; j < dim; j++)
				midpoint[j] /= dim;

			return midpoint;
		}
		public int bestVertex() {
			int bstVtx = 0;
			double minError = Double.MaxValue;

			for (int i = 0; i < s.Length; i++)
				if (s[i].error <= minError) {
					minError = s[i].error;
					bstVtx = i;
				}
			return bstVtx;
		}
		public int worstVertex() {
			int worst = 0;
			double maxError = Double.MinValue;

			for (int i = 0; i < s.Length; i++)
				if (s[i].error >= maxError) {
					maxError = s[i].error;
					worst = i;
				}
			return worst;
		}
		public void contract_all(int best, double contractFactor) {
			for (int i = 0; i < s.Length; i++)
				if (i != best)
					Coord.contract(s[best].coord, s[i].coord, contractFactor);
		}
	}
}
