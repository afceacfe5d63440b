using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TlOslFtn;


namespace TlOslData
{
	public class Composer
	{
		// tag,
		private string tag__ = "";
		/// <summary>
		/// A alternative name to show distinctly each composer.
		/// </summary>
		public string tag { get { return tag__; } set { this.tag__ = value; } }

		// filePath.
		private string filePath__ = "";
		/// <summary>
		/// A path of data file. The data file must be same format of xml.
		/// </summary>
		public string filePath { get { return filePath__; } set { this.filePath__ = value; } }

		// Material.
		private Material material__;
		/// <summary>
		/// Treat a single defined Material meterial in this composer.
		/// If you need another Material in Composer class, 
		/// you must define another Composer instance and set related Array matched to your purpose.
		/// </summary>
		public Material material
		{
			get
			{
				return this.material__;
			}
			set
			{
				this.material__ = value;
			}
		}

		// Instrument.
		private Instrument instrument__;
		/// <summary>
		/// Treat a single defined Instrument instrument in this composer.
		/// If you need another Instrument in Composer class, 
		/// you must define another Composer instance and set related Array matched to your purpose.
		/// </summary>
		public Instrument instrument
		{
			get
			{
				return this.instrument__;
			}
			set
			{
				this.instrument__ = value;
			}
		}


		// Exposure since that cell stay until next optical bleaching or measurement, 
		// the list could change. So List class is defined rather than Array class.
		/// <summary>
		/// A list of exposures between measurements.
		/// Because the cell is kept the exposure condition until the next optical bleach or measurement, 
		/// the list could change dynamically. So List class is defined rather than Array class.
		/// </summary>
		public List<Exposure> exposureList;


		// Treatment. 
		// A list of treatments in a same material-exposure-optical-contidion combination.
		/// <summary>
		/// A list of treatments. Each treatment is composed of combination of 
		/// material, exposure and glow data.
		/// </summary>
		public List<Treatment> treatmentList;


		// Unknown parameter is a variable for optimization.
		/// <summary>
		/// An array of values of parameters that related to function.
		/// </summary>
		public double[] unknowns;


		// Whether the object is modified or not.
		/// <summary>
		/// A flag to indicate a modification from the data file, and it is used 
		/// to ask you whether you save data or not. 
		/// </summary>
		public bool isModified
		{
			get
			{
				for ( int i = 0; i < treatmentList.Count; i++ )
				{
					if ( treatmentList[i].isModified ) this.__isModified = true;
				}
				return __isModified;
			}

			set
			{
				if ( value == false ) {
					for ( int i = 0; i < treatmentList.Count; i++ )
						treatmentList[i].isModified = value;
				}
				this.__isModified = value;
			}

		}
		private bool __isModified = false;

		/// <summary>
		/// A mode of stimulation that different between TL and OSL.
		/// </summary>
		public TlOslMode tlOslMode = TlOslMode.None;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="material">Material instance that this composer contains</param>
		/// <param name="instrument">Instrument instance that this composer contains</param>
		public Composer(Material material, Instrument instrument)
		{
			this.material__ = material;
			this.instrument__ = instrument;
			this.exposureList = new List<Exposure>();
			this.treatmentList = new List<Treatment>();
			this.resetUnknowns();
		}

		public void setTempProtocol(TempProtocol tempProtocol) {
			this.tempProtocol = tempProtocol;
		}
		private TempProtocol tempProtocol;

