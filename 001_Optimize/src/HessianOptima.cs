using System;

namespace Optimize {
	/// <summary>
	/// Damped Newton (Levenberg-Marquardt) search on the gradient and Hessian of ErrorF, both
	/// taken by finite differences.
	/// </summary>
	class HessianOptima {
		private OptimaProtocol optimaProtocol;
		private OptimaDialog optima;

		public HessianOptima(OptimaDialog optima, OptimaProtocol optimaProtocol) {
			this.optimaProtocol = optimaProtocol;
			this.optima = optima;
		}
		/// <summary>
		/// Overwrites unknowns with the best point found and returns that point's error.
		/// </summary>
		public double Iterate(double[] unknowns) {
			int dim = unknowns.Length;
			double[] x = Coord.copy(unknowns);
			double error = optima.ErrorF(x);
			double[] h = new double[dim];
			double[] g = new double[dim];
			double[,] hessian = new double[dim, dim];
			double lambda = 0.001;
			bool isMoved = true;

			// Each step either keeps a lower point or, failing that, raises the damping; the
			// derivatives are taken again only after a kept step.
			for (int iterator = 0; error > optimaProtocol.Tolerance && iterator < optimaProtocol.InternalLoop; iterator++) {
				if (isMoved) {
					// The unknowns are each parameter's value mapped to 0..1 across its range
					// (log or linear), so E 1.5 eV and s 1e17 alike lie within 0..1; the step is
					// 1e-4 of the value, and 1e-6 at least for a value near 0.
					for (int i = 0; i < dim; i++)
						h[i] = 1e-4 * Math.Max(Math.Abs(x[i]), 0.01);
					double[] up = new double[dim];
					for (int i = 0; i < dim; i++) {
						up[i] = errorAt(x, i, h[i], i, 0);
						double down = errorAt(x, i, -h[i], i, 0);
						g[i] = (up[i] - down) / (2 * h[i]);
						hessian[i, i] = (up[i] - 2 * error * error + down) / (h[i] * h[i]);
					}
					for (int i = 0; i < dim; i++)
						for (int j = 0; j < i; j++)
							hessian[i, j] = hessian[j, i] = (errorAt(x, i, h[i], j, h[j]) - up[i] - up[j] + error * error) / (h[i] * h[j]);
					isMoved = false;
				}
				double[] step = solve(hessian, lambda, g);
				if (step != null) {
					double[] trial = Coord.copy(x);
					for (int i = 0; i < dim; i++)
						trial[i] -= step[i];
					double trialError = optima.ErrorF(trial);
					if (trialError < error) {
						x = trial;
						error = trialError;
						lambda /= 10;
						isMoved = true;
						continue;
					}
				}
				lambda *= 10;
			}

			for (int i = 0; i < dim; i++)
				unknowns[i] = x[i];

			return error;
		}

		/// <summary>
		/// The square of ErrorF at x moved by di in unknown i and dj in unknown j. ErrorF is an RMS,
		/// a cone about an exact fit where Newton steps only crawl; its square is smooth there and
		/// has the same minimum, so the derivatives are taken of the square.
		/// </summary>
		private double errorAt(double[] x, int i, double di, int j, double dj) {
			double[] p = Coord.copy(x);
			p[i] += di;
			p[j] += dj;
			double error = optima.ErrorF(p);
			return error * error;
		}

		/// <summary>
		/// Solves (a + lambda * diag|a|) s = b by Cholesky; null when that matrix is not positive
		/// definite.
		/// </summary>
		private static double[] solve(double[,] a, double lambda, double[] b) {
			int n = b.Length;
			double[,] l = new double[n, n];
			for (int i = 0; i < n; i++)
				for (int j = 0; j <= i; j++) {
					double sum = a[i, j];
					if (i == j)
						sum += lambda * Math.Abs(a[i, i]);
					for (int k = 0; k < j; k++)
						sum -= l[i, k] * l[j, k];
					if (i != j)
						l[i, j] = sum / l[j, j];
					else
					if (sum > 0)
						l[i, i] = Math.Sqrt(sum);
					else
						return null;
				}
			double[] s = new double[n];
			for (int i = 0; i < n; i++) {
				s[i] = b[i];
				for (int k = 0; k < i; k++)
					s[i] -= l[i, k] * s[k];
				s[i] /= l[i, i];
			}
			for (int i = n - 1; i >= 0; i--) {
				for (int k = i + 1; k < n; k++)
					s[i] -= l[k, i] * s[k];
				s[i] /= l[i, i];
			}
			return s;
		}
	}
}
