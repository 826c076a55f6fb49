using System;
using System.IO;
using System.Web;
using System.Xml;
using GARSALIA.Core.Interfaces;
using SHAFERLib;

namespace GARSALIA.Licensing
{
	public class NalpeironUserLicenseData : IGarsaliaUserLicenseData
	{
		/// <summary>
		/// Static, so every instance reads and writes the same file under
		/// Shafer.NalpeironDataLocation.
		/// </summary>
		private static string _infoFile = Shafer.NalpeironDataLocation + "\\userinfo.dat";

		public NalpeironUserLicenseData(DateTime build)
		{
			// The build date is stored as local time.
			this.CurrentBuildDate = build.ToLocalTime();
		}

		public string LicensedTo
		{
			get
			{
				// A null name or company concatenates as empty, leaving just the newline.
				return this.FullName + Environment.NewLine + this.Company;
			}
		}

		public string SerialNumber { get; set; }

		public DateTime CurrentBuildDate { get; }

		public void PopulateUserInfo(string heldFeatureId)
		{
			try
			{
				if (File.Exists(_infoFile))
				{
					// A shift of -777 undoes the +777 applied in WriteLicenseDataToDisk, and the
					// lines are then read in the order they were written. If the file has fewer
					// lines, ReadLine returns null for the rest. Any failure is swallowed and
					// leaves the earlier values in place.
					string text = Obfuscate(File.ReadAllText(_infoFile), -777);
					StringReader stringReader = new StringReader(text);
					this.FullName = stringReader.ReadLine();
					this.Company = stringReader.ReadLine();
					this.Email = stringReader.ReadLine();
					this.Phone = stringReader.ReadLine();
					this.SerialNumber = stringReader.ReadLine();
				}
			}
			catch
			{
			}
		}

		public string FullName { get; set; }

		public string Company { get; set; }

		public string Email { get; set; }

		public string Phone { get; set; }

		public string RegistrationData { get; private set; }

		public void OnPrepareForActivation()
		{
			// Reset first, so the += below holds only this document's XML.
			this.RegistrationData = "";
			XmlDocument xmlDocument = this.CreateRegistrationFile();
			using (StringWriter stringWriter = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
				{
					xmlDocument.WriteTo(xmlWriter);
					xmlWriter.Flush();
					this.RegistrationData += xmlDocument.InnerXml;
					// Saves the current fields after the payload is built.
					this.WriteLicenseDataToDisk();
				}
			}
		}

		private XmlDocument CreateRegistrationFile()
		{
			XmlDocument xmlDocument = new XmlDocument();
			XmlElement xmlElement = xmlDocument.CreateElement("clientinfo");
			xmlDocument.AppendChild(xmlElement);
			// Splits on single spaces, so "Ana Maria Lopez" gives first name Ana and last name
			// Lopez, and middle words are dropped. A one-word name leaves the last name empty.
			string[] array = (this.FullName ?? "").Split(new string[] { " " }, StringSplitOptions.None);
			string text = "";
			string text2 = "";
			if (array.Length != 0)
			{
				text = array[0];
			}
			if (array.Length > 1)
			{
				text2 = array[array.Length - 1];
			}
			XmlElement node = xmlDocument.CreateElement("firstname");
			// HtmlEncode runs before InnerText escaping, so "&" is serialized as "&amp;amp;".
			node.InnerText = HttpUtility.HtmlEncode(text);
			xmlElement.AppendChild(node);
			XmlElement xmlElement2 = xmlDocument.CreateElement("lastname");
			xmlElement2.InnerText = HttpUtility.HtmlEncode(text2);
			xmlElement.AppendChild(xmlElement2);
			XmlElement xmlElement3 = xmlDocument.CreateElement("company");
			xmlElement3.InnerText = HttpUtility.HtmlEncode(this.Company);
			xmlElement.AppendChild(xmlElement3);
			XmlElement xmlElement4 = xmlDocument.CreateElement("email");
			xmlElement4.InnerText = HttpUtility.HtmlEncode(this.Email);
			xmlElement.AppendChild(xmlElement4);
			XmlElement xmlElement5 = xmlDocument.CreateElement("telephone");
			xmlElement5.InnerText = HttpUtility.HtmlEncode(this.Phone);
			xmlElement.AppendChild(xmlElement5);
			return xmlDocument;
		}

		private void WriteLicenseDataToDisk()
		{
			// Any I/O failure is ignored.
			try
			{
				using (StringWriter stringWriter = new StringWriter())
				{
					stringWriter.WriteLine(this.FullName ?? "");
					stringWriter.WriteLine(this.Company ?? "");
					stringWriter.WriteLine(this.Email ?? "");
					stringWriter.WriteLine(this.Phone ?? "");
					stringWriter.WriteLine(this.SerialNumber ?? "");
					string source = stringWriter.ToString();
					string contents = Obfuscate(source, 777);
					File.WriteAllText(_infoFile, contents);
				}
			}
			catch
			{
			}
		}

		private static string Obfuscate(string source, int shift)
		{
			int num = Convert.ToInt32(char.MaxValue);
			int num2 = Convert.ToInt32('\0');
			char[] array = source.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				// Adds the shift to each UTF-16 code unit and wraps by 65535. With shift 777, 'A'
				// (65) becomes 842, and a shift of -777 turns 842 back into 65.
				int num3 = Convert.ToInt32(array[i]) + shift;
				if (num3 > num)
				{
					num3 -= num;
				}
				else if (num3 < num2)
				{
					num3 += num;
				}
				array[i] = Convert.ToChar(num3);
			}
			return new string(array);
		}
	}
}
