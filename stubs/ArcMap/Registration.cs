// Stand-in for the host's side of add-in installation (ArcMap's customize dialog): builds the toolbars
// the assembly defines (IToolBarDef), looking up each item's command by its ProgId. The COM registration
// is the installer action's, run by installutil; /unregister removes it as regasm /u does, through the
// same RegistrationServices stand-in, since Mono's installutil /u runs the installers' Install again.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;

public static class Registration
{
	/// <summary>/toolbar or /unregister on the assembly at the given path; prints what it did.</summary>
	public static int Run(string action, string assemblyPath)
	{
		Assembly assembly = Assembly.LoadFrom(assemblyPath);
		if (action == "/unregister")
		{
			bool unregistered = new RegistrationServices().UnregisterAssembly(assembly);
			Console.WriteLine((unregistered ? "Unregistered " : "No COM classes in ") + assembly.GetName().Name);
			return unregistered ? 0 : 1;
		}
		foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && t.GetCustomAttribute<GuidAttribute>() != null))
		{
			if (action == "/toolbar" && typeof(IToolBarDef).IsAssignableFrom(type))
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

	private class ItemDef : IItemDef
	{
		public string Id;
		public bool Group { set { } }
		public string ID { set { Id = value; } }
	}
}