		/// <summary>
		/// Add glowData to this composer
		/// </summary>
		/// <param name="glowData"></param>
		public void addData(GlowData glowData) {
			Exposure expo = glowData.exposure;
			TempData temp = glowData.tempData;
			StimLightData lights = glowData.stimLightData;

			// Add GlowData to current treatments
			bool makeNewTreatment = true;
			if ( glowData.tlOslMode == TlOslMode.TL ) {
				for ( int i = 0; i < treatmentList.Count; i++ ) {
					Treatment t = treatmentList[i];
					// Only TL glow data joins an existing treatment, and only when both
					// temperature data and exposure match; all other modes always get a new
					// treatment of their own.
					if ((temp.isSimilar(ref t.tempData) || temp.Equals(t.tempData)) && expo.Equals(t.exposure) ) {
						t.glowDataList.Add(glowData);
						makeNewTreatment = false;
						break;
					}
				}
			}

			// Add treatment to treatmentList
			if ( makeNewTreatment ) {
				Treatment t = new Treatment(material__, instrument__, expo, temp, lights);
				this.treatmentList.Add(t);
				t.glowDataList.Add(glowData);
			}

			// Add Exposure to expoList
			bool makeNewExposure = true;
			for ( int i = 0; i < this.exposureList.Count; i++ ) {
				if ( expo.Equals(exposureList[i]) ) {
					makeNewExposure = false;
					break;
				}
			}
			if (makeNewExposure) this.exposureList.Add(expo);
			// TlOsl mode adjust
			this.adjustTlOslMode();

			// Reset unknown parameter variable
			this.resetUnknowns();
		}

		/// <summary>
		/// Remove Treatment
		/// </summary>
		/// <param name="treatment"></param>
		public void removeTreatment(Treatment treatment) {
			for ( int i = 0; i < this.treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				if ( treatment.Equals(t) ) {
					// Walks backwards because removeData shrinks glowDataList while this loop
					// runs; the method returns right after, so adjustTlOslMode at its end is
					// reached only when the treatment was not found.
					for ( int j = t.glowDataList.Count-1; 0 <= j; j-- ) {
						GlowData glowData = t.glowDataList[j];
						this.removeData(glowData);
					}
					this.__isModified = true;
					return;
				}
			}
			// TlOsl mode adjust
			this.adjustTlOslMode();
		}

		/// <summary>
		/// Remove an outdated GlowData from composer
		/// </summary>
		/// <param name="glowData">A GlowData object which you want to remove</param>
		public void removeData(GlowData glowData) {
			
			if ( glowData == null ) return;

			// Find same glowData
			Exposure expo = glowData.exposure;
			TempData temp = glowData.tempData;
			int indexTreatment = -1;

			for ( int i = 0; i < this.treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				
				for ( int j = 0; j < t.glowDataList.Count; j++ ) {
					GlowData gd = t.glowDataList[j];
					
					if ( glowData.Equals(gd) ) {
						this.__isModified = true;

						// Remove the treatment that no data is contained
						if ( t.glowDataList.Count == 1 ) {
							indexTreatment = i;
						}
						else {
							t.glowDataList.Remove(glowData);
							return;
						}
					}
				}

				if ( 0 <= indexTreatment ) {
					this.treatmentList.Remove(t);
					break;
				}
			}

			// TlOsl mode adjust (before the unknowns are rebuilt, since their count depends on the mode)
			this.adjustTlOslMode();

			// Remove an exposure which is no more in the treatment
			// When the same exposure remains, should not remove
			for ( int i = 0; i < treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				Exposure exposure = t.exposure;
				if ( exposure.Equals(expo) ) {
					this.resetUnknowns();
					return;
				}
			}
			removeExposure(expo);
		}

		/// <summary>
		/// Adjust TlOsl mode depends on the conditions of treatmentList
		/// </summary>
		private void adjustTlOslMode() {
			bool containTL  = false;
			bool containOSL = false;

			for ( int i = 0; i < this.treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				if      ( t.tlOslMode == TlOslMode.TL ) containTL  = true;
				else if ( t.tlOslMode == TlOslMode.OSL ) containOSL = true;
				else if ( t.tlOslMode == TlOslMode.TLOSL ) {
					containTL  = true;
					containOSL = true;
					break;
				}
			}

			if ( !containTL && !containOSL ) {
				this.tlOslMode = TlOslMode.None;
			}
			else if ( containTL && !containOSL ) {
				this.tlOslMode = TlOslMode.TL;
			}
			else if ( !containTL && containOSL ) {
				this.tlOslMode = TlOslMode.OSL;
			}
			else {
				this.tlOslMode = TlOslMode.TLOSL;
			}
		}

