/*
 * A point with its error; copying allocates a separate coord array.
 */
namespace Optimize {
	public struct Vertex {
		public double[] coord;
		public double error;
		public Vertex(int dim) {
			coord = new double[dim];
			error = 0.0;
		}
		public Vertex(Vertex vtx) {
			coord = Coord.copy(vtx.coord);
			error = vtx.error;
		}
	}
}
