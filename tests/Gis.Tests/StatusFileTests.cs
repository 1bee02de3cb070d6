/*
 * Tests for the status XML kept by Support. Each test works in a fresh temporary folder that the
 * constructor creates and Dispose deletes with its contents. Status builds a status object in
 * memory, and the tests then write it with WriteOutputMASXml, merge it with SetMAS, or pass it to
 * CheckForActiveProcess and ClearSdvMappingCache, reading the results back from disk. Tests that
 * need a second live process start a renamed copy of sleep through Other and kill it in a finally
 * block, so it does not outlive the test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.MapEngineUtilities;
using Xunit;

/// <summary>The map application status file and the rules Support keeps with it.</summary>
public class StatusFileTests : IDisposable
{
	/// <summary>
	/// A GUID in the folder name keeps repeated or parallel runs from sharing files.
	/// </summary>
	private readonly string dir = Path.Combine(Path.GetTempPath(), "sdvmas" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// The current process id stands for the running application; pid + 1 or a started process's id
	/// stands for another one.
	/// </summary>
	private readonly long pid = Process.GetCurrentProcess().Id;

	public StatusFileTests() { Directory.CreateDirectory(dir); }

	public void Dispose() { Directory.Delete(dir, true); }

	/// <summary>
	/// Adds one PROCESS row, then one LAYER row per given name (name.shp in C:\temp), each tied to
	/// that process row. With no names the status has a process but no layers.
	/// </summary>
	private static MapApplicationStatus Status(long processId, bool active, params string[] layers)
	{
		MapApplicationStatus status = new MapApplicationStatus();
		MapApplicationStatus.PROCESSRow process = status.PROCESS.NewPROCESSRow();
		process.ProcessId = processId;
		process.ProcessName = "ArcMap";
		process.ModuleName = "SoilDataViewer.exe";
		process.ModuleIsActive = active;
		status.PROCESS.AddPROCESSRow(process);
		foreach (string layer in layers)
			status.LAYER.AddLAYERRow(layer + ".shp", layer, 0, "C:\\temp", true, false, "", -1, "", "", "", process);
		return status;
	}

	[Fact]
	public void TheStatusRoundTripsThroughItsXmlFileWithLayersUnderTheirProcess()
	{
		MapApplicationStatus status = Status(pid, true, "Soil_Ratings1");
		MapApplicationStatus.SUPPORTFILERow support = status.SUPPORTFILE.NewSUPPORTFILERow();
		support.Name = "sdv1.txt";
		support.WorkspacePath = "C:\\temp";
		support.SetParentRow(status.LAYER[0]);
		status.SUPPORTFILE.AddSUPPORTFILERow(support);
		Support.WriteOutputMASXml(ref status, dir, "status.xml");

		MapApplicationStatus read = new MapApplicationStatus();
		read.ReadXml(Path.Combine(dir, "status.xml"));
		// Reaching the process through the read layer checks that the parent relation survives the
		// round trip, not just the rows.
		Assert.Equal(pid, read.LAYER[0].PROCESSRow.ProcessId);
		Assert.True(read.PROCESS[0].ModuleIsActive);
		// Only the first eleven columns are compared, the ones Status fills.
		Assert.Equal(new object[] { "Soil_Ratings1.shp", "Soil_Ratings1", 0, "C:\\temp", true, false, "", -1, "", "", "" }, read.LAYER[0].ItemArray.Take(11).ToArray());
		Assert.Equal("sdv1.txt", read.SUPPORTFILE.Cast<MapApplicationStatus.SUPPORTFILERow>().Single().Name);
	}

	[Fact]
	public void SetMASAddsNewLayersOnceAndDropsTheSectionsOfOtherProcesses()
	{
		string file = Path.Combine(dir, "status.xml");
		// The file starts with a section for another process (pid + 1), which the first SetMAS for
		// this process is expected to remove.
		Write(Status(pid + 1, true, "Other"), "status.xml");
		Support.SetMAS(Status(pid, true, "A"), file);
		// The second call passes A again along with the new B, so A must still appear once.
		Support.SetMAS(Status(pid, true, "A", "B"), file);

		MapApplicationStatus read = new MapApplicationStatus();
		read.ReadXml(file);
		Assert.Equal(new[] { pid }, read.PROCESS.Cast<MapApplicationStatus.PROCESSRow>().Select(p => p.ProcessId));
		Assert.Equal(new[] { "A", "B" }, read.LAYER.Cast<MapApplicationStatus.LAYERRow>().Select(l => l.TocName));
	}

	/// <summary>
	/// The local copy is what goes by ref, so the caller's variable stays as it was.
	/// </summary>
	private void Write(MapApplicationStatus status, string name) { Support.WriteOutputMASXml(ref status, dir, name); }

	/// <summary>Starts another process under a name of its own (a copy of sleep).</summary>
	private Process Other(string name)
	{
		// Copies /bin/sleep under the given name, marks it executable and runs it for 30 seconds,
		// so that a lookup by process name finds it. This needs /bin/sleep and chmod on the
		// machine.
		Directory.CreateDirectory(Path.Combine(dir, "bin"));
		File.Copy("/bin/sleep", Path.Combine(dir, "bin", name));
		Process.Start("chmod", "+x " + Path.Combine(dir, "bin", name)).WaitForExit();
		return Process.Start(new ProcessStartInfo(Path.Combine(dir, "bin", name), "30") { UseShellExecute = false });
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void AnotherRunningApplicationCountsAsActiveOnlyWhileItsModuleIs(bool moduleActive, bool expected)
	{
		using (Process other = Other("sdvwaitA"))
		{
			// status1.xml belongs to the other running process, with its module flag taken from
			// the case; status2.xml is this process's own.
			Write(Status(other.Id, moduleActive), "status1.xml");
			Write(Status(pid, true), "status2.xml");
			// The kill in finally stops the sleep copy even when the assertion fails.
			try { Assert.Equal(expected, Support.CheckForActiveProcess(dir, "status*.xml", "sdvwaitA")); }
			finally { other.Kill(); }
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ClearingTheCacheDeletesEveryFileButLocksUnlessAnotherInstanceRuns(bool otherRunning)
	{
		// Seeds two generated layer files, a support file, an unlisted file and a lock file.
		foreach (string name in new[] { "Soil_Ratings1.shp", "Soil_Ratings1.dbf", "sdv1.txt", "other.txt", "map.lock" })
			File.WriteAllText(Path.Combine(dir, name), "x");
		MapApplicationStatus status = Status(pid, true);
		status.LAYER.AddLAYERRow("Soil_Ratings1.shp", "Drainage class", 0, dir, true, false, "", -1, "", "", "", status.PROCESS[0]);
		MapApplicationStatus.SUPPORTFILERow support = status.SUPPORTFILE.NewSUPPORTFILERow();
		support.Name = "sdv1.txt";
		support.WorkspacePath = dir;
		support.SetParentRow(status.LAYER[0]);
		status.SUPPORTFILE.AddSUPPORTFILERow(support);
		// A layer of the user's own data, listed but not generated: its files stay.
		Directory.CreateDirectory(Path.Combine(dir, "data"));
		File.WriteAllText(Path.Combine(dir, "data", "soils.shp"), "x");
		status.LAYER.AddLAYERRow("soils.shp", "soils", 1, Path.Combine(dir, "data"), false, false, "", -1, "", "", "", status.PROCESS[0]);

		// With no other instance, nothing is started.
		Process other = otherRunning ? Other("sdvwaitB") : null;
		try { Support.ClearSdvMappingCache(ref status, dir, "sdvwaitB"); }
		finally { if (other != null) other.Kill(); }

		string[] left = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		// When run alone, everything but map.lock goes. With another instance running, other.txt,
		// which the status does not list, is kept as well, while the listed layer and support
		// files go in either case.
		Assert.Equal(otherRunning ? new[] { "map.lock", "other.txt" } : new[] { "map.lock" }, left);
		Assert.True(File.Exists(Path.Combine(dir, "data", "soils.shp")));
	}
}
