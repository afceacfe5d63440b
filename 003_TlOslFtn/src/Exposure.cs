/*
 * Groups Parameter objects into three lists by tag, "n0", "m0" and "nc0". setExposure fills them
 * with defaults, and ToXML and setFromXML write and read them as one "exposure" element. The
 * ValArray properties copy each list's val fields into a new double array. getNumberOfParam counts
 * every entry, while getUnknownsDimension counts only entries whose isFixed is false.
 */
using System.Collections.Generic;
using System.Xml;
namespace TlOslFtn
{
	public class Exposure
	{
		public string tag;
		public List<Parameter> n0List;
		public List<Parameter> m0List;
		public List<Parameter> nc0List;
		/// <summary>
		/// Builds a new array on each call, so writing to the result leaves the Parameter objects
		/// unchanged. It returns null only if n0List has been set to null.
		/// </summary>
		public double[] n0ValArray
		{
			get
			{
				if (n0List != null)
				{
					double[] array = new double[n0List.Count];
					for (int i = 0; i < n0List.Count; i++)
					{
						array[i] = n0List[i].val;
					}
					return array;
				}
				return null;
			}
		}
		public double[] m0ValArray
		{
			get
			{
				if (m0List != null)
				{
					double[] array = new double[m0List.Count];
					for (int i = 0; i < m0List.Count; i++)
					{
						array[i] = m0List[i].val;
					}
					return array;
				}
				return null;
			}
		}
		public double[] nc0ValArray
		{
			get
			{
				if (nc0List != null)
				{
					double[] array = new double[nc0List.Count];
					for (int i = 0; i < nc0List.Count; i++)
					{
						array[i] = nc0List[i].val;
					}
					return array;
				}
				return null;
			}
		}
		public Exposure()
		{
			n0List = new List<Parameter>();
			m0List = new List<Parameter>();
			nc0List = new List<Parameter>();
		}
		/// <summary>
		/// Gives numOTOR "n0" entries, no "m0" entries and the single "nc0" entry.
		/// </summary>
		public Exposure(int numOTOR)
		{
			n0List = new List<Parameter>();
			m0List = new List<Parameter>();
			nc0List = new List<Parameter>();
			setExposure(numOTOR, 0);
		}
		public Exposure(int numTrap, int numRC)
		{
			n0List = new List<Parameter>();
			m0List = new List<Parameter>();
			nc0List = new List<Parameter>();
			setExposure(numTrap, numRC);
		}
		/// <summary>
		/// Clears all three lists first, so calling it again replaces the contents rather than
		/// adding to them. Example: setExposure(2, 1) leaves two "n0" entries, one "m0" entry and
		/// one "nc0" entry, so getNumberOfParam returns 4.
		/// </summary>
		public void setExposure(int numTrap, int numRC)
		{
			n0List.Clear();
			m0List.Clear();
			nc0List.Clear();
			for (int i = 0; i < numTrap; i++)
			{
				n0List.Add(getDefaultExpParameter());
			}
			for (int i = 0; i < numRC; i++)
			{
				Parameter parameter = getDefaultExpParameter();
				parameter.tag = "m0";
				m0List.Add(parameter);
			}
			// The nc0 entry is marked fixed after it is built, so getUnknownsDimension skips it
			// unless something later clears isFixed.
			Parameter nc0Parameter = new Parameter(10000000000.0, 10.0, 100000.0, 0.1, 10000000000.0, true, "nc0");
			nc0Parameter.isFixed = true;
			nc0List.Add(nc0Parameter);
		}
		/// <summary>
		/// Returns a new instance on each call, so no two list entries share one Parameter. The
		/// "m0" entries reuse these values and only change the tag.
		/// </summary>
		public static Parameter getDefaultExpParameter()
		{
			return new Parameter(1000000000.0, 100000.0, 10000000000000000.0, 1000.0, 1E+17, true, "n0");
		}
		/// <summary>
		/// Equals n0List.Count + m0List.Count + nc0List.Count, whether entries are fixed or not.
		/// </summary>
		public int getNumberOfParam()
		{
			int count = 0;
			for (int i = 0; i < n0List.Count; i++)
			{
				count++;
			}
			for (int i = 0; i < m0List.Count; i++)
			{
				count++;
			}
			for (int i = 0; i < nc0List.Count; i++)
			{
				count++;
			}
			return count;
		}
		/// <summary>
		/// Adds one for each entry with isFixed false across all three lists.
		/// </summary>
		public int getUnknownsDimension()
		{
			int count = 0;
			foreach (Parameter n0 in n0List)
			{
				if (!n0.isFixed)
				{
					count++;
				}
			}
			if (m0List != null)
			{
				foreach (Parameter m0 in m0List)
				{
					if (!m0.isFixed)
					{
						count++;
					}
				}
			}
			if (nc0List != null)
			{
				foreach (Parameter nc0 in nc0List)
				{
					if (!nc0.isFixed)
					{
						count++;
					}
				}
			}
			return count;
		}
		public override string ToString()
		{
			string text = "";
			for (int i = 0; i < n0List.Count; i++)
			{
				text += n0List[i].ToString();
			}
			for (int i = 0; i < m0List.Count; i++)
			{
				text += m0List[i].ToString();
			}
			for (int i = 0; i < nc0List.Count; i++)
			{
				text += nc0List[i].ToString();
			}
			return text;
		}
		/// <summary>
		/// Children are written in n0, m0, nc0 order. setFromXML sorts them by tag, so reading them
		/// back does not depend on this order.
		/// </summary>
		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement xmlElement = doc.CreateElement("exposure");
			xmlElement.SetAttribute("tag", tag);
			for (int i = 0; i < n0List.Count; i++)
			{
				xmlElement.AppendChild(n0List[i].ToXML(doc));
			}
			for (int i = 0; i < m0List.Count; i++)
			{
				xmlElement.AppendChild(m0List[i].ToXML(doc));
			}
			for (int i = 0; i < nc0List.Count; i++)
			{
				xmlElement.AppendChild(nc0List[i].ToXML(doc));
			}
			return xmlElement;
		}
		/// <summary>
		/// Each "parameter" child starts as a default n0 Parameter, is overwritten by its own
		/// setFromXML, and is then filed by its resulting tag. A tag other than the three known
		/// ones drops the parameter.
		/// </summary>
		public void setFromXML(XmlElement exposureElement)
		{
			XmlNodeList xmlNodeList = exposureElement.SelectNodes("parameter");
			tag = exposureElement.GetAttribute("tag");
			n0List.Clear();
			m0List.Clear();
			nc0List.Clear();
			for (int i = 0; i < xmlNodeList.Count; i++)
			{
				Parameter parameter = getDefaultExpParameter();
				parameter.setFromXML((XmlElement)xmlNodeList.Item(i));
				// This local shadows the field; the field keeps the element's "tag" attribute read
				// above.
				string tag = parameter.tag;
				if (!(tag == "n0"))
				{
					if (!(tag == "m0"))
					{
						if (tag == "nc0")
						{
							nc0List.Add(parameter);
						}
					}
					else
					{
						m0List.Add(parameter);
					}
				}
				else
				{
					n0List.Add(parameter);
				}
			}
		}
	}
}
