/*
 * Holds one specimen's descriptive text and its fit parameters in one of two forms, chosen by
 * materialModel: a list of OTOR traps, or an IntModel holding separate trap and RC parameter
 * lists. The add, remove and clear methods edit those lists directly. changeModel converts only
 * from OTOR to INT, building one TrapParam per OTOR and a single RCParam from the first OTOR's
 * param[5]. Parameter counts, ToString and ToXML read only the form that matches the current
 * model. setFromXML reads the model attribute first, because that value decides which child
 * elements are parsed.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using TlOslFtn;

namespace TlOslData
{
	public class Material		/* specimen */
	{
		//user settable
		private string tag = "";			//Name of Material(Specimen) e.g. troponin I.
		private string filePath = "";		//File name of Material(Specimen) I/O file e.g. test1.xml.
		private string elements;			//Number of element e.g. 1H_2_1_O.
		private string comment;		//Comment of Material(Specimen).
		/// <summary>
		/// Read and written only while materialModel is Otor; the capacity of 8 is just the
		/// starting size, not a limit.
		/// </summary>
		public List<OTOR> otorList = new List<OTOR>(8);
		public MaterialModel materialModel = MaterialModel.Otor;

		/// <summary>
		/// Created in the constructor; changeModel creates it again if it has been set to null.
		/// </summary>
		public IntModel intModel;

		//Constructor
		public Material()			/* Specimen */
		{
			intModel = new IntModel();
		}

		//Get, Set
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}

		public string Elements
		{
			get { return elements; }
			set { elements = value; }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		//functions
		//OTOR begin ----------------------------------
		public void addOTOR(OTOR otor)
		{
			otorList.Add(otor);
			return;
		}

		/// <summary>
		/// Insert accepts an index from 0 to Count inclusive, and an index equal to Count appends;
		/// any other index throws ArgumentOutOfRangeException.
		/// </summary>
		public void addOTOR(int index, OTOR otor)
		{
			otorList.Insert(index, otor);
			return;
		}

		/// <summary>
		/// Removes only the first equal entry and does nothing if the trap is not in the list.
		/// </summary>
		public void removeOTOR(OTOR otor)
		{
			otorList.Remove(otor);
			return;
		}

		public void removeOTOR(int index)
		{
			// The catch rethrows, so an index outside 0..Count-1 still reaches the caller as
			// ArgumentOutOfRangeException.
			try
			{
				otorList.RemoveAt(index);
			}
			catch (ArgumentOutOfRangeException e)
			{
				throw e;
			}
			return;
		}

		public void clearOtor()
		{
			otorList.Clear();
		}
		//OTOR end ------------------------------------


		//INT begin -----------------------------------
		public void addTrap(TrapParam trap)
		{
			// These trap and RC methods edit intModel whatever materialModel is, so changes made
			// while in OTOR mode are not shown by ToString or ToXML until the model is INT.
			intModel.trapParamList.Add(trap);
			return;
		}

		public void addTrap(int index, TrapParam trap)
		{
			intModel.trapParamList.Insert(index, trap);
			return;
		}

		public void removeTrap(TrapParam trap)
		{
			intModel.trapParamList.Remove(trap);
			return;
		}

		public void removeTrap(int index)
		{
			try
			{
				intModel.trapParamList.RemoveAt(index);
			}
			catch (ArgumentOutOfRangeException e)
			{
				throw e;
			}
			return;
		}

		public void clearTrap()
		{
			intModel.trapParamList.Clear();
		}

		public void addRC(RCParam rc)
		{
			intModel.rcParamList.Add(rc);
			return;
		}

		public void addRC(int index, RCParam rc)
		{
			intModel.rcParamList.Insert(index, rc);
			return;
		}

		public void removeRC(RCParam rc)
		{
			intModel.rcParamList.Remove(rc);
			return;
		}

		public void removeRC(int index)
		{
			try
			{
				intModel.rcParamList.RemoveAt(index);
			}
			catch (ArgumentOutOfRangeException e)
			{
				throw e;
			}
			return;
		}

		public void clearRC()
		{
			intModel.rcParamList.Clear();
		}

		//INT end -------------------------------

		//全体に関わるもの
		public void changeModel(MaterialModel newMaterialModel)
		{
			if (materialModel == newMaterialModel)
				return;

			MaterialModel oldMaterialModel = materialModel;
			if (oldMaterialModel == MaterialModel.Otor && newMaterialModel == MaterialModel.Int)
			{
				if (intModel == null)
					intModel = new IntModel();
				// Existing traps are discarded, so the INT trap list ends up mirroring otorList
				// one to one and in the same order.
				intModel.trapParamList.Clear();
				Parameter rcParam = new Parameter(1.0e10);
				for (int i = 0; i < otorList.Count; i++)
				{
					TrapParam trap = new TrapParam();
					trap.setTrap(otorList[i]);
					intModel.trapParamList.Add(trap);
					// The first trap always replaces the default value, so the RC value comes from
					// otorList[0].param[5].
					if (i == 0)
						rcParam = new Parameter(otorList[i].param[5]);
				}

				// With no OTOR traps, the trap list is left empty and the existing RC list is
				// kept, yet the model still switches to INT.
				if (otorList.Count >= 1)
				{
					intModel.rcParamList.Clear();
					RCParam rcParamObj = new RCParam();
					rcParamObj.param[0] = new Parameter(rcParam);
					intModel.rcParamList.Add(rcParamObj);
				}

				materialModel = MaterialModel.Int;
				return;
			}
			//otorModelに変換できないので、INT→OTORは何もしない
		}

		/// <summary>
		/// Toggles the model, but starting from INT the call does nothing, so only OTOR becomes
		/// INT.
		/// </summary>
		public void changeModel()
		{
			if (materialModel == MaterialModel.Otor)
			{
				changeModel(MaterialModel.Int);
			}
			else if (materialModel == MaterialModel.Int)
			{
				changeModel(MaterialModel.Otor);
			}
		}

		public int getNumberOfParam()
		{
			if (materialModel == MaterialModel.Otor)
			{
				return otorList.Count;
			}
            else if (materialModel == MaterialModel.Int)
            {
					// Example: 3 traps and 1 RC parameter give 3 + 1 + 1 = 5.
					return intModel.trapParamList.Count + intModel.rcParamList.Count + 1;
            }
			return 0;
		}

        /// <summary>
        /// A parameter counts only if it is not fixed and its OTOR reports it as an unknown for the
        /// given mode. For example, two traps that each have six parameters, with one of them fixed
        /// and the rest unknown, give 10.
        /// </summary>
        public int getUnknownsDimension(TlOslMode tlOslMode)
        {
            if (materialModel == MaterialModel.Otor)
            {
                int unknownsDim = 0;
                for (int i = 0; i < otorList.Count; i++)
                {
                    OTOR otorObj = otorList[i];
                    for (int j = 0; j < otorObj.getNumParameters(); j++)
                    {
                        if (otorObj.param[j].isFixed == false && otorObj.isContainedUnknownParameter(j, tlOslMode))
                            unknownsDim++;
                    }
                }
                return unknownsDim;
            }
            else if (materialModel == MaterialModel.Int)
            {
                return intModel.getUnknownsDimension(tlOslMode);
            }
            return 0;
        }
		//型を取得(string)
		public string getMaterialModelStr()
		{
			return getMaterialModelStr(materialModel);
		}

		public static string getMaterialModelStr(MaterialModel materialModel)
		{
			switch (materialModel)
			{
				case MaterialModel.Int:
					return "INT";
				case MaterialModel.Otor:
					return "OTOR";
				// Enum values other than Int map to "OTOR".
				default:
					return "OTOR";
			}
		}

		public static MaterialModel getMaterialModel(string str)
		{
			// The match is exact and case-sensitive, so "int", an empty string or any other text
			// yields Otor.
			if (str == getMaterialModelStr(MaterialModel.Int))
				return MaterialModel.Int;
			else if (str == getMaterialModelStr(MaterialModel.Otor))
				return MaterialModel.Otor;
			else
				return MaterialModel.Otor;
		}

		//文字列(Inspector用)
		public override string ToString()
		{
			string theTxt = this.getMaterialModelStr() + "\r\n";
			theTxt += "Tag : " + tag + "\r\n";
			theTxt += "File Path : " + filePath + "\r\n";
			theTxt += "Elements : " + elements + "\r\n";

			// The comment line is left out when the comment is null or empty; a null elements
			// value prints as nothing.
			if (!string.IsNullOrEmpty(comment))
				theTxt += "Comment : " + comment + "\r\n";

			if (materialModel == MaterialModel.Otor)
			{
				for (int i = 0; i < otorList.Count; i++)
					theTxt += "Trap" + i + "\r\n" + otorList[i];
			}
			else if (materialModel == MaterialModel.Int)
			{
					theTxt += intModel.ToString();
			}
			return theTxt;
		}

		//XML入出力--------------------
		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement materialElement = doc.CreateElement("material");
			materialElement.SetAttribute("model", this.getMaterialModelStr());
			materialElement.SetAttribute("tag", tag);
			materialElement.SetAttribute("filePath", filePath);
			// elements and comment have no initial value, so null is written as an empty
			// attribute.
			materialElement.SetAttribute("elements", elements ?? "");
			materialElement.SetAttribute("comment", comment ?? "");

			if (materialModel == MaterialModel.Otor)
			{
				for (int i = 0; i < otorList.Count; i++)
					materialElement.AppendChild(otorList[i].ToXML(doc));
			}
			else if (materialModel == MaterialModel.Int)
			{
					materialElement.AppendChild(intModel.ToXML(doc));
			}

			return materialElement;
		}

		public void setFromXML(XmlElement materialElement)
		{
			string strModel = materialElement.GetAttribute("model");
			// An empty or missing model attribute means OTOR; getMaterialModel would also give
			// OTOR for it.
			if (strModel == "")
			{
				strModel = "OTOR";
			}
			// The model is set before the lists are read, so the branch below parses the children
			// that match it. Each branch leaves the other form's data as it was.
			materialModel = getMaterialModel(strModel);

			tag = materialElement.GetAttribute("tag");
			filePath = materialElement.GetAttribute("filePath");
			elements = materialElement.GetAttribute("elements");
			comment = materialElement.GetAttribute("comment");

			if (materialModel == MaterialModel.Otor)
			{
				otorList.Clear();
				// Only direct child elements named "trap" are read, in document order, and they
				// replace the current list.
				XmlNodeList trapNodeList = materialElement.SelectNodes("trap");
				for (int i = 0; i < trapNodeList.Count; i++)
				{
					OTOR newTrap = new OTOR();
					newTrap.setFromXML((XmlElement)trapNodeList.Item(i));
					addOTOR(newTrap);
				}
			}
			else if (materialModel == MaterialModel.Int)
			{
					intModel.setFromXML((XmlElement)materialElement.SelectSingleNode("IntModel"));
			}
		}
		//XML入出力end--------------------

	}
}
