/*
 * Tests the base library's file, resource, XML and exception-logging helpers. Each test object
 * creates its own unique temp folder in the constructor and deletes it with its contents in
 * Dispose, so tests do not share files.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Resources;
using System.Xml;
using DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement;
using DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO;
using DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement;
using Xunit;

public class BaseLibraryTests : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "sdvbase" + Guid.NewGuid().ToString("N"));

	public BaseLibraryTests() { Directory.CreateDirectory(dir); }

	public void Dispose() { Directory.Delete(dir, true); }

	[Fact]
	public void HndExceptionAppendsTheExceptionAsXmlToTheLogFile()
	{
		string log = Path.Combine(dir, "sdv.log");
		// The second call passes null as the log path, yet both entries are expected in the same
		// file in call order. The inner IOException is logged too.
		ExceptionHandler.HndException(new InvalidOperationException("first fault"), log, false, true, false);
		ExceptionHandler.HndException(new ApplicationException("second fault", new IOException("inner")), null, false, true, false);

		string text = File.ReadAllText(log);
		// Entries are appended as XML fragments without a declaration, each carrying a DateTime.
		Assert.DoesNotContain("<?xml", text);
		Assert.True(text.IndexOf("first fault") < text.IndexOf("second fault"));
		Assert.Contains("System.IO.IOException", text);
		Assert.Contains("DateTime", text);
	}

	[Fact]
	public void ReadResourcesGivesNamesAndValuesInFileOrderAndNullForAMissingTag()
	{
		string resx = Path.Combine(dir, "test.resx");
		using (ResXResourceWriter writer = new ResXResourceWriter(resx))
		{
			writer.AddResource("SDV_TABLE_NAME", "SDVTable");
			writer.AddResource("MESSAGEBOX_CAPTION", "Soil Data Viewer");
			writer.AddResource("PROCESS_FILE_NAME", "status.xml");
		}
		ReadResources res = new ReadResources(resx);

		// Names and values come back as ArrayLists in the order the writer added them.
		Assert.Equal(new ArrayList { "SDV_TABLE_NAME", "MESSAGEBOX_CAPTION", "PROCESS_FILE_NAME" }, res.GetResourceNames);
		Assert.Equal(new ArrayList { "SDVTable", "Soil Data Viewer", "status.xml" }, res.GetResourceValues);
		Assert.Equal("Soil Data Viewer", res.GetResourceString(resx, "MESSAGEBOX_CAPTION"));
		Assert.Null(res.GetResourceString(resx, "NO_SUCH_TAG"));
		// A missing resx file is accepted to fail either on construction or on reading its names.
		Assert.ThrowsAny<Exception>(() => new ReadResources(Path.Combine(dir, "missing.resx")).GetResourceNames);
	}

	[Fact]
	public void FileIOManagerWritesReadsChecksAndDeletesAFile()
	{
		FileIOManager file = new FileIOManager(Path.Combine(dir, "layer.txt"));
		Assert.False(file.Exists);
		// Before any write, the content of a missing file is null, not empty.
		Assert.Null(file.GetFileContent);

		// WriteFile with false starts the file and with true appends; each write ends with a
		// newline.
		file.WriteFile("MUKEY,RATING", false);
		file.WriteFile("100,5", true);
		// A new manager rereads the file from disk.
		file = new FileIOManager(Path.Combine(dir, "layer.txt"));
		Assert.True(file.Exists);
		Assert.Equal("MUKEY,RATING" + Environment.NewLine + "100,5" + Environment.NewLine, file.GetFileContent);
		Assert.Equal(".txt", file.FileExtension);

		file.DeleteFile();
		Assert.False(File.Exists(Path.Combine(dir, "layer.txt")));
	}

	[Fact]
	public void DeleteFilesMatchesByPartOfTheNameOrFullNameAndExtension()
	{
		foreach (string name in new[] { "sdv_12_a.txt", "sdv_12_b.dbf", "sdv_13.txt", "keep.txt" })
			File.WriteAllText(Path.Combine(dir, name), "");

		// Part of the name plus an extension: only sdv_12_a.txt matches both; sdv_12_b.dbf has the
		// wrong extension.
		FileIOManager.DeleteFiles(dir, "sdv_12", false, ".txt");
		Assert.Equal(new[] { "keep.txt", "sdv_12_b.dbf", "sdv_13.txt" }, Names());

		// A null extension matches any, so "sdv_1" removes sdv_12_b.dbf and sdv_13.txt.
		FileIOManager.DeleteFiles(dir, "sdv_1", false, null);
		Assert.Equal(new[] { "keep.txt" }, Names());

		// Whole-name matching with "keep" and no extension leaves keep.txt in place.
		FileIOManager.DeleteFiles(dir, "keep", true, null);
		Assert.Equal(new[] { "keep.txt" }, Names());
		// A null name throws ArgumentNullException rather than matching everything.
		Assert.Throws<ArgumentNullException>(() => FileIOManager.DeleteFiles(dir, null, true, null));
	}

	private string[] Names()
	{
		string[] names = Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName);
		Array.Sort(names);
		return names;
	}

	/// <summary>
	/// Two Class rows under one Map; the second has an empty Color, used for the null checks.
	/// </summary>
	private const string Legend =
		"<Legend><Map name='Hydrologic group'><Class value='A'><Label>Well drained</Label><Color>0,255,0</Color></Class>" +
		"<Class value='B'><Label>Moderately drained</Label><Color></Color></Class></Map></Legend>";

	[Fact]
	public void ReadDataSetReadsRowValuesOfAnXmlFile()
	{
		string xml = Path.Combine(dir, "legend.xml");
		File.WriteAllText(xml, Legend);
		DataSet ds = new DataSet();
		ds.ReadXml(xml);

		Assert.Equal("Well drained", ReadDataSet.GetRowValue(ds, "Class", "Label"));
		// An empty Color element reads as null in the list.
		Assert.Equal(new ArrayList { "0,255,0", null }, ReadDataSet.GetRowValues(ds, "Class", "Color"));
		// A column absent from the table gives null, and so does a table absent from the set.
		Assert.Null(ReadDataSet.GetRowValue(ds, "Class", "Symbol"));
		Assert.Null(ReadDataSet.GetRowValues(ds, "Renderer", "Label"));
	}

	[Fact]
	public void ReadXmlGivesElementAndAttributeValuesAndNullWhenATagIsMissing()
	{
		ReadXML_2 reader = new ReadXML_2(Legend);

		// GetNodeLabel gives the last matching node's value ("Moderately drained"), while
		// GetNodeLabels lists all of them in document order.
		Assert.Equal("Moderately drained", reader.GetNodeLabel("Class", "Label"));
		Assert.Equal(new ArrayList { "Well drained", "Moderately drained" }, reader.GetNodeLabels("Class", "Label"));
		Assert.Equal("Hydrologic group", reader.GetAttribute("Map", "name"));
		Assert.Equal(new ArrayList { "A", "B" }, reader.GetAttributes("Class", "value"));

		Assert.Null(reader.GetNodeLabel("Class", "Symbol"));
		Assert.Null(reader.GetNodeLabels("Renderer", "Label"));
		// An attribute that no Class carries gives null rather than an empty list.
		Assert.Null(reader.GetAttributes("Class", "name"));
		// Malformed XML fails already in the constructor.
		Assert.Throws<XmlException>(() => new ReadXML_2("<Legend>"));
	}
}
