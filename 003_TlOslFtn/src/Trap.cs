/*
 * Holds one trap's n0, E, s, sigma, An and N. Every setter except n0 raises isChanged when the new
 * value differs from the stored one. isChanged can also be cleared or set directly by callers.
 */
namespace TlOslFtn
{
	public class Trap
	{
		private double n0__;
		private double E__;
		private double s__;
		private double sigma__;
		private double An__;
		private double N__;
		private bool isChanged__ = true;
		public double n0
		{
			get
			{
				return this.n0__;
			}
			set
			{
				// Stores a differing value but leaves isChanged alone, unlike every other setter.
				if (this.n0 != value)
				{
					this.n0__ = value;
				}
			}
		}
		public double E
		{
			get
			{
				return this.E__;
			}
			set
			{
				if (this.E__ != value)
				{
					this.isChanged__ = true;
					this.E__ = value;
				}
			}
		}
		public double s
		{
			get
			{
				return this.s__;
			}
			set
			{
				if (this.s__ != value)
				{
					this.isChanged__ = true;
					this.s__ = value;
				}
			}
		}
		public double sigma
		{
			get
			{
				return this.sigma__;
			}
			set
			{
				if (this.sigma__ != value)
				{
					this.isChanged__ = true;
					this.sigma__ = value;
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
		public double N
		{
			get
			{
				return this.N__;
			}
			set
			{
				if (this.N__ != value)
				{
					this.isChanged__ = true;
					this.N__ = value;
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
		public Trap(double n0, double E, double s, double sigma, double An, double N)
		{
			this.setParameter(n0, E, s, sigma, An, N);
			// Forces isChanged to true even when all arguments equal the zero field defaults.
			this.isChanged__ = true;
		}
		public void setParameter(double n0, double E, double s, double sigma, double An, double N)
		{
			this.n0 = n0;
			this.E = E;
			this.s = s;
			this.sigma = sigma;
			this.An = An;
			this.N = N;
		}
	}
}
