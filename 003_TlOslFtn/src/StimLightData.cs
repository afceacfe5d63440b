/*
 * Holds light-versus-time points as PointD values and a parallel running trapezoid integral. Light
 * and integrated-light queries use linear interpolation between points. getArrayIndex finds the
 * point by binary search, returning -2 before the first time and -1 after the last. It caches the
 * last time and index it looked up. setFromXML rebuilds the tables through setStimLightData and
 * resets the cache.
 */
using System;
using System.Collections;
using System.Xml;
namespace TlOslFtn
{
	public class StimLightData
	{
		private double measureTime;
		private ArrayList dataList;
		private double[] timeArray;
		private double[] intStimLightArray;
		private double timeCache;
		private int arrayIndexCache;
		private string __tag = "";
		public string Tag
		{
			get
			{
				return this.__tag;
			}
			set
			{
				this.__tag = value;
			}
		}
		/// <summary>
		/// Both arrays must be non-empty and of equal length, with times in ascending order for the
		/// binary search.
		/// </summary>
		public StimLightData(double[] timeArray, double[] stimLightArray)
		{
			this.dataList = new ArrayList(5);
			this.setStimLightData(timeArray, stimLightArray);
			this.timeCache = -1000.0;
			// The sentinel -1000 is chosen so that an early lookup does not match the cache.
			this.arrayIndexCache = -10;
		}
		private void setStimLightData(double[] timeArray, double[] stimLightArray)
		{
			this.dataList.Clear();
			for (int i = 0; i < timeArray.Length; i++)
			{
				this.dataList.Add(new PointD(timeArray[i], stimLightArray[i]));
			}
			this.measureTime = timeArray[timeArray.Length - 1] - timeArray[0];
			this.timeArray = new double[timeArray.Length];
			this.intStimLightArray = new double[timeArray.Length];
			double integral = 0.0;
			for (int i = 0; i < timeArray.Length; i++)
			{
				this.timeArray[i] = timeArray[i];
				if (i == 0)
				{
					this.intStimLightArray[i] = 0.0;
				}
				else
				{
					// Example: times 0, 1, 2 with light 2, 4, 4 give integrals 0, 3 and 7.
					integral += (stimLightArray[i - 1] + stimLightArray[i]) / 2.0 * (timeArray[i] - timeArray[i - 1]);
					this.intStimLightArray[i] = integral;
				}
			}
		}
		/// <summary>
		/// Returns 0 both before and after the data range, and the last point's Y exactly at the
		/// last time. Example with the data above: time 0.5 gives 2 + (4 - 2)·0.5 = 3.
		/// </summary>
		public double getStimLight(double time)
		{
			int arrayIndex = this.getArrayIndex(time);
			if (arrayIndex == -2)
			{
				return 0.0;
			}
			if (arrayIndex == -1)
			{
				return 0.0;
			}
			if (arrayIndex < this.timeArray.Length - 1)
			{
				return ((PointD)this.dataList[arrayIndex]).Y + (((PointD)this.dataList[arrayIndex + 1]).Y - ((PointD)this.dataList[arrayIndex]).Y) * (time - ((PointD)this.dataList[arrayIndex]).X) / (((PointD)this.dataList[arrayIndex + 1]).X - ((PointD)this.dataList[arrayIndex]).X);
			}
			return ((PointD)this.dataList[arrayIndex]).Y;
		}
		public double getMeasureTime()
		{
			return this.measureTime;
		}
		public ArrayList getDataList()
		{
			return this.dataList;
		}
		private bool isNear(double one, double other)
		{
			if (Math.Abs(one - other) < 0.001)
			{
				return true;
			}
			return false;
		}
		public string TinyReport()
		{
			return "Random Stimulation Light";
		}
		public XmlElement ToXML(XmlDocument doc)
		{
			XmlElement stimLightDataElement = doc.CreateElement("stimLightData");
			stimLightDataElement.SetAttribute("tag", this.__tag);
			stimLightDataElement.SetAttribute("stimulationMethod", "Random");
			for (int i = 0; i < this.dataList.Count; i++)
			{
				XmlElement dataElement = doc.CreateElement("data");
				XmlElement timeElement = doc.CreateElement("t");
				XmlElement lightElement = doc.CreateElement("l");
				timeElement.InnerText = ((PointD)this.dataList[i]).X+"";
				lightElement.InnerText = ((PointD)this.dataList[i]).Y+"";
				dataElement.AppendChild(timeElement);
				dataElement.AppendChild(lightElement);
				stimLightDataElement.AppendChild(dataElement);
			}
			return stimLightDataElement;
		}
		public void setFromXML(XmlElement stimLightDataElement)
		{
			this.__tag = stimLightDataElement.GetAttribute("tag");
			XmlNodeList xmlNodeList = stimLightDataElement.SelectNodes("data");
			double[] timeArray = new double[xmlNodeList.Count];
			double[] stimLightArray = new double[xmlNodeList.Count];
			for (int i = 0; i < xmlNodeList.Count; i++)
			{
				XmlElement dataElement = (XmlElement)xmlNodeList.Item(i);
				timeArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("t").InnerText);
				stimLightArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("l").InnerText);
			}
			this.setStimLightData(timeArray, stimLightArray);
			// Resetting the cached time keeps an index from the old data from being returned.
			this.timeCache = -1000.0;
		}
		public double ft(double sigma, double time)
		{
			return sigma * this.getIntegratedStimLight(time);
		}
		/// <summary>
		/// Returns 0 before the range and the full integral after it. Inside the range, it adds a
		/// trapezoid from the point's time to the query time. Example: time 0.5 gives 0 + (2 +
		/// 3)/2·0.5 = 1.25.
		/// </summary>
		private double getIntegratedStimLight(double time)
		{
			int arrayIndex = this.getArrayIndex(time);
			if (arrayIndex == -2)
			{
				return 0.0;
			}
			if (arrayIndex == -1)
			{
				return this.intStimLightArray[this.timeArray.Length - 1];
			}
			if (arrayIndex < this.timeArray.Length - 1)
			{
				double stimLight = this.getStimLight(time);
				double y = ((PointD)this.dataList[arrayIndex]).Y;
				double restTime = time - this.timeArray[arrayIndex];
				return this.intStimLightArray[arrayIndex] + (y + stimLight) / 2.0 * restTime;
			}
			return this.intStimLightArray[arrayIndex];
		}
		/// <summary>
		/// Returns i with X[i] &lt;= time &lt; X[i+1], or the index of an exact match. The cache is
		/// checked only after both range checks.
		/// </summary>
		private int getArrayIndex(double time)
		{
			int leftIndex = 0;
			int rightIndex = this.dataList.Count - 1;
			if (time < ((PointD)this.dataList[leftIndex]).X)
			{
				return -2;
			}
			if (time > ((PointD)this.dataList[rightIndex]).X)
			{
				return -1;
			}
			if (this.timeCache == time)
			{
				return this.arrayIndexCache;
			}
			while (rightIndex - leftIndex > 1)
			{
				// Subtraction binds tighter than >>, so this is left + (right - left)/2.
				int midIndex = leftIndex + (rightIndex - leftIndex >> 1);
				if (time < ((PointD)this.dataList[midIndex]).X)
				{
					rightIndex = midIndex;
				}
				else
				{
					// Reached only when time >= X[mid], so this test means an exact match.
					if (time <= ((PointD)this.dataList[midIndex]).X)
					{
						this.timeCache = time;
						this.arrayIndexCache = midIndex;
						return midIndex;
					}
					leftIndex = midIndex;
				}
			}
			this.timeCache = time;
			this.arrayIndexCache = leftIndex;
			return leftIndex;
		}
	}
}
