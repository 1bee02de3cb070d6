using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SdvMxTools;
using ESRI.ArcGIS.SystemUI;
using Microsoft.Win32;
using Xunit;

public class ToolbarTests
{
	[Theory]
	[InlineData(typeof(SDVCommand), "{B56A7C42-83D4-11D2-A2E9-080009B6F22B}")]
	[InlineData(typeof(SDVToolBar), "{B56A7C4A-83D4-11D2-A2E9-080009B6F22B}")]
	public void RegisteringWritesTheCategoryUnderTheClassAndUnregisteringRemovesIt(Type type, string category)
	{
		string regKey = "HKEY_CLASSES_ROOT\\CLSID\\{" + type.GUID.ToString().ToUpper() + "}";
		string categoryKey = "CLSID\\{" + type.GUID.ToString().ToUpper() + "}\\Implemented Categories\\" + category;

		Invoke(type, typeof(ComRegisterFunctionAttribute), regKey);
		Assert.NotNull(Registry.ClassesRoot.OpenSubKey(categoryKey));

		Invoke(type, typeof(ComUnregisterFunctionAttribute), regKey);
		Assert.Null(Registry.ClassesRoot.OpenSubKey(categoryKey));
		Invoke(type, typeof(ComUnregisterFunctionAttribute), null);
	}

	private static void Invoke(Type type, Type attribute, string regKey)
	{
		type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Single(m => m.IsDefined(attribute, false)).Invoke(null, new object[] { regKey });
	}

	[Fact]
	public void TheToolbarHoldsTheCommandWithItsTextsFromTheResourceFile()
	{
		IToolBarDef toolbar = new SDVToolBar();
		Assert.Equal("Soil Data Viewer", toolbar.Caption);
		Assert.Equal(toolbar.Caption, toolbar.Name);
		Assert.Equal(1, toolbar.ItemCount);

		Item item = new Item();
		toolbar.GetItemInfo(0, item);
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
		Assert.Equal("SDV_TOOLBAR_NAME", globals.GetResourceInfo("SDV_TOOLBAR_NAME", true));
		Assert.Null(globals.GetResourceInfo("sdv_toolbar_name", false));
		Assert.Null(globals.GetResourceInfo("NO_SUCH_TAG", true));
	}

	private class Item : IItemDef
	{
		public string Id;
		public bool Group { set { } }
		public string ID { set { Id = value; } }
	}
}
