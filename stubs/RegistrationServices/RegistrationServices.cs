// Stand-in for System.Runtime.InteropServices.RegistrationServices (Mono's throws NotImplementedException):
// the registration that regasm does, for the installer action run by Mono's installutil. Kept as source
// and compiled into the assembly that calls it, so it wins over the framework's type (CS0436). The keys go
// into HKEY_CLASSES_ROOT, which Mono keeps in its machine store (MONO_REGISTRY_PATH, or /etc/mono/registry).
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace System.Runtime.InteropServices
{
	public class RegistrationServices
	{
		/// <summary>Writes HKEY_CLASSES_ROOT\CLSID\{guid} of each COM class, then calls its [ComRegisterFunction] methods.</summary>
		public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
		{
			Type[] types = ComClasses(assembly);
			foreach (Type type in types)
			{
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClassKey(type)))
				{
					key.SetValue("", type.FullName);
					using (RegistryKey server = key.CreateSubKey("InprocServer32"))
					{
						server.SetValue("", "mscoree.dll");
						server.SetValue("Class", type.FullName);
						server.SetValue("Assembly", assembly.FullName);
						if ((flags & AssemblyRegistrationFlags.SetCodeBase) != 0) server.SetValue("CodeBase", assembly.CodeBase);
					}
					ProgIdAttribute progId = type.GetCustomAttribute<ProgIdAttribute>();
					if (progId != null)
					{
						using (RegistryKey id = key.CreateSubKey("ProgId")) id.SetValue("", progId.Value);
					}
				}
				CallRegistrationFunctions(type, typeof(ComRegisterFunctionAttribute));
			}
			return types.Length > 0;
		}

		/// <summary>Calls the [ComUnregisterFunction] methods of each COM class, then removes its CLSID key.</summary>
		public bool UnregisterAssembly(Assembly assembly)
		{
			Type[] types = ComClasses(assembly);
			foreach (Type type in types)
			{
				CallRegistrationFunctions(type, typeof(ComUnregisterFunctionAttribute));
				Registry.ClassesRoot.DeleteSubKeyTree(ClassKey(type), false);
			}
			return types.Length > 0;
		}

		// Public, creatable classes with a Guid that are visible to COM (the class's ComVisible, else the assembly's, else true).
		private static Type[] ComClasses(Assembly assembly)
		{
			ComVisibleAttribute assemblyVisible = assembly.GetCustomAttribute<ComVisibleAttribute>();
			return assembly.GetTypes().Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
				&& t.IsDefined(typeof(GuidAttribute), false)
				&& (t.GetCustomAttribute<ComVisibleAttribute>() ?? assemblyVisible ?? new ComVisibleAttribute(true)).Value).ToArray();
		}

		private static string ClassKey(Type type)
		{
			return "CLSID\\{" + type.GUID.ToString().ToUpperInvariant() + "}";
		}

		private static void CallRegistrationFunctions(Type type, Type attribute)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.IsDefined(attribute, false)))
				method.Invoke(null, new object[] { "HKEY_CLASSES_ROOT\\" + ClassKey(type) });
		}
	}
}
