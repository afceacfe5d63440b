/*
 * Holds a trap model tag and five parameter slots, and converts them to and from text, XML and an
 * OTOR trap. Three methods decide which slots are fitted in each TL/OSL mode: one counts them, one
 * tests a slot, and one maps a fitted position back to a slot. These three must stay in agreement
 * about which indices each mode drops.
 */
using System;
using System.Xml;

using TlOslFtn;

namespace TlOslData
{
	public class TrapParam
	{

		public TrapModel trapModel;
		/// <summary>
		/// Slots hold energy, s, σ, An and N in that order, as labelled in setDefault.
		/// </summary>
		public Parameter[] param = new Parameter[5];

		/// <summary>
		/// Passes enum value 0 to the model constructor, which then fills the default slots.
		/// </summary>
		public TrapParam()
			: this(0)
		{
		}

		public TrapParam(TrapModel trapModel)
		{
			this.trapModel = trapModel;
			setDefault();
		}

		public TrapParam(TrapParam trap)
		{
			// The field initializer has already created the array, so each slot receives a new
			// Parameter copied from the source.
			this.setTrap(trap);
		}

		public void setTrap(TrapParam trap)
		{
			this.trapModel = trap.trapModel;
			for (int i = 0; i < param.Length; i++)
			{
				param[i] = new Parameter(trap.param[i]);
			}
		}

		public void setTrap(OTOR otor)
		{
			// Works on a copy so the caller's OTOR keeps its kinetic model; a non-GOK trap is
			// converted to GOK with a 1.0E10 parameter before its values are read.
			OTOR copy = new OTOR(otor);

			if (copy.kineticModel != OTORKineticModel.GOK)
				copy.changeKineticModel(OTORKineticModel.GOK, new Parameter(1.0E10));

			this.param[0] = new Parameter(copy.param[0]);
			this.param[1] = new Parameter(copy.param[1]);
			this.param[2] = new Parameter(copy.param[2]);
			// Slot 3 receives the product of OTOR parameters 3 and 5, and only its val changes, so
			// its other settings stay as they were.
			this.param[3].val = copy.param[3].val * copy.param[5].val;
			this.param[4] = new Parameter(copy.param[4]);
		}

		public void setDefault()
		{
			this.param[0] = new Parameter(1.5, 0.3, 2.5, 0.2, 3.5, false, "Energy(eV)");
			this.param[1] = new Parameter(1e17, 1e11, 1e21, 10000, 1e28, true, "s");
			this.param[2] = new Parameter(1e-17, 1e-22, 1e-12, 1e-25, 1e-9, true, "σ");
			this.param[3] = new Parameter(1e-10, 1e-13, 1e-7, 1e-15, 1e-4, true, "An");
			this.param[4] = new Parameter(1e11, 1e8, 1e18, 100000, 1e18, true, "N");
		}

		public void changeTrapModel(TrapModel trapModel)
		{
		}

		public int getNumParameters()
		{
			// Only the standard model has parameters, so for any other model ToString and ToXML
			// write no slots.
			switch (this.trapModel)
			{
				case TrapModel.TrapModel_STD:
					return 5;
				default:
					break;
			}
			return 0;
		}

		public int getNumParametersConsiderTlOslMode(TlOslMode tlOslMode)
		{
			// For the standard model: TL gives 4 (without slot 2), OSL gives 3 (slots 2 to 4),
			// TLOSL gives 5.
			if (tlOslMode == TlOslMode.TL)
				return this.getNumParameters() - 1;
			else if (tlOslMode == TlOslMode.OSL)
				return this.getNumParameters() - 2;
			else if (tlOslMode == TlOslMode.TLOSL)
				return this.getNumParameters();
			else
				return 0;
		}

		/// <summary>
		/// True when the parameter at this index is fitted in the given mode. The TL mode excludes
		/// index 2, OSL excludes 0 and 1, and None excludes all.
		/// </summary>
		public bool isContainedUnknownParameter(int index, TlOslMode tlOslMode)
		{
			if (index >= this.getNumParameters())
				return false;
			if (tlOslMode == TlOslMode.TL && index == 2)
				return false;
			if (tlOslMode == TlOslMode.OSL && (index == 0 || index == 1))
				return false;
			if (tlOslMode == TlOslMode.None)
				return false;

			return true;
		}

		/// <summary>
		/// Maps the position among the fitted parameters to a slot index by skipping the excluded
		/// ones. For example, in TL mode order 2 gives index 3.
		/// </summary>
		public int getIndex(int order, TlOslMode tlOslMode)
		{
			// OSL maps order 0 to slot 2; in TL mode, orders 0 and 1 map to slots 0 and 1
			// unchanged.
			if (tlOslMode == TlOslMode.TL && order >= 2)
				return order + 1;
			if (tlOslMode == TlOslMode.OSL)
				return order + 2;
			return order;
		}

		public string getTrapModelStr()
		{
			return getTrapModelStr(this.trapModel);
		}

		public static string getTrapModelStr(TrapModel km)
		{
			switch (km)
			{
				case TrapModel.TrapModel_STD:
					return "Standard";
				default:
					return "Unknown";
			}
		}

		public static TrapModel getTrapModel(string str)
		{
			// Both branches give TrapModel_STD, so every input string yields the standard model.
			if (str == getTrapModelStr(TrapModel.TrapModel_STD))
				return TrapModel.TrapModel_STD;
			else
				return TrapModel.TrapModel_STD;
		}

		public override string ToString()
		{
			string ret = this.getTrapModelStr() + "\r\n";
			for (int i = 0; i < this.getNumParameters(); i++)
			{
				ret += this.param[i];
			}
			return ret;
		}

		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement trapModelElement = doc.CreateElement("Trap");
			trapModelElement.SetAttribute("kind", this.getTrapModelStr());

			for (int i = 0; i < this.getNumParameters(); i++)
			{
				trapModelElement.AppendChild(this.param[i].ToXML(doc));
			}

			return trapModelElement;
		}

		public void setFromXML(XmlElement trapElement)
		{
			// The model is read from the element's first attribute, the "kind" that ToXML writes;
			// an unrecognised value leaves trapModel unchanged.
			string tm = trapElement.Attributes[0].InnerText;
			if (tm.Equals(getTrapModelStr(TrapModel.TrapModel_STD)))
			{
				this.trapModel = TrapModel.TrapModel_STD;
			}

			// Resetting first means a slot with no matching child keeps its default; children are
			// matched to slots in document order.
			this.setDefault();

			//Parameter
			XmlNodeList paramNodeList = trapElement.SelectNodes("parameter");
			for (int i = 0; i < paramNodeList.Count; i++)
			{
				this.param[i].setFromXML((XmlElement)paramNodeList.Item(i));
			}
		}
	}

}