		/// <summary>
		/// Resetting materials of all treatments by this.material.
		/// </summary>
		/// <param name="material">Parameters (FWHM, TopTemperature) are rewritten by material information.</param>
		public void resetMaterial(Material material) {
			material__ = material;

			// Each exposure gets its initial-occupancy lists resized to the new model: OTOR uses
			// one n0 per OTOR entry and no m0, while Int uses one n0 per trap and one m0 per
			// recombination centre.
			for ( int i = 0; i < exposureList.Count; i++ ) {
				Exposure e = exposureList[i];
				if ( material.materialModel == MaterialModel.Otor ) {
					int num = material.otorList.Count;
					e.setExposure(num, 0);
				}
				else if ( material.materialModel == MaterialModel.Int ) {
					int numTrap = material.intModel.trapParamList.Count;
					int numRC = material.intModel.rcParamList.Count;
					e.setExposure(numTrap, numRC);
				}
			}

			for ( int i = 0; i < treatmentList.Count; i++ ) {
				Treatment t = treatmentList[i];
				t.material = this.material__;
				t.createGlowFtn();
			}

			resetUnknowns();
		}
		public void resetMaterial() {
			for ( int i = 0; i < treatmentList.Count; i++ ) 
				treatmentList[i].createGlowFtn();
			this.resetUnknowns();
		}

		/// <summary>
		/// Adding a OTOR paramerter in material and n0 in exposure.
		/// After adding, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for insertion</param>
		/// <param name="trap">A OTOR parameter for insertion</param>
		/// <param name="trap_n0List">An ArrayList of n0 parameter with order of exposures</param>
		public void addOTOR(int index, OTOR trap, ArrayList trap_n0List) {
			
			material__.addOTOR(index, trap);

			// trap_n0List must hold one Parameter per exposure, in exposureList order; a shorter
			// list throws and leaves the material already changed.
			for ( int i = 0; i < exposureList.Count; i++ ) 
				(exposureList[i].n0List).Insert(index, (Parameter)trap_n0List[i]);

			resetMaterial();
		}
		/// <summary>
		/// Adding a trap paramerter in material and n0 in exposure.
		/// After adding, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for insertion</param>
		/// <param name="trap">A trap parameter for insertion</param>
		/// <param name="trap_n0List">An ArrayList of n0 parameter with order of exposures</param>
		public void addTrap(int index, TrapParam trap, ArrayList trap_n0List) {

			material__.addTrap(index, trap);

			for ( int i = 0; i < exposureList.Count; i++ ) 
				(exposureList[i].n0List).Insert(index, (Parameter)trap_n0List[i]);

			resetMaterial();
		}

		/// <summary>
		/// Adding a RC paramerter in material and m0 in exposure.
		/// After adding, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for insertion</param>
		/// <param name="rc">A RC parameter for insertion</param>
		/// <param name="rc_m0List">An ArrayList of m0 parameter with order of exposures</param>
		public void addRC(int index, RCParam rc, ArrayList rc_m0List) {

			material__.addRC(index, rc);

			for ( int i = 0; i < exposureList.Count; i++ )
				(exposureList[i].m0List).Insert(index, (Parameter)rc_m0List[i]);

			resetMaterial();
		}

