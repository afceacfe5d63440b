/*
 * Holds one trap's kinetic model and an eight-slot parameter array, and turns them into a TLglow
 * curve function. setDefault fills the slots according to the model, and changeKineticModel
 * switches models while carrying values across. createFtn builds the model-specific TLglow
 * subclass, and adjustFtn pushes updated values into an existing one; both derive beta from the
 * stimulation brightness and slot 2. getNumParameters, getIndex and the TL/OSL mode helpers decide
 * which leading slots count as unknowns. ToXML writes the slots the model uses, and setFromXML
 * infers the TL/OSL mode from how many parameter nodes it finds and maps them back into slots.
 */
using System;
using TlOslFtn;
namespace TlOslData {
	public class Trap {

		/// <summary>
		/// setDefault, changeKineticModel, createFtn, adjustFtn and the XML methods all switch on
		/// this value, so it must hold the intended model before setDefault is called.
		/// </summary>
		public KineticModel kineticModel;
		/// <summary>
		/// A trap built without arguments starts with the ExpApproxG model and its defaults.
		/// </summary>
		public Trap()
			: this(KineticModel.ExpApproxG) {
		}
		/// <summary>
		/// The field initializer runs before any constructor body, so the array exists when
		/// setDefault fills it. The slots hold energy, frequency factor, σ, a model-dependent slot
		/// 3 (R, b or α), N, Am (α under ExpApproxG2), m0 and nc0; only the first
		/// getNumParameters() slots feed the model.
		/// </summary>
		public Parameter[] param = new Parameter[8];
		public Trap(KineticModel kineticModel) {
			this.kineticModel = kineticModel;
			setDefault();
		}

