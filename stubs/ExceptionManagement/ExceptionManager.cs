// Stand-in for Microsoft.ApplicationBlocks.ExceptionManagement (the exception application block),
// which no package registry serves. Only the members the project calls: SerializeToXml and Publish.
// Publish writes the serialized exception to the standard error stream instead of the Windows event log.
using System;
using System.Collections.Specialized;
using System.Xml;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	public sealed class ExceptionManager
	{
		private ExceptionManager()
		{
		}

		/// <summary>
		/// Writes the additional information and the exception with its inner exceptions into an XML document.
		/// </summary>
		public static XmlDocument SerializeToXml(Exception exception, NameValueCollection additionalInfo)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("ExceptionInformation");
			doc.AppendChild(root);

			XmlElement info = doc.CreateElement("AdditionalInformationProperty");
			if (additionalInfo != null)
			{
				foreach (string key in additionalInfo)
				{
					info.SetAttribute(XmlConvert.EncodeLocalName(key), additionalInfo[key]);
				}
			}
			root.AppendChild(info);

			XmlElement parent = root;
			for (Exception current = exception; current != null; current = current.InnerException)
			{
				XmlElement node = doc.CreateElement("Exception");
				node.SetAttribute("ExceptionType", current.GetType().FullName);
				node.SetAttribute("Message", current.Message);
				node.SetAttribute("Source", current.Source ?? "");
				if (current.StackTrace != null)
				{
					XmlElement trace = doc.CreateElement("StackTrace");
					trace.InnerText = current.StackTrace;
					node.AppendChild(trace);
				}
				parent.AppendChild(node);
				parent = node;
			}
			return doc;
		}

		/// <summary>
		/// Publishes the exception: its XML form goes to the standard error stream.
		/// </summary>
		public static void Publish(Exception exception)
		{
			NameValueCollection info = new NameValueCollection();
			info.Add("MachineName", Environment.MachineName);
			info.Add("TimeStamp", DateTime.Now.ToString());
			Console.Error.WriteLine(SerializeToXml(exception, info).OuterXml);
		}
	}
}