		/// <summary>
		/// Removing a OTOR paramerter in material and n0 in exposure.
		/// After removing, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for removing</param>
		public void removeOTOR(int index) {
			try {
				// In case of a OTOR model
				material__.removeOTOR(index);

				// The material entry is removed first, so if an exposure's n0List is shorter the
				// exception leaves material and exposures out of step.
				for ( int i = 0; i < exposureList.Count; i++ ) 
					exposureList[i].n0List.RemoveAt(index);

				resetMaterial();
			}
			catch ( ArgumentOutOfRangeException e ) {
				throw e;
			}
		}
		/// <summary>
		/// Removing a trap paramerter in material and n0 in exposure.
		/// After removing, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for removing</param>
		public void removeTrap(int index) {
			try {
				material__.removeTrap(index);

				for ( int i = 0; i < exposureList.Count; i++ ) 
					exposureList[i].n0List.RemoveAt(index);

				resetMaterial();
			}
			catch ( ArgumentOutOfRangeException e ) {
				throw e;
			}
		}
		/// <summary>
		/// Removing a RC paramerter in material and m0 in exposure.
		/// After removing, all treatments are renewed by data.
		/// </summary>
		/// <param name="index">The position for removing</param>
		public void removeRC(int index) {
			try {
				material__.removeRC(index);

				for ( int i = 0; i < exposureList.Count; i++ ) 
					exposureList[i].m0List.RemoveAt(index);

				resetMaterial();
			}
			catch ( ArgumentOutOfRangeException e ) {
				throw e;
			}
		}

		/// <summary>
		/// Removing an exposure in the exposure list
		/// </summary>
		/// <param name="exp">The deleted exposure</param>
		private void removeExposure(Exposure exp) {
			this.exposureList.Remove(exp);
			this.resetUnknowns();
		}

		/// <summary>
		/// Resetting unknowns.
		/// </summary>
		public void resetUnknowns() {
			// Calculating the dimention of the unknowns
			int dimUnknown = this.getUnknownsDimension();

			// Resetting unknowns memory (core of unknownArray reset by setUnknowns())
			this.unknowns = new double[dimUnknown];

			this.setUnknowns();

			this.adjustFunction();
		}

