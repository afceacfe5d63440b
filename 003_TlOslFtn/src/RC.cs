/*
 * Holds one centre's m0, An and isRadiative. Changing An or isRadiative raises isChanged, but
 * setting m0 does not.
 */
namespace TlOslFtn
{
	public class RC
	{
		private double m0__;
		private double An__;
		private bool isRadiative__ = true;
		private bool isChanged__ = true;
		public double m0
		{
			get
			{
				return this.m0__;
			}
			set
			{
				// Stores a differing value but leaves isChanged alone, unlike the An and
				// isRadiative setters.
				if (this.m0 != value)
				{
					this.m0__ = value;
				}
			}
		}
		public double An
		{
			get
			{
				return this.An__;
			}
			set
			{
				if (this.An__ != value)
				{
					this.isChanged__ = true;
					this.An__ = value;
				}
			}
		}
		public bool isRadiative
		{
			get
			{
				return this.isRadiative__;
			}
			set
			{
				if (this.isRadiative__ != value)
				{
					this.isChanged__ = true;
					this.isRadiative__ = value;
				}
			}
		}
		public bool isChanged
		{
			get
			{
				return this.isChanged__;
			}
			set
			{
				this.isChanged__ = value;
			}
		}
		public RC(double m0, double An, bool isRadiative)
		{
			this.setParameter(m0, An, isRadiative);
			// Forces isChanged to true even when setParameter found no value different from the
			// field defaults.
			this.isChanged__ = true;
		}
		public void setParameter(double m0, double An, bool isRadiative)
		{
			this.m0 = m0;
			this.An = An;
			this.isRadiative = isRadiative;
		}
	}
}
