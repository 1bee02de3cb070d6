// Stand-in for the host's side of add-in installation (regasm and ArcMap's customize dialog):
// registers or unregisters the COM classes of an assembly by calling their [ComRegisterFunction] /
// [ComUnregisterFunction] methods with the class's registry key, as regasm does, and builds the
// toolbars the assembly defines (IToolBarDef), looking up each item's command by its ProgId.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Microsoft.Win32;

public static class Registration
{
	/// <summary>/register, /unregister or /toolbar on the assembly at the given path; prints what it did.</summary>
	public static int Run(string action, string assemblyPath)
	{
		Assembly assembly = Assembly.LoadFrom(assemblyPath);
		foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && t.GetCustomAttribute<GuidAttribute>() != null))
		{
			if (action == "/register" || action == "/unregister")
			{
				string regKey = ClassKey(type);
				Type attribute = action == "/register" ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.IsDefined(attribute, false)))
				{
					method.Invoke(null, new object[] { regKey });
				}
				Console.WriteLine(type.FullName + " " + regKey + " categories: " + string.Join(", ", Categories(type)));
			}
			else if (action == "/toolbar" && typeof(IToolBarDef).IsAssignableFrom(type))
			{
				IToolBarDef toolbar = (IToolBarDef)Activator.CreateInstance(type);
				Console.WriteLine("Toolbar " + toolbar.Name + ": " + toolbar.Caption + ", " + toolbar.ItemCount + " item(s)");
				for (int i = 0; i < toolbar.ItemCount; i++)
				{
					ItemDef item = new ItemDef();
					toolbar.GetItemInfo(i, item);
					Type commandType = assembly.GetTypes().First(t => t.GetCustomAttribute<ProgIdAttribute>() != null
						&& t.GetCustomAttribute<ProgIdAttribute>().Value == item.Id);
					ICommand command = (ICommand)Activator.CreateInstance(commandType);
					Console.WriteLine("  " + i + ": " + item.Id + " caption=" + command.Caption + " category=" + command.Category
						+ " tooltip=" + command.Tooltip + " message=" + command.Message + " name=" + command.Name);
				}
			}
		}
		return 0;
	}

	public static string ClassKey(Type type)
	{
		return "HKEY_CLASSES_ROOT\\CLSID\\{" + type.GUID.ToString().ToUpper() + "}";
	}

	/// <summary>The component categories the class is registered as implementing.</summary>
	public static string[] Categories(Type type)
	{
		using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + type.GUID.ToString().ToUpper() + "}\\Implemented Categories"))
		{
			return key == null ? new string[0] : key.GetSubKeyNames();
		}
	}

	private class ItemDef : IItemDef
	{
		public string Id;
		public bool Group { set { } }
		public string ID { set { Id = value; } }
	}
}
