// Stand-in for ArcObjects (the ArcMap host's object model): the workspace factories of
// ESRI.ArcGIS.DataSourcesFile (shapefiles), ESRI.ArcGIS.DataSourcesOleDB (text files read with
// their schema.ini) and ESRI.ArcGIS.DataSourcesGDB (personal and SDE geodatabases, in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
	public class ShapefileWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd) { return MemoryWorkspace.Get(WorkspaceKind.Shapefile, fileName); }
		public IWorkspace Open(IPropertySet connectionProperties, int hWnd) { return OpenFromFile((string)connectionProperties.GetProperty("DATABASE"), hWnd); }
	}
}

namespace ESRI.ArcGIS.DataSourcesOleDB
{
	public class TextFileWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd) { return MemoryWorkspace.Get(WorkspaceKind.Text, fileName); }
		public IWorkspace Open(IPropertySet connectionProperties, int hWnd) { return OpenFromFile((string)connectionProperties.GetProperty("DATABASE"), hWnd); }
	}

	/// <summary>Reads a delimited text file as a table, each time it is opened. The file's section
	/// of schema.ini in the same folder gives the header flag, the delimiter and the columns
	/// ("ColN=name type [Width n]"); without one the first line names text columns and commas
	/// separate values. Empty values are null.</summary>
	internal static class TextFileReader
	{
		internal static Table Read(MemoryWorkspace ws, string name)
		{
			string dir = MemoryWorkspace.LocalPath(ws.PathName), file = Path.Combine(dir, name);
			if (!File.Exists(file)) throw new COMException("Text file '" + name + "' was not found in '" + ws.PathName + "'.");
			Dictionary<string, string> schema = Section(Path.Combine(dir, "schema.ini"), Path.GetFileName(file));
			string format = Value(schema, "Format") ?? "CSVDelimited";
			char sep = format.Equals("TabDelimited", StringComparison.OrdinalIgnoreCase) ? '\t'
				: format.StartsWith("Delimited(", StringComparison.OrdinalIgnoreCase) ? format[10] : ',';
			bool header = !"False".Equals(Value(schema, "ColNameHeader"), StringComparison.OrdinalIgnoreCase);
			List<string> lines = File.ReadAllLines(file).Where(l => l.Trim() != "").ToList();

			FieldsClass fields = new FieldsClass();
			List<string> cols = schema.Keys.Where(k => Regex.IsMatch(k, @"^Col\d+$", RegexOptions.IgnoreCase))
				.OrderBy(k => int.Parse(k.Substring(3))).Select(k => schema[k]).ToList();
			// Without Col entries every column becomes text of length 255 here, whereas the host's
			// text driver guesses column types from the first rows of the file.
			if (cols.Count > 0)
				foreach (string col in cols) fields.AddField(Field(col));
			else if (lines.Count > 0)
				foreach (string n in Split(lines[0], sep)) fields.AddField(new FieldClass { Name = n, Type = esriFieldType.esriFieldTypeString, Length = 255 });

			Table table = new Table(ws, Path.GetFileName(name), fields);
			foreach (string line in lines.Skip(header ? 1 : 0))
			{
				IRow row = table.CreateRow();
				string[] values = Split(line, sep);
				for (int i = 0; i < fields.FieldCount && i < values.Length; i++)
					row.set_Value(i, values[i] == "" ? null : values[i]);
			}
			return table;
		}

		private static string[] Split(string line, char sep)
		{
			// A delimiter inside quotes still splits the value here, whereas the text driver the
			// host reads these files through keeps a quoted value whole; only quotes around a
			// whole value are dropped.
			return line.Split(sep).Select(v => v.Length > 1 && v.StartsWith("\"") && v.EndsWith("\"") ? v.Substring(1, v.Length - 2) : v).ToArray();
		}

		private static IField Field(string definition)
		{
			Match m = Regex.Match(definition.Trim(), @"^(""[^""]+""|\S+)\s+(\S+)(?:\s+Width\s+(\d+))?", RegexOptions.IgnoreCase);
			FieldClass f = new FieldClass { Name = m.Groups[1].Value.Trim('"') };
			switch (m.Groups[2].Value.ToLowerInvariant())
			{
				case "short": case "byte": case "bit": f.Type = esriFieldType.esriFieldTypeSmallInteger; break;
				case "integer": case "long": f.Type = esriFieldType.esriFieldTypeInteger; break;
				case "double": case "float": case "single": case "currency": case "decimal": f.Type = esriFieldType.esriFieldTypeDouble; break;
				case "date": case "datetime": f.Type = esriFieldType.esriFieldTypeDate; break;
				default: f.Type = esriFieldType.esriFieldTypeString; f.Length = 255; break;
			}
			if (m.Groups[3].Success) f.Length = int.Parse(m.Groups[3].Value);
			return f;
		}

		private static string Value(Dictionary<string, string> schema, string key) { string v; return schema.TryGetValue(key, out v) ? v : null; }

		/// <summary>The key=value lines of the [fileName] section (the last one, if repeated).</summary>
		private static Dictionary<string, string> Section(string iniFile, string fileName)
		{
			Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (!File.Exists(iniFile)) return result;
			Dictionary<string, string> current = null;
			foreach (string raw in File.ReadAllLines(iniFile))
			{
				string line = raw.Trim();
				if (line.StartsWith("["))
				{
					current = line.Equals("[" + fileName + "]", StringComparison.OrdinalIgnoreCase) ? (result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)) : null;
					continue;
				}
				int eq = line.IndexOf('=');
				if (current != null && eq > 0) current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			return result;
		}
	}
}

namespace ESRI.ArcGIS.DataSourcesGDB
{
	/// <summary>An SDE workspace held in memory, one per server, instance, database and version.</summary>
	public class SdeWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd) { return MemoryWorkspace.Get(WorkspaceKind.Sde, fileName); }
		public IWorkspace Open(IPropertySet p, int hWnd)
		{
			return MemoryWorkspace.Get(WorkspaceKind.Sde, string.Join("/", new[] { "server", "instance", "database", "version" }.Select(k => Convert.ToString(p.GetProperty(k)))));
		}
	}

	/// <summary>A personal geodatabase (.mdb) held in memory.</summary>
	internal class AccessWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd) { return MemoryWorkspace.Get(WorkspaceKind.Access, fileName); }
		public IWorkspace Open(IPropertySet connectionProperties, int hWnd) { return OpenFromFile((string)connectionProperties.GetProperty("DATABASE"), hWnd); }
	}
}
