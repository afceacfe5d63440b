namespace Optimize {
	/// <summary>
	/// No members or behaviour beyond an empty constructor.
	/// </summary>
	class HessianOptima {
		public HessianOptima() {
		}
	}
}
