/*
 * Holds the simplex settings: expansion and contraction factors, the percent offset for the
 * initial vertices, the stopping error and the loop limit. Copy overwrites all five, and the copy
 * constructor relies on it.
 */
namespace Optimize {
	public class SimplexProtocol {
		public double ExpFactor = 2.0;
		public double ConFactor = 0.5;
		public double PrcntInitCoef = 5.0;
		public double Tolerance = 0.00001;
		public int InternalLoop = 100;

	    public SimplexProtocol(double Tolerance, int InternalLoop) {
			this.Tolerance = Tolerance;
			this.InternalLoop = InternalLoop;
		}
	    public SimplexProtocol(SimplexProtocol simplexProtocol) {
			Copy(simplexProtocol);
		}

		public void Copy(SimplexProtocol simplexProtocol) {
			ExpFactor = simplexProtocol.ExpFactor;
			ConFactor = simplexProtocol.ConFactor;
			PrcntInitCoef = simplexProtocol.PrcntInitCoef;
			Tolerance = simplexProtocol.Tolerance;
			InternalLoop = simplexProtocol.InternalLoop;
		}
	}
}
