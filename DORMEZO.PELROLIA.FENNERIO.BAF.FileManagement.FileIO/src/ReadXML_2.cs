using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

//*****************************************************************************************
namespace DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO
{
	/// <summary>
    /// Reads element and attribute values from XML text.
	/// </summary>
	public class ReadXML_2
	{
		XmlDocument xmlDoc = new XmlDocument();
		/// <summary>
		/// Gets an instance of an XML Document
		/// </summary>
		/// <param name="xmlText"></param>
		public ReadXML_2(string xmlText)
		{
			// A null resolver stops external DTDs and entities from being fetched while loading.
			xmlDoc.XmlResolver = null;
			// With null text the document stays empty and every lookup returns null.
			if(xmlText != null )
			{
				// Malformed XML throws XmlException out of the constructor.
				xmlDoc.LoadXml(xmlText);
			}
		}
		/// <summary>
		/// Gets value of Element label associated with NodeNam 
		/// </summary>
        /// <param name="nodeNam"></param>
        /// <param name="label"></param>
		/// <returns>string containing textvalue of the selected Element</returns>
		public string GetNodeLabel(string nodeNam, string label)
		{
			string outValue = null;
			// The break leaves only the inner loop, so the last matching node in document order
			// wins.
			foreach(XmlNode nod in xmlDoc.GetElementsByTagName(nodeNam))
			{
				if(nod != null)
				{
					// Children that are not elements, such as text or comments, are skipped.
					foreach(XmlNode el in nod)
					{
						if(el.NodeType == XmlNodeType.Element && el.Name == label)
						{
							outValue = el.InnerText;
							break;
						}
					}
				}
			}
			return outValue;
		}
        /// <summary>
		/// Gets all values of Element label associated with NodeNam 
		/// </summary>
        /// <param name="nodeNam"></param>
        /// <param name="label"></param>
		/// <returns>list containing textvalues of the selected Elements, or null if none</returns>
		public ArrayList GetNodeLabels(string nodeNam, string label)
		{
            ArrayList values = new ArrayList();
			foreach(XmlNode nod in xmlDoc.GetElementsByTagName(nodeNam))
			{
					// No null check here, unlike the single-value lookup; each match is added in
					// document order.
					foreach(XmlNode el in nod)
					{
						if(el.NodeType == XmlNodeType.Element && el.Name == label)
						{
                            values.Add(el.InnerText);
						}
					}
			}
            if (values.Count > 0)
            {
                return values;
            }
            else
            {
                // Null rather than an empty list means no match was found.
                return null;
            }
		}
		/// <summary>
		/// Gets a specific Attribute of a Node
		/// </summary>
		/// <param name="nodeNam"></param>
		/// <param name="label"></param>
		/// <returns></returns>
		public string GetAttribute(string nodeNam, string label)
		{
            string outValue = null;
            XmlNode xNod;
			foreach(XmlNode nod in xmlDoc.GetElementsByTagName(nodeNam))
			{
                xNod = nod;
                // Attributes of an element are never null, so the loop simply skips nodes without
                // attributes.
                foreach (XmlAttribute at in xNod.Attributes)
                {
                    if (at.Name == label)
                    {
                        // The last node carrying the attribute wins, as in GetNodeLabel.
                        outValue = at.InnerText.ToString();
                        break;
                    }
                }
			}
			return outValue;
		}
		/// <summary>
		/// Gets all values found in an XMLNode for a specific Attribute
		/// </summary>
		/// <param name="nodeNam"></param>
		/// <param name="label"></param>
		/// <returns></returns>
		public ArrayList GetAttributes(string nodeNam, string label)
		{
            ArrayList outCollection = new ArrayList();
            XmlNode xNod;
			foreach(XmlNode nod in xmlDoc.GetElementsByTagName(nodeNam))
			{
                xNod = nod;
                foreach (XmlAttribute at in xNod.Attributes )
                {
                    if (at.Name == label)
                    {
                        outCollection.Add(at.InnerText);
                    }
                }
			}
            if (outCollection.Count > 0)
            {
                return outCollection;
            }
            else
            {
                return null;
            }
		}
	}
}
