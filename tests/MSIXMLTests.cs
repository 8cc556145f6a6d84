using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using MSIXML;
using Xunit;

namespace ObleNix.Tests
{
	/// <summary>
	/// MSIXML.Converter and the MSI2XML program on databases made with msitools' msibuild.
	/// </summary>
	public class MSIXMLTests : IDisposable
	{
		private readonly string dir;
		private readonly byte[] binary;

		public MSIXMLTests()
		{
			dir = Path.Combine(Path.GetTempPath(), "msixmltests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			binary = new byte[3000];
			new Random(5).NextBytes(binary);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// A database with a Property table (non-ASCII value), a Binary stream, a table T1 with a
		/// nullable short and a nullable localized column, _Validation rows and an extra stream.
		/// </summary>
		private string MakeMsi()
		{
			string msi = Path.Combine(dir, "t.msi");
			Directory.CreateDirectory(Path.Combine(dir, "Binary"));
			File.WriteAllBytes(Path.Combine(dir, "Binary", "Bin1.ibd"), binary);
			Idt("Property", "Property\tValue\ns72\tl0\nProperty\tProperty\nProductName\tTest \u00dcn\u00efcode\nManufacturer\tAcme\n");
			Idt("Binary", "Name\tData\ns72\tv0\nBinary\tName\nBin1\tBin1.ibd\n");
			Idt("T1", "K\tN\tS\ns72\tI2\tL64\nT1\tK\na\t5\thello\nb\t\t\n");
			Idt("_Validation", "Table\tColumn\tNullable\tMinValue\tMaxValue\tKeyTable\tKeyColumn\tCategory\tSet\tDescription\n"
				+ "s32\ts32\ts4\tI4\tI4\tS255\tI2\tS32\tS255\tS255\n_Validation\tTable\tColumn\n"
				+ "T1\tN\tY\t0\t100\t\t\t\t\tA number\nT1\tS\tY\t\t\t\t\tText\t\t\n");
			File.WriteAllText(Path.Combine(dir, "extra.bin"), "extra stream");
			MsiBuild(msi, "-s \"Test Title\" Me \"Intel;1033\" {11111111-2222-3333-4444-555555555555}");
			MsiBuild(msi, "-i Property.idt -i Binary.idt -i T1.idt -i _Validation.idt");
			MsiBuild(msi, "-a extra.bin extra.bin");
			return msi;
		}

		private void Idt(string table, string text)
		{
			File.WriteAllText(Path.Combine(dir, table + ".idt"), text.Replace("\n", "\r\n"), new UTF8Encoding(false));
		}

		private void MsiBuild(string msi, string args)
		{
			Assert.Equal(0, Run("msibuild", "\"" + msi + "\" " + args).ExitCode);
		}

		private Process Run(string program, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(program, args);
			psi.WorkingDirectory = dir;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			Process p = Process.Start(psi);
			p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return p;
		}

		private string Msiinfo(string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("msiinfo", args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			Process p = Process.Start(psi);
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}

		private static DataSet Read(string xml)
		{
			DataSet ds = new DataSet();
			ds.CaseSensitive = true;
			ds.ReadXml(xml, XmlReadMode.ReadSchema);
			return ds;
		}

		private static string Dump(DataSet ds)
		{
			StringBuilder sb = new StringBuilder(ds.DataSetName + "\n");
			foreach (DataTable table in ds.Tables)
			{
				sb.Append(table.TableName).Append(':');
				foreach (DataColumn col in table.Columns)
					sb.Append(col.ColumnName).Append('/').Append(col.DataType.Name).Append('/').Append(col.AllowDBNull).Append('/')
						.Append(col.ExtendedProperties["IsKey"]).Append('/').Append(col.ExtendedProperties["MaxLength"]).Append('/').Append(col.ExtendedProperties["Localized"]).Append(' ');
				sb.Append('\n');
				foreach (DataRow row in table.Select("", table.Columns[0].ColumnName))
				{
					// The summary stream is rewritten by the database library, so only its presence counts.
					if (table.TableName == "_Streams" && row["Name"].ToString().StartsWith("\x0005"))
					{
						sb.Append(row["Name"]).Append('\n');
						continue;
					}
					foreach (object value in row.ItemArray)
						sb.Append(value is byte[] ? Convert.ToBase64String((byte[])value) : value.ToString()).Append('|');
					sb.Append('\n');
				}
			}
			return sb.ToString();
		}

		[Fact]
		public void RoundTripKeepsTablesRowsAndStreams()
		{
			string msi = MakeMsi();
			string xml1 = Path.Combine(dir, "1.xml");
			string msi2 = Path.Combine(dir, "2.msi");
			string xml2 = Path.Combine(dir, "2.xml");
			Converter.MSIToXML(msi, xml1, "RAWData");
			Converter.XMLToMSI(xml1, msi2);
			Converter.MSIToXML(msi2, xml2, "RAWData");

			string first = Dump(Read(xml1));
			Assert.Equal(first, Dump(Read(xml2)));
			Assert.Contains("ProductName|Test \u00dcn\u00efcode|", first);
			Assert.Contains("extra.bin|" + Convert.ToBase64String(Encoding.ASCII.GetBytes("extra stream")) + "|", first);
			// Tables, column definitions and summary as the msitools see them.
			Assert.Equal(Msiinfo("export \"" + msi + "\" T1"), Msiinfo("export \"" + msi2 + "\" T1"));
			Assert.Equal(Msiinfo("export \"" + msi + "\" Property"), Msiinfo("export \"" + msi2 + "\" Property"));
			Assert.Contains("Subject: Test Title", Msiinfo("suminfo \"" + msi2 + "\""));
			Assert.Contains("Revision number (UUID): {11111111-2222-3333-4444-555555555555}", Msiinfo("suminfo \"" + msi2 + "\""));
		}

		[Fact]
		public void ColumnsCarryNullabilityKeysLocalizationAndValidation()
		{
			string xml = Path.Combine(dir, "1.xml");
			Converter.MSIToXML(MakeMsi(), xml, "MSI4Data");
			DataSet ds = Read(xml);

			Assert.Equal("MSI4Data", ds.DataSetName);
			Assert.True(ds.CaseSensitive);
			DataTable t1 = ds.Tables["T1"];
			Assert.Equal(new object[] {"K", "N", "S"}, new object[] {t1.Columns[0].ColumnName, t1.Columns[1].ColumnName, t1.Columns[2].ColumnName});
			Assert.False(t1.Columns["K"].AllowDBNull);
			Assert.True(t1.Columns["K"].ExtendedProperties.ContainsKey("IsKey"));
			Assert.Equal(typeof(short), t1.Columns["N"].DataType);
			Assert.True(t1.Columns["N"].AllowDBNull);
			Assert.False(t1.Columns["N"].ExtendedProperties.ContainsKey("IsKey"));
			Assert.Equal("0", t1.Columns["N"].ExtendedProperties["MinValue"].ToString());
			Assert.Equal("100", t1.Columns["N"].ExtendedProperties["MaxValue"].ToString());
			Assert.Equal("A number", t1.Columns["N"].ExtendedProperties["Description"].ToString());
			Assert.True(t1.Columns["S"].AllowDBNull);
			Assert.Equal("true", t1.Columns["S"].ExtendedProperties["Localized"].ToString().ToLower());
			Assert.Equal("64", t1.Columns["S"].ExtendedProperties["MaxLength"].ToString());
			Assert.Equal("Text", t1.Columns["S"].ExtendedProperties["Category"].ToString());
			Assert.Equal(DBNull.Value, t1.Select("K='b'")[0]["N"]);
			Assert.Equal(DBNull.Value, t1.Select("K='b'")[0]["S"]);
			// Real tables come first; _Validation and _Streams last.
			Assert.Equal("_Streams", ds.Tables[ds.Tables.Count - 1].TableName);
			Assert.Equal("_Validation", ds.Tables[ds.Tables.Count - 2].TableName);
		}

		[Fact]
		public void BinaryColumnsAndTheSummaryStreamComeAcross()
		{
			string xml = Path.Combine(dir, "1.xml");
			Converter.MSIToXML(MakeMsi(), xml, "MSIData", new string[] {"Binary", "_Streams"});
			DataSet ds = Read(xml);

			Assert.Equal(2, ds.Tables.Count);
			Assert.Equal(typeof(byte[]), ds.Tables["Binary"].Columns["Data"].DataType);
			Assert.Equal(binary, (byte[])ds.Tables["Binary"].Rows[0]["Data"]);
			DataRow summary = ds.Tables["_Streams"].Select("Name='\x0005SummaryInformation'")[0];
			byte[] data = (byte[])summary["Data"];
			Assert.Equal(0xFFFE, BitConverter.ToUInt16(data, 0));
		}

		[Fact]
		public void XmlWithAnEmptyNotNullKeyFails()
		{
			string xml = Path.Combine(dir, "1.xml");
			Converter.MSIToXML(MakeMsi(), xml, "RAWData");
			DataSet ds = Read(xml);
			// An empty string is a null to the database, and K is a NOT NULL key.
			ds.Tables["T1"].Rows.Add(new object[] {"", (short)1, "x"});
			ds.WriteXml(xml, XmlWriteMode.WriteSchema);

			Exception ex = Assert.ThrowsAny<Exception>(() => Converter.XMLToMSI(xml, Path.Combine(dir, "2.msi")));
			Assert.Contains("T1", ex.Message);
		}

		[Fact]
		public void MissingOrBrokenDatabasesThrow()
		{
			string text = Path.Combine(dir, "text.msi");
			File.WriteAllText(text, "not a database");
			Assert.ThrowsAny<Exception>(() => Converter.MSIToXML(Path.Combine(dir, "none.msi"), Path.Combine(dir, "1.xml"), "RAWData"));
			Assert.ThrowsAny<Exception>(() => Converter.MSIToXML(text, Path.Combine(dir, "1.xml"), "RAWData"));
			Assert.ThrowsAny<Exception>(() => Converter.XMLToMSI(text, Path.Combine(dir, "2.msi")));
		}

		/// <summary>
		/// Runs MSI2XML's Main in-process and returns what it printed.
		/// </summary>
		private static string Msi2Xml(params string[] args)
		{
			// CodeBase, not Location: the test runner shadow-copies the test assembly alone.
			string bin = Path.GetDirectoryName(new Uri(typeof(MSIXMLTests).Assembly.CodeBase).LocalPath);
			Assembly exe = Assembly.LoadFrom(Path.Combine(bin, "MSI2XML.exe"));
			MethodInfo main = exe.GetType("Cylerio.ObleNix.MSI2XML").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				main.Invoke(null, new object[] {args});
			}
			finally
			{
				Console.SetOut(old);
			}
			return output.ToString();
		}

		[Fact]
		public void Msi2XmlConvertsBothWaysAndReportsErrors()
		{
			string msi = MakeMsi();
			string xml = Path.Combine(dir, "1.xml");
			string msi2 = Path.Combine(dir, "2.msi");

			Assert.Contains("Conversion successful.", Msi2Xml(msi, xml));
			Assert.Equal("RAWData", Read(xml).DataSetName);
			Assert.Contains("Conversion successful.", Msi2Xml(xml, msi2, "-R"));
			Assert.Equal(Msiinfo("export \"" + msi + "\" T1"), Msiinfo("export \"" + msi2 + "\" T1"));

			Assert.Contains("Usage: MSI2XML <input file> <output file> [-r]", Msi2Xml(msi));
			Assert.Contains("Invalid input file specified.", Msi2Xml(Path.Combine(dir, "none.msi"), xml));
			Assert.Contains("Conversion failed.", Msi2Xml(xml, Path.Combine(dir, "3.xml")));
		}
	}
}
