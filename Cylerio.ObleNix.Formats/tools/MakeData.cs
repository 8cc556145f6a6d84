// Writes the Installer and Support data files of Cylerio.ObleNix.Formats (DataSet XML with inline schema, or rows only)
// from tables.txt (table definitions in installer column notation) and files.txt (which tables and rows
// go into which file). summary.py writes summary.b64 (the SummaryInformation.stream), blanks.py the
// blank placeholder images. Run from this folder:
//   python3 summary.py && cp summary.b64 ../Installer/SummaryInformation.stream
//   mcs -r:System.Data -r:System.Xml MakeData.cs && mono MakeData.exe . ..
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

class Col
{
	public string Name, Type, Category, KeyTable;
	public bool Key;
	public int KeyColumn = 1;
}

class MakeData
{
	static Dictionary<string, List<Col>> defs = new Dictionary<string, List<Col>>();

	static void ReadDefs(string path)
	{
		foreach (string line in File.ReadAllLines(path))
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			List<Col> cols = new List<Col>();
			for (int i = 1; i < parts.Length; i++)
			{
				Col c = new Col();
				string p = parts[i];
				// The key table is cut off before splitting on ':', so the category must come
				// before '>'.
				int gt = p.IndexOf('>');
				if (gt >= 0)
				{
					c.KeyTable = p.Substring(gt + 1);
					p = p.Substring(0, gt);
					int at = c.KeyTable.IndexOf('@');
					if (at >= 0) { c.KeyColumn = int.Parse(c.KeyTable.Substring(at + 1)); c.KeyTable = c.KeyTable.Substring(0, at); }
				}
				string[] f = p.Split(':');
				c.Name = f[0];
				if (c.Name.EndsWith("*")) { c.Key = true; c.Name = c.Name.TrimEnd('*'); }
				c.Type = f[1];
				c.Category = f.Length > 2 ? f[2] : null;
				cols.Add(c);
			}
			defs[parts[0]] = cols;
		}
	}

	/// <summary>
	/// The first letter of the type code picks the column: i2/I2 becomes short, i4/I4 becomes int,
	/// v/V becomes byte[], and anything else becomes string. An upper-case first letter makes the
	/// column nullable.
	/// </summary>
	static DataTable MakeTable(string defName, string tableName)
	{
		DataTable t = new DataTable(tableName);
		List<DataColumn> key = new List<DataColumn>();
		foreach (Col c in defs[defName])
		{
			char k = c.Type[0];
			Type type = typeof(string);
			if (c.Type == "i2" || c.Type == "I2") type = typeof(short);
			else if (c.Type == "i4" || c.Type == "I4") type = typeof(int);
			else if (k == 'v' || k == 'V') type = typeof(byte[]);
			DataColumn dc = t.Columns.Add(c.Name, type);
			dc.AllowDBNull = char.IsUpper(k);
			if (c.Key) { dc.ExtendedProperties["IsKey"] = true; key.Add(dc); }
			// String codes must carry a number after the letter ("S72" gives 72); otherwise
			// int.Parse throws.
			if (type == typeof(string)) dc.ExtendedProperties["MaxLength"] = int.Parse(c.Type.Substring(1));
			if (k == 'l' || k == 'L') dc.ExtendedProperties["Localized"] = true;
		}
		// The key lets DataSet.Merge match rows; a key column that may be null can't be part of a
		// DataSet key, and such a table keeps none.
		if (key.TrueForAll(delegate(DataColumn d) { return !d.AllowDBNull; }))
			t.PrimaryKey = key.ToArray();
		return t;
	}

	/// <summary>
	/// Adds one _Validation row per column. The ten values are positional, so they must follow the
	/// column order of the _Validation definition.
	/// </summary>
	static void AddValidation(DataTable v, string defName, string tableName)
	{
		foreach (Col c in defs[defName])
		{
			object min = DBNull.Value, max = DBNull.Value;
			// Integer ranges stop one short of the type minimum: ±32767 and ±2147483647.
			if (c.Type == "i2" || c.Type == "I2") { min = -32767; max = 32767; }
			if (c.Type == "i4" || c.Type == "I4") { min = -2147483647; max = 2147483647; }
			v.Rows.Add(new object[] { tableName, c.Name, char.IsUpper(c.Type[0]) ? "Y" : "N", min, max,
				c.KeyTable == null ? (object)DBNull.Value : c.KeyTable, c.KeyTable == null ? (object)DBNull.Value : (short)c.KeyColumn,
				c.Category == null ? (object)DBNull.Value : c.Category, DBNull.Value, DBNull.Value });
		}
	}

	/// <summary>
	/// "~" yields null. Otherwise "\n" becomes CRLF and "\t" a tab before parsing, and binary
	/// values are Base64. Bad input throws and ends the run.
	/// </summary>
	static object Value(DataColumn c, string s)
	{
		if (s == "~") return DBNull.Value;
		s = s.Replace("\\n", "\r\n").Replace("\\t", "\t");
		if (c.DataType == typeof(short)) return short.Parse(s);
		if (c.DataType == typeof(int)) return int.Parse(s);
		if (c.DataType == typeof(byte[])) return Convert.FromBase64String(s);
		return s;
	}

	/// <summary>
	/// args[0] is the input folder and args[1] the output folder. ds, outFile and schema hold the
	/// file being built. Each "==" header writes the previous file (nothing on the first) before
	/// starting a new one, and the last file is written after the loop.
	/// </summary>
	static void Main(string[] args)
	{
		string root = args[0];
		ReadDefs(Path.Combine(root, "tables.txt"));
		string summary = File.ReadAllText(Path.Combine(root, "summary.b64")).Trim();
		DataSet ds = null;
		string outFile = null;
		bool schema = false;
		foreach (string raw in File.ReadAllLines(Path.Combine(root, "files.txt")))
		{
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line.StartsWith("== "))
			{
				Write(ds, outFile, schema);
				// A header needs three words (file, DataSet name, mode); fewer throw when h[2] is
				// read.
				string[] h = line.Substring(3).Split(' ');
				outFile = Path.Combine(args[1], h[0]);
				ds = new DataSet(h[1]);
				// Case-sensitive comparison lets key values that differ only in case stay separate
				// rows.
				ds.CaseSensitive = true;
				schema = h[2] == "schema";
				continue;
			}
			if (line.StartsWith("tables: "))
			{
				foreach (string t in line.Substring(8).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// "Name=Def" builds table Name from definition Def. The "def" property lets
					// the validation step find it later.
					string defName = t, tableName = t;
					int eq = t.IndexOf('=');
					if (eq >= 0) { tableName = t.Substring(0, eq); defName = t.Substring(eq + 1); }
					ds.Tables.Add(MakeTable(defName, tableName));
					ds.Tables[tableName].ExtendedProperties["def"] = defName;
				}
				continue;
			}
			if (line == "validation" || line == "validation+self")
			{
				// The _Validation rows of _Validation itself go into the project schemas only, so
				// that merging the extension files adds no duplicate keys.
				DataTable v = ds.Tables["_Validation"];
				// Needs a _Validation table in the current file; without one, v is null and adding
				// rows throws.
				foreach (DataTable t in ds.Tables)
				{
					if (t.TableName != "_Streams" && (t.TableName != "_Validation" || line == "validation+self"))
						AddValidation(v, (string)t.ExtendedProperties["def"], t.TableName);
				}
				continue;
			}
			if (line == "summary")
			{
				// Assumes _Streams has a name column followed by a binary column.
				ds.Tables["_Streams"].Rows.Add(new object[] { "\x05SummaryInformation", Convert.FromBase64String(summary) });
				continue;
			}
			// A row line is "Table|v1|v2…" in column order; more fields than columns throws.
			string[] f = line.Split('|');
			DataTable tbl = ds.Tables[f[0]];
			if (tbl == null) throw new Exception("no table " + f[0] + " in " + outFile);
			object[] vals = new object[f.Length - 1];
			for (int i = 1; i < f.Length; i++)
				vals[i - 1] = Value(tbl.Columns[i - 1], f[i]);
			tbl.Rows.Add(vals);
		}
		Write(ds, outFile, schema);
	}

	static void Write(DataSet ds, string outFile, bool schema)
	{
		if (ds == null) return;
		// The helper "def" property is dropped so it is not written out with the schema; IsKey,
		// MaxLength and Localized stay.
		foreach (DataTable t in ds.Tables) t.ExtendedProperties.Remove("def");
		Directory.CreateDirectory(Path.GetDirectoryName(outFile));
		ds.WriteXml(outFile, schema ? XmlWriteMode.WriteSchema : XmlWriteMode.IgnoreSchema);
		Console.WriteLine(outFile + ": " + ds.Tables.Count + " tables");
	}
}
