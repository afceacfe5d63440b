/*
 * Chooses which search runs: simplex, Hessian, or both.
 */
namespace Optimize {
	public enum OptimaMethod {
		Simplex, 
		Hessian, 
		Both
	};
}
