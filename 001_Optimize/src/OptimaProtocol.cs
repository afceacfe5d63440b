/*
 * Holds the settings for one optimization run. The nested SimplexProtocol keeps its own Tolerance
 * and InternalLoop, so its limits can differ from the outer ones.
 */
namespace Optimize {
	public class OptimaProtocol {
		public double Tolerance = 0.001;
		public int InternalLoop = 100;
		public int GridNumber = 1;
		public double StepSize = 0.2;
		public int RandomLoop = 200;
		public OptimaMethod optimaMethod = OptimaMethod.Simplex;
		public SimplexProtocol simplexProtocol;

	    /// <summary>
	    /// Field initializers run before this body, so the simplex settings start at 0.001 and 100.
	    /// </summary>
	    public OptimaProtocol() {
			simplexProtocol = new SimplexProtocol(Tolerance, InternalLoop);
		}
	    public OptimaProtocol(OptimaProtocol optimaProtocol) {
			simplexProtocol = new SimplexProtocol(Tolerance, InternalLoop);
			Copy(optimaProtocol);
		}

		/// <summary>
		/// Copies the nested simplex settings into the existing object instead of sharing the
		/// other's instance.
		/// </summary>
		public void Copy(OptimaProtocol optimaProtocol) {
			Tolerance = optimaProtocol.Tolerance;
			GridNumber = optimaProtocol.GridNumber;
			StepSize = optimaProtocol.StepSize;
			RandomLoop = optimaProtocol.RandomLoop;
			InternalLoop = optimaProtocol.InternalLoop;
			optimaMethod = optimaProtocol.optimaMethod;
			simplexProtocol.Copy(optimaProtocol.simplexProtocol);
		}
	}
}