		/// <summary>
		/// Set Unknown values from Parameter instances
		/// </summary>
		private void setUnknowns() {
			// The same walk (material parameters, then per-exposure n0 or n0/m0/nc0, then
			// instrument) appears in setUnknowns, setParameters, getUnknownParameter and
			// getUnknownsDimension; all four must skip the same fixed or mode-excluded parameters
			// in the same order, or unknowns[k] is read from or written to the wrong Parameter.
			int order = 0;
			if ( material.materialModel == MaterialModel.Otor ) {
				for ( int i = 0; i < this.material__.otorList.Count; i++ ) {
					OTOR o = this.material__.otorList[i];
					for ( int j = 0; j < o.getNumParameters(); j++ ) {
						if ( o.param[j].isFixed || !o.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						unknowns[order++] = o.param[j].getRegulatedValue();
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						unknowns[order++] = p.getRegulatedValue();
					}
				}
			}
			else if ( material.materialModel == MaterialModel.Int ) {
				for ( int i = 0; i < this.material__.intModel.trapParamList.Count; i++ ) {
					TrapParam t = this.material__.intModel.trapParamList[i];
					for ( int j = 0; j < t.getNumParameters(); j++ ) {
						if ( t.param[j].isFixed || !t.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						unknowns[order++] = t.param[j].getRegulatedValue();
					}
				}
				for ( int i = 0; i < this.material__.intModel.rcParamList.Count; i++ ) {
					RCParam r = this.material__.intModel.rcParamList[i];
					for ( int j = 0; j < r.getNumParameters(); j++ ) {
						if ( r.param[j].isFixed ) continue;
						unknowns[order++] = r.param[j].getRegulatedValue();
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					// n0
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						unknowns[order++] = p.getRegulatedValue();
					}
					// m0 & nc0
					for ( int j = 0; j < x.m0List.Count; j++ ) {
						Parameter p = x.m0List[j];
						if ( p.isFixed ) continue;
						unknowns[order++] = p.getRegulatedValue();
					}
					for ( int j = 0; j < x.nc0List.Count; j++ ) {
						Parameter p = x.nc0List[j];
						if ( p.isFixed ) continue;
						unknowns[order++] = p.getRegulatedValue();
					}
				}
			}
			for ( int i = 0; i < this.instrument__.paramArray.Length; i++ ) {
				if ( instrument__.paramArray[i].isFixed || !instrument__.isContainedUnknownParameter(i,this.tlOslMode) ) continue;
				unknowns[order++] = this.instrument__.paramArray[i].getRegulatedValue();
			}
		}

		/// <summary>
		/// Set Parameters from Unknown values
		/// </summary>
		private void setParameters() {
			// Reads unknowns back in exactly the order setUnknowns wrote them; unknowns must hold
			// at least as many values as getUnknownsDimension returns, or the index runs past the
			// array end.
			int order = 0;
			if ( material.materialModel == MaterialModel.Otor ) {
				for ( int i = 0; i < this.material__.otorList.Count; i++ ) {
					OTOR o = this.material__.otorList[i];
					for ( int j = 0; j < o.getNumParameters(); j++ ) {
						if ( o.param[j].isFixed || !o.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						o.param[j].setValRegVal(unknowns[order++]);
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						p.setValRegVal(unknowns[order++]);
					}
				}
			}
			else if ( material.materialModel == MaterialModel.Int ) {
				for ( int i = 0; i < this.material__.intModel.trapParamList.Count; i++ ) {
					TrapParam t = this.material__.intModel.trapParamList[i];
					for ( int j = 0; j < t.getNumParameters(); j++ ) {
						if ( t.param[j].isFixed || !t.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						t.param[j].setValRegVal(unknowns[order++]);
					}
				}
				for ( int i = 0; i < this.material__.intModel.rcParamList.Count; i++ ) {
					RCParam r = this.material__.intModel.rcParamList[i];
					for ( int j = 0; j < r.getNumParameters(); j++ ) {
						if ( r.param[j].isFixed ) continue;
						r.param[j].setValRegVal(unknowns[order++]);
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					// n0
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						p.setValRegVal(unknowns[order++]);
					}
					// m0 & nc0
					for ( int j = 0; j < x.m0List.Count; j++ ) {
						Parameter p = x.m0List[j];
						if ( p.isFixed ) continue;
						p.setValRegVal(unknowns[order++]);
					}
					for ( int j = 0; j < x.nc0List.Count; j++ ) {
						Parameter p = x.nc0List[j];
						if ( p.isFixed ) continue;
						p.setValRegVal(unknowns[order++]);
					}
				}
			}
			for ( int i = 0; i < this.instrument__.paramArray.Length; i++ ) {
				if ( instrument__.paramArray[i].isFixed || !instrument__.isContainedUnknownParameter(i,this.tlOslMode) ) continue;
				this.instrument__.paramArray[i].setValRegVal(unknowns[order++]);
			}

			// Treatments rebuild their glow functions only after every parameter is written, so no
			// function is evaluated on a half-updated set.
			this.adjustFunction();
		}

		/// <summary>
		/// Adjust creating functions depend on exposure condition treatmentList
		/// </summary>
		private void adjustFunction() {
			for ( int i = 0; i < treatmentList.Count; i++ ) {
				Treatment t = treatmentList[i];
				t.adjustGlowFtn();
			}
		}

		/// <summary>
		/// To know the order of unknowns for regulator.
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public int getUnknownOrder(Parameter param) {
			// A fixed parameter never takes a slot in unknowns, so it has no order; -1 is also
			// returned when the parameter is not found in any slot.
			if ( param.isFixed ) return -1;
			for ( int i = 0; i < this.getUnknownsDimension(); i++ ) {
				Parameter p = this.getUnknownParameter(i);
				if ( param == p ) return i;
			}
			return -1;
		}

		/// <summary>
		/// To know the Parameter belong to the order of unknowns indicated
		/// </summary>
		/// <param name="order"></param>
		/// <returns></returns>
		public Parameter getUnknownParameter(int order) {
			// Out-of-range orders return null rather than throwing; the walk below counts from -1
			// so the first free parameter matches order 0.
			if ( order < 0 || getUnknownsDimension() <= order ) return null;

			int order_ = -1;
			if ( material.materialModel == MaterialModel.Otor ) {
				for ( int i = 0; i < this.material__.otorList.Count; i++ ) {
					OTOR o = this.material__.otorList[i];
					for ( int j = 0; j < o.getNumParameters(); j++ ) {
						if ( o.param[j].isFixed || !o.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						order_++;
						if ( order_ == order ) return o.param[j];
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						order_++;
						if ( order_ == order ) return p;
					}
				}
			}
			else if ( material.materialModel == MaterialModel.Int ) {
				for ( int i = 0; i < this.material__.intModel.trapParamList.Count; i++ ) {
					TrapParam t = this.material__.intModel.trapParamList[i];
					for ( int j = 0; j < t.getNumParameters(); j++ ) {
						if ( t.param[j].isFixed || !t.isContainedUnknownParameter(j, this.tlOslMode) ) continue;
						order_++;
						if ( order_ == order ) return t.param[j];
					}
				}
				for ( int i = 0; i < this.material__.intModel.rcParamList.Count; i++ ) {
					RCParam r = this.material__.intModel.rcParamList[i];
					for ( int j = 0; j < r.getNumParameters(); j++ ) {
						if ( r.param[j].isFixed ) continue;
						order_++;
						if ( order_ == order ) return r.param[j];
					}
				}
				for ( int i = 0; i < this.exposureList.Count; i++ ) {
					Exposure x = this.exposureList[i];
					// n0
					for ( int j = 0; j < x.n0List.Count; j++ ) {
						Parameter p = x.n0List[j];
						if ( p.isFixed ) continue;
						order_++;
						if ( order_ == order ) return p;
					}
					// m0 & nc0
					for ( int j = 0; j < x.m0List.Count; j++ ) {
						Parameter p = x.m0List[j];
						if ( p.isFixed ) continue;
						order_++;
						if ( order_ == order ) return p;
					}
					for ( int j = 0; j < x.nc0List.Count; j++ ) {
						Parameter p = x.nc0List[j];
						if ( p.isFixed ) continue;
						order_++;
						if ( order_ == order ) return p;
					}
				}
			}
			for ( int i = 0; i < this.instrument__.paramArray.Length; i++ ) {
				if ( instrument__.paramArray[i].isFixed || !instrument__.isContainedUnknownParameter(i,this.tlOslMode) ) continue;
				order_++;
				if ( order_ == order ) return instrument__.paramArray[i];
			}
			return null;
		}

		/// <summary>
		/// Calculating the dimension of unkown
		/// </summary>
		/// <returns></returns>
		private int getUnknownsDimension() {
			// This count must equal the number of values setUnknowns writes, because resetUnknowns
			// allocates exactly this many slots.
			int dimension = 0;
			dimension += material__.getUnknownsDimension(this.tlOslMode);
			for ( int i = 0; i < exposureList.Count; i++ ) 
				dimension += (exposureList[i]).getUnknownsDimension();
			for ( int i = 0; i < instrument__.paramArray.Length; i++ )
				if ( !instrument__.paramArray[i].isFixed && instrument__.isContainedUnknownParameter(i,this.tlOslMode) ) dimension++;

			return dimension;
		}

		/// <summary>
		/// Get error.
		/// </summary>
		/// <returns></returns>
		public double getAllError() {
			double err = 0;
			for ( int i = 0; i < this.treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				err += t.getAllError();
			}
			return err;
		}
		/// <summary>
		/// Get FOM (criterion value of goodness of fit)
		/// </summary>
		/// <returns></returns>
		public double getFOMvalue() {
			double FOM = 0;
			for ( int i = 0; i < this.treatmentList.Count; i++ ) {
				Treatment t = this.treatmentList[i];
				FOM += t.getFOMvalue();
			}
			// With no treatments this divides 0 by 0 and returns NaN rather than throwing.
			return FOM / treatmentList.Count;
		}

		/// <summary>
		/// Getting error from the estimation by this temporaly estimated parameters.
		/// </summary>
		/// <param name="ukn"> </param>
		/// <returns></returns>
		public double getErrWithSetPrm(double[] ukn) {
			// The caller's array becomes the composer's unknowns vector itself, so later changes
			// to that array by the optimizer are seen here until the next resetUnknowns.
			this.unknowns = ukn;
			this.setParameters();
			return this.getAllError();
		}
		/// <summary>
		/// ToString for system
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			string str = "Instrument\r\n" + instrument__;
			str += "Material\r\n" + material__;
			str += "Exposure\r\n";
			for ( int i = 0; i < exposureList.Count; i++ ) {
				str += exposureList[i];
			}
			return str;
		}

		/// <summary>
		/// Setting a composer from an XmlElement
		/// </summary>
		/// <param name="composerElement">Composer Element</param>
		public void setFromXML(XmlElement composerElement) {
			// Composer class member variable
			this.tag__ = composerElement.GetAttribute("tag");
			this.filePath__ = composerElement.GetAttribute("filePath");

			// Instrument
			instrument__.setFromXML((XmlElement)composerElement.SelectSingleNode("instrument"));

			// Material
			material__.setFromXML((XmlElement)composerElement.SelectSingleNode("material"));

			// Exposure
			exposureList.Clear();
			XmlNodeList expoElementSet = composerElement.SelectNodes("exposure");
			for ( int i = 0; i < expoElementSet.Count; i++ ) {
				Exposure e = new Exposure();
				XmlElement expoElement = (XmlElement)expoElementSet.Item(i);
				e.setFromXML(expoElement);
				exposureList.Add(e);
			}

			// Treatment measuring Over all glow curve at the same optical, temperature-elevation
			treatmentList.Clear();
			XmlNodeList treatmentSet = composerElement.SelectNodes("treatment");
			for ( int i = 0; i < treatmentSet.Count; i++ ) {
				XmlElement treatmentElement = (XmlElement)treatmentSet.Item(i);
				// exposureID indexes exposureList as read above, so exposure elements must be
				// stored in their ID order.
				int exposureID = Convert.ToInt32(treatmentElement.GetAttribute("exposureID"));

				// TempData as the Part of Treatment
				TempData tempData = new TempData(tempProtocol);
				XmlElement tempDataEle = (XmlElement)treatmentElement.SelectSingleNode("tempData");
				if ( tempDataEle != null ) {
					tempData.setFromXML(tempDataEle);
					tempData.setIsEditable(true);
				} else {
					// A treatment without a tempData element keeps null temperature data; the glow
					// loop below may replace it.
					tempData = null;
				}

				double[] lightPower = {0};
				double[] lightWave  = {0};
				StimLightData lightData = new StimLightData(lightPower, lightWave);
				XmlElement lightDataEle = (XmlElement)treatmentElement.SelectSingleNode("stimLightData");
				if ( lightDataEle != null ) {
					lightData.setFromXML(lightDataEle);
				} else {
					lightData = null;
				}

				Treatment t = new Treatment(material__, instrument__, exposureList[exposureID], tempData, lightData);
				this.treatmentList.Add(t);
			}


			XmlNodeList glowDataElementSet = composerElement.SelectNodes("glow");
			for ( int i = 0; i < glowDataElementSet.Count; i++ ) {
				XmlElement glowDataElement = (XmlElement)glowDataElementSet.Item(i);
				int exposureID = Convert.ToInt32(glowDataElement.GetAttribute("exposureID"));
				int treatmentID = Convert.ToInt32(glowDataElement.GetAttribute("treatmentID"));

				// GlowData
				GlowData glowData = new GlowData(exposureList[exposureID], new TempData(tempProtocol));
				TempProtocol tp = null;
				// The temperature data and stimulation light of the last glow element read for a
				// treatment overwrite the treatment's own.
				glowData.setFromXML(glowDataElement, ref tp);

				// Adding data to this composer
				treatmentList[treatmentID].glowDataList.Add(glowData);
				treatmentList[treatmentID].tempData = glowData.tempData;
				treatmentList[treatmentID].stimLightData = glowData.stimLightData;
			}

			adjustTlOslMode();
			// The mode is set before resetMaterial because the unknowns count depends on
			// tlOslMode.
			resetMaterial();
		}
		/// <summary>
		/// Getting a XmlElement from present composer 
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="writePeakDatail"></param>
		/// <returns></returns>
		public XmlElement ToXML(XmlDocument doc, bool writePeakDatail) {
			// Composer
			XmlElement composerElement = doc.CreateElement("composer");
			composerElement.SetAttribute("tag", tag__);
			composerElement.SetAttribute("filePath", filePath__);

			// Instrument
			composerElement.AppendChild(instrument__.ToXML(doc));

			// Material
			composerElement.AppendChild(material__.ToXML(doc));

			// Exposure
			for ( int i = 0; i < exposureList.Count; i++ ) {
				XmlElement expoElement = exposureList[i].ToXML(doc);
				expoElement.SetAttribute("ID", ""+i);
				composerElement.AppendChild(expoElement);
			}

			// Treatment measuring Over all glow curve at the same optical, temperature-elevation condition
			for ( int ti = 0; ti < treatmentList.Count; ti++ ) {
				Treatment t = treatmentList[ti];
				// 999 is written as exposureID when the treatment's exposure is not in
				// exposureList, compared by reference.
				int ei = 999;
				for ( int ej = 0; ej < exposureList.Count; ej++ ) {
					if ( exposureList[ej] == t.exposure ) {
						ei = ej;
						break;
					}
				}
				XmlElement treatmentElement;
				if ( writePeakDatail ) {
					treatmentElement = t.ToXML(doc);
				} else
					treatmentElement = doc.CreateElement("treatment");

				treatmentElement.SetAttribute("treatmentID", ""+ti);
				treatmentElement.SetAttribute("exposureID", ""+ei);
				treatmentElement.SetAttribute("trapNum", ""+t.otorPeakList.Count);

				// TempData (as a Treatment part)
				if ( t.glowDataList.Count == 0 ) {
					XmlElement tempDataElement = t.tempData.ToXML(doc);
					treatmentElement.AppendChild(tempDataElement);
				}

				composerElement.AppendChild(treatmentElement);
			}

			// Glow
			for ( int ti = 0; ti < treatmentList.Count; ti++ ) {
				Treatment t = treatmentList[ti];
				int ei = 999;
				for ( int ej = 0; ej < exposureList.Count; ej++ ) {
					if ( exposureList[ej] == t.exposure ) {
						ei = ej;
						break;
					}
				}
				for ( int gi = 0; gi < t.glowDataList.Count; gi++ ) {
					GlowData g = t.glowDataList[gi];
					XmlElement glowDataElement = g.ToXML(doc);
					glowDataElement.SetAttribute("treatmentID", ""+ti);
					glowDataElement.SetAttribute("exposureID", ""+ei);
					composerElement.AppendChild(glowDataElement);
				}
			}

			return composerElement;
		}

		public void setMaterialFromXML(XmlElement materialElement) {
			Material tmpMaterial = new Material();
			tmpMaterial.setFromXML(materialElement);
			resetMaterial(tmpMaterial);

			// A single empty treatment is treated as a placeholder and replaced with one fresh
			// exposure and treatment sized for the new material.
			if ( treatmentList.Count == 1 && treatmentList[0].glowDataList.Count == 0 ) {
				treatmentList.Clear();
				exposureList.Clear();
			}
			if ( treatmentList.Count == 0 ) {
				// exposure
				Exposure expo = new Exposure(material__.getNumberOfParam());
				// tempData
				TempData temp = new TempData(tempProtocol);
				temp.setIsEditable(true);

				this.exposureList.Add(expo);
				this.treatmentList.Add(new Treatment(material__, instrument__, expo, temp, null));
			}

			XmlNodeList exposureElements = materialElement.SelectNodes("exposure");
			if ( 0 < exposureElements.Count ) {
				for ( int i = 0; i < exposureList.Count; i++ ) {
					Exposure e = exposureList[i];
					// Exposures beyond the number of exposure elements all take values from the
					// first element.
					if ( i < exposureElements.Count )
						e.setFromXML((XmlElement)exposureElements.Item(i));
					else
						e.setFromXML((XmlElement)exposureElements.Item(0));
				}
			}
			this.resetUnknowns();
		}
	}

}
