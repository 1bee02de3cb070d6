/*
 * Checks the ArcMap toolbar side of the add-in. The installer writes COM registrations with
 * categories, and uninstalling removes them. The toolbar definition lists one item whose ProgId
 * leads to the command class and its texts. Globals looks resource tags up by name.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools;
using ESRI.ArcGIS.SystemUI;
using Microsoft.Win32;
using Xunit;

public class ToolbarTests
{
	[Fact]
	public void TheInstallerRegistersBothClassesInTheirCategoriesAndUninstallingRemovesThem()
	{
		// Types and categories pair by index: SDVCommand with the first category and SDVToolBar
		// with the second.
		Type[] types = { typeof(SDVCommand), typeof(SDVToolBar) };
		string[] categories = { "{B56A7C42-83D4-11D2-A2E9-080009B6F22B}", "{B56A7C4A-83D4-11D2-A2E9-080009B6F22B}" };
		InstallationConfig installer = new InstallationConfig();

		// On the UI thread that answers message boxes: the installer shows its errors in one.
		Ui.Run(() => installer.Install(new Hashtable()));
		for (int i = 0; i < types.Length; i++)
		{
			// The registry key is CLSID\{GUID}, with the GUID in upper case, as the lookups here
			// expect.
			string classKey = "CLSID\\{" + types[i].GUID.ToString().ToUpper() + "}";
			Assert.Equal(types[i].Assembly.CodeBase, Registry.ClassesRoot.OpenSubKey(classKey + "\\InprocServer32").GetValue("CodeBase"));
			Assert.NotNull(Registry.ClassesRoot.OpenSubKey(classKey + "\\Implemented Categories\\" + categories[i]));
		}

		// Uninstall removes each class's whole CLSID key, not only its categories.
		Ui.Run(() => installer.Uninstall(new Hashtable()));
		foreach (Type type in types)
			Assert.Null(Registry.ClassesRoot.OpenSubKey("CLSID\\{" + type.GUID.ToString().ToUpper() + "}"));
	}

	[Fact]
	public void TheToolbarHoldsTheCommandWithItsTextsFromTheResourceFile()
	{
		IToolBarDef toolbar = new SDVToolBar();
		Assert.Equal("Soil Data Viewer", toolbar.Caption);
		Assert.Equal(toolbar.Caption, toolbar.Name);
		// The toolbar holds exactly one item.
		Assert.Equal(1, toolbar.ItemCount);

		Item item = new Item();
		// The toolbar reports its item by setting ID on the Item passed in.
		toolbar.GetItemInfo(0, item);
		// The command class is found by a ProgId equal to the item's ID. Single fails if no type,
		// or more than one, carries it.
		Type commandType = typeof(SDVToolBar).Assembly.GetTypes()
			.Single(t => t.GetCustomAttribute<ProgIdAttribute>() != null && t.GetCustomAttribute<ProgIdAttribute>().Value == item.Id);
		ICommand command = (ICommand)Activator.CreateInstance(commandType);
		Assert.Equal(new[] { "Soil Data Viewer", "Soil Data Viewer", "Soil Data Viewer", "SDV_button" },
			new[] { command.Caption, command.Category, command.Tooltip, command.Name });
		Assert.StartsWith("Opens the Soil Data Viewer", command.Message);
		Assert.True(command.Enabled);
	}

	[Fact]
	public void AResourceTagIsFoundByExactNameAndAMissingTagGivesNull()
	{
		Globals globals = new Globals();
		// With true, the tag given comes back. The lowercase spelling with false gives null, so
		// the lookup needs the exact name, and an unknown tag also gives null.
		Assert.Equal("SDV_TOOLBAR_NAME", globals.GetResourceInfo("SDV_TOOLBAR_NAME", true));
		Assert.Null(globals.GetResourceInfo("sdv_toolbar_name", false));
		Assert.Null(globals.GetResourceInfo("NO_SUCH_TAG", true));
	}

	/// <summary>
	/// Captures the ID the toolbar reports and ignores Group.
	/// </summary>
	private class Item : IItemDef
	{
		public string Id;
		public bool Group { set { } }
		public string ID { set { Id = value; } }
	}
}