		/// <summary>
		/// The energy is set after setDefault, so it overrides SecondOrderK's default of 2.0 as
		/// well.
		/// </summary>
		public Trap(KineticModel kineticModel, double energyLevel) {
			this.kineticModel = kineticModel;
			setDefault();
			param[0].val = energyLevel;
		}
		/// <summary>
		/// Each slot gets a new Parameter built from the source's, and setDefault is not called; a
		/// null trap throws on the first field access.
		/// </summary>
		public Trap(Trap trap) {
			kineticModel = trap.kineticModel;
			for (int i = 0; i < param.Length; i++)
				param[i] = new Parameter(trap.param[i]);
		}
		/// <summary>
		/// Replaces the Parameter objects rather than updating them, so code still holding the old
		/// slot objects will not see later edits to this trap.
		/// </summary>
		public void setTrap(Trap trap) {
			kineticModel = trap.kineticModel;
			for (int i = 0; i < param.Length; i++)
				param[i] = new Parameter(trap.param[i]);
		}
		/// <summary>
		/// Every call creates eight new Parameter objects with shared defaults, then the switch
		/// below retags or repurposes slots for the current model.
		/// </summary>
		public void setDefault() {
			// E: Trap depth
			param[0] = new Parameter(1.5, 0.7, 2.5, 0.5, 3.0, false, "Energy(eV)");
			// s: Frequency factor
			param[1] = new Parameter(1.0E+17, 1.0E+11, 1.0E+21, 1.0E+04, 1.0E+27, true, "s");
			// sigma: Cross sectional area of the optical SCL trap
			param[2] = new Parameter(1.0, 1.0E-10, 1.0E+10, 1.0E-20, 1.0E+20, true, "σ");

			// b: Paramtyer b for GOK-MTCM model
			param[3] = new Parameter(1.0, 1.0E-05, 1.0E+05, 1.0E-10, 1.0E+08, true, "R");
			// r: Number of recombination centers per unit volume
			param[4] = new Parameter(1.0E+11, 1.0E+08, 1.0E+14, 1.0E+05, 1.0E+17, true, "N");
			// Am: Amorphous factor
			param[5] = new Parameter(1.0E-10, 1.0E-13, 1.0E-07, 1.0E-15, 1.0E-04, true, "Am");
			// m0: Initial concentration of trapped electrons
			param[6] = new Parameter(1.0E+9, 1.0E+05, 1.0E+13, 1.0E+03, 1.0E+15, true, "m0");
			// nc0: Initial concentration of electrons in the CB
			param[7] = new Parameter(100.0, 1.0, 10000.0, 1.0E-3, 1.0E+10, true, "nc0");
			// FirstOrderK, ExpApproxG and FullIteration keep the shared defaults. GeneralOrderK
			// and MixedOrderK reuse slot 3 as b or α, and ExpApproxG2 reuses slot 5 as α.
			switch (kineticModel) {
				case KineticModel.FirstOrderK:
					break;
				case KineticModel.SecondOrderK:
					param[0].val = 2.0;
					param[1].tag = "s'";
					break;
				case KineticModel.GeneralOrderK:
					param[1].tag = "s\"";
					param[3].setParameter(1.5, 0.7, 5.0, 0.0, 7.0, false, "b");

					break;
				case KineticModel.MixedOrderK:
					param[1].tag = "s\"";
					param[3].setParameter(0.5, 0.001, 0.995, 0.0, 1.0, false, "α");
					break;
				case KineticModel.ExpApproxG2:
					param[5].setParameter(0.5, 0.001, 1.0, 0.0, 1.0, false, "α");
					break;
			}
		}
		/// <summary>
		/// The count matches the leading slots passed by createFtn, for example 5 for ExpApproxG
		/// (E, s, σ, R, N). The default branch gives 8 for FullIteration and any other value.
		/// </summary>
		public int getNumParameters() {
			switch (kineticModel) {
				case KineticModel.FirstOrderK:
					return 3;
				case KineticModel.SecondOrderK:
					return 3;
				case KineticModel.GeneralOrderK:
					return 4;
				case KineticModel.MixedOrderK:
					return 4;
				case KineticModel.ExpApproxG:
					return 5;
				case KineticModel.ExpApproxG2:
					return 6;
				default:
					return 8;
			}
		}
		/// <summary>
		/// TL_ONLY drops σ (slot 2) and OSL_ONLY drops E and s (slots 0 and 1). For GeneralOrderK
		/// this gives 4, 3 or 2; NONE or an unlisted mode gives 0.
		/// </summary>
		public int getNumParametersConsiderTlOslMode(TlOslMode tlOslMode) {
			if (tlOslMode == TlOslMode.TL_ONLY)
				return getNumParameters() - 1;
			else if (tlOslMode == TlOslMode.OSL_ONLY)
				return getNumParameters() - 2;
			else if (tlOslMode == TlOslMode.TL_OSL)
				return getNumParameters();
			else
				return 0;
		}
		/// <summary>
		/// The range check comes first, so an index beyond the model's slots is never an unknown,
		/// whatever the mode.
		/// </summary>
		public bool isContainedUnknownParameter(int index, TlOslMode tlOslMode) {
			if (index >= getNumParameters())
				return false;
			if (tlOslMode == TlOslMode.TL_ONLY && index == 2) return false; // Remove Light parameter(axis[2])
			// The frequency factor in slot 1 is excluded along with energy, which matches the
			// minus two in getNumParametersConsiderTlOslMode.
			if (tlOslMode == TlOslMode.OSL_ONLY && (index == 0 || index == 1)) return false; // Remove Energy parameter(index[0])
			if (tlOslMode == TlOslMode.NONE) return false;
			return true;
		}
		/// <summary>
		/// Maps a position among the included unknowns to its slot, with no range check. Under
		/// TL_ONLY, orders 0, 1, 2 map to slots 0, 1, 3, skipping σ. Under OSL_ONLY, order 0 maps
		/// to slot 2. Other modes map each order to the same slot.
		/// </summary>
		public int getIndex(int order, TlOslMode tlOslMode) {
			if (tlOslMode == TlOslMode.TL_ONLY && order >= 2)
				return order + 1;
			if (tlOslMode == TlOslMode.OSL_ONLY)
				return order + 2;
			return order;
		}
		/// <summary>
		/// paramN0 is passed first, followed by E and s, beta, and then slots 3 onward up to the
		/// model's parameter count. The default branch builds the full-iteration function.
		/// </summary>
		public TLglow createFtn(Parameter paramN0, Parameter paramStimLightRelBrightness, TempData tempData, StimLightData stimLightData) {
			TLglow tlglow;
			// The effective stimulation rate is the relative brightness times σ; for example, 0.5
			// × 1.0 gives a beta of 0.5.
			double beta = paramStimLightRelBrightness.val * param[2].val;
			switch (kineticModel) {
				case KineticModel.FirstOrderK:
					tlglow = new TLglow1OK(paramN0.val, param[0].val, // E
						param[1].val, beta, tempData, stimLightData);
					break;
				case KineticModel.SecondOrderK:
					tlglow = new TLglow2OK(paramN0.val, param[0].val, // E
						param[1].val, beta, tempData, stimLightData);
					break;
				case KineticModel.GeneralOrderK:
					tlglow = new TLglowGOK(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, tempData, stimLightData);
					break;
				case KineticModel.MixedOrderK:
					tlglow = new TLglowMOK(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, tempData, stimLightData);
					break;
				case KineticModel.ExpApproxG:
					tlglow = new TLglowGA(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val, tempData, stimLightData);
					break;
				case KineticModel.ExpApproxG2:
					tlglow = new TLglowGA2(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val, param[5].val, tempData, stimLightData);
					break;
				default:
					tlglow = new TLglowFI(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val, tempData, stimLightData);
					break;
			}
			return tlglow;
		}
		/// <summary>
		/// The argument list follows this trap's current model, so tlglow should be the object
		/// createFtn built under that same model. beta is recomputed the same way as in createFtn.
		/// </summary>
		public void adjustFtn(TLglow tlglow, Parameter paramN0, Parameter paramStimLightRelBrightness) {
			double beta = paramStimLightRelBrightness.val * param[2].val;
			switch (kineticModel) {
				case KineticModel.FirstOrderK:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta);
					break;
				case KineticModel.SecondOrderK:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta);
					break;
				case KineticModel.GeneralOrderK:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val);
					break;
				case KineticModel.MixedOrderK:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val);
					break;
				case KineticModel.ExpApproxG:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val);
					break;
				case KineticModel.ExpApproxG2:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val, param[5].val);
					break;
				default:
					tlglow.setParameters(paramN0.val, param[0].val, // E
						param[1].val, beta, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val);
					break;
			}
		}

		/// <summary>
		/// Does nothing when the model is unchanged. Otherwise it keeps E, s and σ and converts the
		/// model-specific slots. editingExp is read only when switching from SecondOrderK to
		/// GeneralOrderK.
		/// </summary>
		public void changeKineticModel(KineticModel kineticModel, Parameter editingExp) {

			Trap tmpTrap;
			double tmpRval;
			if (this.kineticModel != kineticModel) {
				// The snapshot is needed because setDefault below replaces all eight Parameter
				// objects, and the old values would be lost.
				tmpTrap = new Trap(this);
				this.kineticModel = kineticModel;
				setDefault();

				// Copying slots 0–2 back also replaces SecondOrderK's default energy of 2.0, so
				// the ±0.5 eV offsets below start from the old energy.
				param[0].setParameter(tmpTrap.param[0]);
				param[1].setParameter(tmpTrap.param[1]);
				param[2].setParameter(tmpTrap.param[2]);
				switch (tmpTrap.kineticModel) {
					case KineticModel.FirstOrderK:
						switch (kineticModel) {
							case KineticModel.SecondOrderK:
								// An energy of 1.5 eV under first order becomes 2.0 eV under
								// second order; the reverse switch subtracts the same 0.5.
								param[0].val = param[0].val + 0.5;

								break;
							case KineticModel.GeneralOrderK:
								param[3].val = 1.0; // b=1.0
								// Effective limits of b suggested by Chen&Kirsh 1981, p. 171
								param[3].minVal = 0.95;
								param[3].maxVal = 1.20;
								break;
							case KineticModel.MixedOrderK:
								// α is placed 0.01 above its minVal, the lower end of its search
								// range.
								param[3].val = param[3].minVal + .01;
								break;
							case KineticModel.ExpApproxG:
								break;
							case KineticModel.ExpApproxG2:
								break;
							case KineticModel.FullIteration:
								break;
							default:
								break;
						}
						break;
					case KineticModel.SecondOrderK:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								param[0].val = param[0].val - 0.5;
								break;
							case KineticModel.GeneralOrderK:
								// s,σ convert to s',σ'
								param[1].val = tmpTrap.param[1].val * editingExp.val;
								// Recentres the search range to three decades either side of the
								// new value, and widens lower and upper to at least six decades
								// without ever narrowing them. For example, s = 1e17 with
								// editingExp 1e7 gives 1e24, with a range of 1e21 to 1e27.
								param[1].minVal = param[1].val / 1000.0;
								param[1].maxVal = param[1].val * 1000.0;
								param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / (1.0E+06));
								param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * (1.0E+06));

								// σ is scaled by the same editingExp factor and given the same
								// range treatment as s.
								param[2].val = tmpTrap.param[2].val * editingExp.val;
								param[2].minVal = param[2].val / 1000.0;
								param[2].maxVal = param[2].val * 1000.0;
								param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / (1.0E+06));
								param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * (1.0E+06));

								// b
								param[3].val = 2.0;
								// Effective limits of b suggested by Chen&Kirsh 1981, p. 171
								param[3].minVal = 1.5;
								param[3].maxVal = 2.10;
								break;
							case KineticModel.MixedOrderK:
								// s,σ convert to s',σ'
								param[1].val = tmpTrap.param[1].val * 1.0E+7;
								param[1].minVal = param[1].val / 100000.0;
								param[1].maxVal = param[1].val * 1000.0;
								param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / (1.0E+06));
								param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * (1.0E+06));

								param[2].val = tmpTrap.param[2].val * 1.0E+07;
								param[2].minVal = param[2].val / 100000.0;
								param[2].maxVal = param[2].val * 1000.0;
								param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / (1.0E+06));
								param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * (1.0E+06));

								// α return value
								param[3].val = param[3].maxVal - .01;
								break;
							case KineticModel.ExpApproxG:
								// Second-order energies lose the same 0.5 eV offset when moving to
								// either approximation model or to full iteration.
								param[0].val = param[0].val - 0.5;
								break;
							case KineticModel.ExpApproxG2:
								param[0].val = param[0].val - 0.5;
								break;
							case KineticModel.FullIteration:
								param[0].val = param[0].val - 0.5;
								break;
							default:
								break;
						}
						break;
					case KineticModel.GeneralOrderK:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								break;
							case KineticModel.SecondOrderK:
								param[0].val = param[0].val + 0.5;
								break;
							case KineticModel.MixedOrderK:
								// consider α
								param[3].val = tmpTrap.param[3].val - 1;
								break;
							case KineticModel.ExpApproxG:
								// Maps b to R as 10^(b − 2.2), so b = 1.5 gives about 0.2. The
								// mixed-order branches apply the same formula to α, so α = 0.5
								// gives about 0.02.
								param[3].val = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								break;
							case KineticModel.ExpApproxG2:
								param[3].val = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								break;
							case KineticModel.FullIteration:
								tmpRval = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								// The converted R is raised to minVal when it falls below it, so
								// it never starts under the lower end of its search range.
								if (tmpRval < param[3].minVal) tmpRval = param[3].minVal;
								param[3].val = tmpRval;
								break;
							default:
								break;
						}
						break;
					case KineticModel.MixedOrderK:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								break;
							case KineticModel.SecondOrderK:
								// s',σ' convert to s,σ 
								param[1].val = tmpTrap.param[1].val / (1.0E+07);
								param[1].minVal = param[1].val / 1000.0;
								param[1].maxVal = param[1].val * 100000.0;
								param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / (1.0E+06));
								param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * (1.0E+06));

								param[2].val = tmpTrap.param[2].val / (1.0E+07);
								param[2].minVal = param[2].val / 1000.0;
								param[2].maxVal = param[2].val * 100000.0;
								param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / (1.0E+06));
								param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * (1.0E+06));
								break;
							case KineticModel.GeneralOrderK:
								// α convert to b
								param[3].val = tmpTrap.param[3].val + 1;
								break;
							case KineticModel.ExpApproxG:
								param[3].val = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								break;
							case KineticModel.ExpApproxG2:
								param[3].val = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								break;
							case KineticModel.FullIteration:
								tmpRval = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								if (tmpRval < param[3].minVal) tmpRval = param[3].minVal;
								param[3].val = tmpRval;
								break;
							default:
								break;
						}
						break;
					case KineticModel.ExpApproxG:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								break;
							case KineticModel.SecondOrderK:
								param[0].val = param[0].val + 0.5;
								break;
							case KineticModel.GeneralOrderK:
								// The same 10^(x − 2.2) formula is applied here to R to get b, and
								// the result is clamped up to b's minVal.
								tmpRval = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								if (tmpRval < param[3].minVal) tmpRval = param[3].minVal;
								param[3].val = tmpRval;
								break;
							case KineticModel.MixedOrderK:
								break;
							case KineticModel.ExpApproxG2:
								// Slots 3 and 4 mean R and N in both models, so they are copied
								// across unchanged.
								param[3].setParameter(tmpTrap.param[3]);
								param[4].setParameter(tmpTrap.param[4]);
								break;
							case KineticModel.FullIteration:
								param[3].setParameter(tmpTrap.param[3]);
								param[4].setParameter(tmpTrap.param[4]);
								break;
							default:
								break;
						}
						break;
					case KineticModel.ExpApproxG2:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								break;
							case KineticModel.SecondOrderK:
								param[0].val = param[0].val + 0.5;
								break;
							case KineticModel.GeneralOrderK:
								tmpRval = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								if (tmpRval < param[3].minVal) tmpRval = param[3].minVal;
								param[3].val = tmpRval;
								break;
							case KineticModel.MixedOrderK:
								break;
							case KineticModel.ExpApproxG:
								param[3].setParameter(tmpTrap.param[3]);
								param[4].setParameter(tmpTrap.param[4]);
								break;
							case KineticModel.FullIteration:
								param[3].setParameter(tmpTrap.param[3]);
								param[4].setParameter(tmpTrap.param[4]);
								break;
							default:
								break;
						}
						break;
					// Leaving FullIteration, only the SecondOrderK and GeneralOrderK targets
					// adjust anything. Other targets keep the setDefault values in slots 3 onward.
					case KineticModel.FullIteration:
						switch (kineticModel) {
							case KineticModel.FirstOrderK:
								break;
							case KineticModel.SecondOrderK:
								param[0].val = param[0].val + 0.5;
								break;
							case KineticModel.GeneralOrderK:
								tmpRval = Math.Pow(10.0, tmpTrap.param[3].val - 2.2);
								if (tmpRval < param[3].minVal) tmpRval = param[3].minVal;
								param[3].val = tmpRval;
								break;
							case KineticModel.MixedOrderK:
								break;
							case KineticModel.ExpApproxG:
								break;
							case KineticModel.ExpApproxG2:
								break;
							default:
								break;
						}
						break;
				}
			}
		}

		public string getKineticModelStr() {
			return getKineticModelStr(kineticModel);
		}

		/// <summary>
		/// setFromXML and getKineticModel match these exact strings, so renaming a label changes
		/// how saved XML and incoming strings are read. An unlisted value returns "Unknown".
		/// </summary>
		public static string getKineticModelStr(KineticModel km) {
			switch (km) {
				case KineticModel.FirstOrderK:
					return "1st order Kinetics";
				case KineticModel.SecondOrderK:
					return "2nd order Kinetics";
				case KineticModel.GeneralOrderK:
					return "General order K.";
				case KineticModel.MixedOrderK:
					return "Mixed order K.";
				case KineticModel.ExpApproxG:
					return "General Approx.";
				case KineticModel.ExpApproxG2:
					return "General Approx.+";
				case KineticModel.FullIteration:
					return "Full Iteration";
			}
			return "Unknown";
		}

		/// <summary>
		/// A string that matches no label, including "Unknown", falls back to ExpApproxG2, while
		/// setFromXML falls back to FullIteration instead.
		/// </summary>
		public static KineticModel getKineticModel(string str) {
			if (str == getKineticModelStr(KineticModel.FirstOrderK))
				return KineticModel.FirstOrderK;
			if (str == getKineticModelStr(KineticModel.SecondOrderK))
				return KineticModel.SecondOrderK;
			if (str == getKineticModelStr(KineticModel.FullIteration))
				return KineticModel.FullIteration;
			if (str == getKineticModelStr(KineticModel.ExpApproxG))
				return KineticModel.ExpApproxG;
			if (str == getKineticModelStr(KineticModel.ExpApproxG2))
				return KineticModel.ExpApproxG2;
			if (str == getKineticModelStr(KineticModel.GeneralOrderK))
				return KineticModel.GeneralOrderK;
			if (str == getKineticModelStr(KineticModel.MixedOrderK))
				return KineticModel.MixedOrderK;
			return KineticModel.ExpApproxG2;
		}
		/// <summary>
		/// Gives the model label and a CRLF, followed by only the model's used parameters in each
		/// Parameter's own string form.
		/// </summary>
		public override string ToString() {
			string str = getKineticModelStr() + "\r\n";
			for (int i = 0; i < getNumParameters(); i++) {
				str += param[i];
			}
			return str;
		}
		/// <summary>
		/// Writes a "kind" attribute plus every slot the model uses, whatever the TL/OSL mode, so
		/// reading it back infers TL_OSL.
		/// </summary>
		public System.Xml.XmlElement ToXML(System.Xml.XmlDocument doc) {
			System.Xml.XmlElement trapElement = doc.CreateElement("trap");
			trapElement.SetAttribute("kind", getKineticModelStr());
			for (int i = 0; i < getNumParameters(); i++) {
				trapElement.AppendChild(param[i].ToXML(doc));
			}
			return trapElement;
		}
		public void setFromXML(System.Xml.XmlElement trapElement) {
			// The model label is read from the first attribute by position rather than by name, so
			// it relies on "kind" being first, as ToXML writes it.
			string str = trapElement.Attributes[0].InnerText;
			if (str.Equals(getKineticModelStr(KineticModel.FirstOrderK))) {
				kineticModel = KineticModel.FirstOrderK;
			} else if (str.Equals(getKineticModelStr(KineticModel.SecondOrderK))) {
				kineticModel = KineticModel.SecondOrderK;
			} else if (str.Equals(getKineticModelStr(KineticModel.GeneralOrderK))) {
				kineticModel = KineticModel.GeneralOrderK;
			} else if (str.Equals(getKineticModelStr(KineticModel.MixedOrderK))) {
				kineticModel = KineticModel.MixedOrderK;
			} else if (str.Equals(getKineticModelStr(KineticModel.ExpApproxG))) {
				kineticModel = KineticModel.ExpApproxG;
			} else if (str.Equals(getKineticModelStr(KineticModel.ExpApproxG2))) {
				kineticModel = KineticModel.ExpApproxG2;
			} else if (str.Equals("General Approx.2")) {
				kineticModel = KineticModel.ExpApproxG2;
			} else if (str.Equals("General Approx+")) {
				kineticModel = KineticModel.ExpApproxG2;
			} else {
				kineticModel = KineticModel.FullIteration;
			}
			// setDefault runs after the model is chosen, so slots not present in the XML keep that
			// model's defaults.
			setDefault();
			System.Xml.XmlNodeList nodes = trapElement.SelectNodes("parameter");
			// The mode comes from the node count. For GeneralOrderK, 4 nodes means TL_OSL, 3 means
			// TL_ONLY and 2 means OSL_ONLY. Any other count leaves NONE, which getIndex treats as
			// an identity mapping.
			TlOslMode tlOslMode = TlOslMode.NONE;
			if (nodes.Count == getNumParameters())
				tlOslMode = TlOslMode.TL_OSL;
			else if (nodes.Count == getNumParameters() - 1)
				tlOslMode = TlOslMode.TL_ONLY;
			else if (nodes.Count == getNumParameters() - 2)
				tlOslMode = TlOslMode.OSL_ONLY;
			// Node i is read into the slot that getIndex gives for position i, so a TL_ONLY file
			// for GeneralOrderK fills slots 0, 1 and 3 and leaves σ at its default.
			for (int i = 0; i < nodes.Count; ++i) {
				int index = getIndex(i, tlOslMode);
				param[index].setParameter((System.Xml.XmlElement)nodes.Item(i));
			}
		}
	}
}
