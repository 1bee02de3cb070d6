using Microsoft.Win32;

namespace __esriCATIDs
{
	/// <summary>
	/// Base of the component category classes. Each subclass names one category; Reg and Unreg
	/// mark a COM class as implementing it, under the class's registry key as regasm hands it to a
	/// registration function, e.g. HKEY_CLASSES_ROOT\CLSID\{guid}.
	/// </summary>
	public class CatReg
	{
		protected static void Reg(string regKey, string catid)
		{
			Registry.ClassesRoot.CreateSubKey(CategoryKey(regKey, catid)).Close();
		}

		protected static void Unreg(string regKey, string catid)
		{
			Registry.ClassesRoot.DeleteSubKey(CategoryKey(regKey, catid), false);
		}

		private static string CategoryKey(string regKey, string catid)
		{
			return regKey.Replace("HKEY_CLASSES_ROOT\\", "") + "\\Implemented Categories\\{" + catid + "}";
		}
	}
}
