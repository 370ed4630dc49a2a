/*
 * Keeps a per-user set of key/value settings in an XML file in the user's isolated storage for
 * this assembly, using the configuration/appSettings/add layout of an application config file. The
 * constructor opens the file, or creates an empty one if it is missing, and parses every add
 * element into the shared values collection. Callers read and change that collection through
 * Values, then call Flush to rewrite the whole file from it. Nothing is saved until Flush runs.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.Xml.XPath;
namespace Melbevik.SmsPress
{
	public class PerUserConfig 
	{
		private string configFile;
		/// <summary>
		/// Filled once by the constructor and written back by Flush. NameValueCollection.Add joins
		/// duplicate keys, so two add elements for key "a" with values "1" and "2" become one entry
		/// "1,2", and Flush writes that entry once.
		/// </summary>
		private NameValueCollection values;

		public PerUserConfig()
		{
			configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            configFile = "./SMSPress.exe.config";
			values = new NameValueCollection();
			IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
			IsolatedStorageFileStream iStream = null;
			
			try
			{
				// On first use, FileMode.Open throws FileNotFoundException, which sends creation
				// of the file to CreateIsoStream.
				iStream = new IsolatedStorageFileStream(configFile,FileMode.Open, FileAccess.ReadWrite, store);
			}
			catch(System.IO.FileNotFoundException)
			{
					iStream = CreateIsoStream(store);
			}
		
			FillCollection(iStream);
			iStream.Close();
		}

		public NameValueCollection Values
		{
			get{ return values; }
		}

		public void Flush()
		{
			IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
			IsolatedStorageFileStream iStream = null;
			
			// FileMode.Create truncates any existing file, so a key removed from the collection
			// also disappears from storage.
			iStream = new IsolatedStorageFileStream(@"./" + configFile, 
				FileMode.Create, FileAccess.Write, store);
			// Encoding.ASCII turns any non-ASCII character in a key or value into '?' when the
			// file is written.
			XmlTextWriter writer = new XmlTextWriter(iStream,Encoding.ASCII);
			
			writer.WriteStartDocument();
			writer.WriteStartElement("configuration");
			writer.WriteStartElement("appSettings");
			foreach(string key in values.AllKeys)
			{
				writer.WriteStartElement("add");
				writer.WriteAttributeString("key", key);
				writer.WriteAttributeString("value", values[key]);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
			iStream.Close();
		}
		
		private IsolatedStorageFileStream CreateIsoStream(IsolatedStorageFile isoStore)
		{
			IsolatedStorageFileStream iStream = null;
			
			
			 iStream = new IsolatedStorageFileStream(@"./" + configFile, 
				FileMode.Create, FileAccess.ReadWrite, isoStore);
			XmlTextWriter writer = new XmlTextWriter(iStream,Encoding.ASCII);
			
			writer.WriteStartDocument();
			writer.WriteStartElement("configuration");
			writer.WriteStartElement("appSettings");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();

			//Closing the writer closed the stream, so it is opened again to be read from its beginning
			iStream = new IsolatedStorageFileStream(@"./" + configFile, 
				FileMode.Open, FileAccess.ReadWrite, isoStore);
			return iStream;
		}

		private void FillCollection(Stream stm)
		{
		    XmlDocument XDoc = new XmlDocument();
            XDoc.XmlResolver = null;
            XDoc.Load(stm);
			
			XPathNavigator navigator = XDoc.CreateNavigator();

			navigator.MoveToRoot();

			XPathNodeIterator nodes = navigator.Select("configuration/appSettings/add");
			while(nodes.MoveNext())
			{
				XPathNavigator node = nodes.Current;

				string key  = node.GetAttribute("key", node.NamespaceURI);
				string value  = node.GetAttribute("value", node.NamespaceURI);
				values.Add(key,value);
			}
		}
	}
}
