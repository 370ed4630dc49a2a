/*
 * Reads named settings from the application's appSettings through ConfigurationSettings, and
 * writes them by editing the add entries of the SMSPress.exe.config file next to the executing
 * assembly. All access goes through the single shared Instance. Reads return a caller-supplied
 * default when a key is absent. The sub-key name changes the lookup key only when it contains
 * "rpc".
 */
using System;
using Microsoft.Win32;
using System.Configuration;
using System.Xml;
using System.Reflection;
using System.IO;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for RegistryManager.
	/// </summary>
	public sealed class RegistryManager
	{
		#region Public Members

		public static RegistryManager Instance = new RegistryManager();

		#endregion

		#region Private Members

		private const string RootKeyName = @"SOFTWARE\Melbevik\SMS Press";
		
		#endregion

		#region Constructors

		private RegistryManager()
		{
		}

		#endregion
		
		#region Private Methods

		private RegistryKey OpenRootKey(bool writable)
		{
			return Registry.LocalMachine.OpenSubKey(RootKeyName, writable);
		}

		private RegistryKey OpenSubKey(RegistryKey rootKey, string name, bool writable)
		{
			return rootKey.OpenSubKey(name, writable);
		}

        private object GetValue(string valueName, string subKeyName)
        {
            object value = null;

            // The sub-key is matched case-insensitively. GetValue("Port", "RPC") reads the key
            // "RPC\Port", while GetValue("ActivationKey", "User") ignores "User" and reads
            // "ActivationKey".
            if (subKeyName != null && subKeyName.ToLower().IndexOf("rpc", 0) >= 0)
            {
                value = ConfigurationSettings.AppSettings[subKeyName + "\\" + valueName];
            }
            else
            {
                value = ConfigurationSettings.AppSettings[valueName];
            }
            return value;

        }

        private object GetValue(string valueName)
        {
            return GetValue(valueName, null);
        }

		#endregion
	
		#region Public Methods

		public string GetStringValue(string name, string defaultValue, string subKeyName)
		{
			object value = GetValue(name, subKeyName);
			
			if (value == null)
			{
				return defaultValue;
			}
			
			return value.ToString();
		}

        public string GetStringValue(string name, string defaultValue)
        {
            return GetStringValue(name, defaultValue, null);
        }

		public int GetInt32Value(string name, int defaultValue, string subKeyName)
		{
			object value = GetValue(name, subKeyName);
			
			if (value == null)
			{
				return defaultValue;
			}
			
			// The default applies only to a missing key. Stored text that is not a number makes
			// Convert.ToInt32 throw FormatException.
			return Convert.ToInt32(value);
		}

        public int GetInt32Value(string name, int defaultValue)
        {
            return GetInt32Value(name, defaultValue, null);
        }

        public void WriteValue(string valueName, object val, string subKeyName)
        {

            writeIntoFile(valueName, val.ToString());
        }

        public void WriteValue(string valueName, object val)
        {
            WriteValue(valueName, val, null);
        }

        private void writeIntoFile(string FieldName, string FieldValue)
        {
            // load the assembly
            Assembly assembly = Assembly.GetExecutingAssembly();
            string location = assembly.Location;
            string path = location;
            path = Path.GetDirectoryName(location);
            // The file is found from the assembly's own folder, not from the working directory.
            FileInfo fi = new FileInfo(path + "\\SMSPress.exe.config");
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fi.FullName);
            // Throws NullReferenceException when the file has no configuration or appSettings
            // element.
            foreach (XmlNode childNode in doc["configuration"]["appSettings"])
            {
                // Every add element whose trimmed key equals FieldName gets its value replaced. A
                // key with no existing add element is not created, so the write changes nothing
                // for it.
                if (childNode.Name == "add" && childNode.Attributes.GetNamedItem("key").Value.ToString().Trim() == FieldName)
                {
                    childNode.Attributes.GetNamedItem("value").Value = FieldValue;
                }
            }
            doc.Save(fi.FullName);
        }
		#endregion
    }
}
