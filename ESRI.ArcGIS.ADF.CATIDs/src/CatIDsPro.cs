/*
 * Provides one registration helper per category identifier. Each of the 72 classes derives from
 * CatReg and offers a static Register and Unregister that pass the caller's registry key and one
 * fixed identifier string to the inherited Reg and Unreg. No fields or shared state exist here,
 * and each method is a single forwarding call, so validation, registry access and failure handling
 * all belong to Reg and Unreg. The identifier is the only per-class data; it appears once in each
 * method and differs in each of the 72 classes. The static new modifier hides CatReg's members of
 * the same names, so the type written at the call site decides which body runs.
 */
using __esriCATIDs;

namespace ESRI.ArcGIS.ADF.CATIDs
{  
	/// <summary>
	/// Seven MB classes use identifiers that differ only in the last two digits of the first group,
	/// 01 through 07; this class holds 03. A single mistyped digit would point it at a sibling's
	/// entry without any error.
	/// </summary>
	public class MBDerivedGeoDatasetPro : CatReg
	{
		/// <summary>
		/// This hides CatReg.Register and does not override it, because static members have no
		/// virtual dispatch. A call written as CatReg.Register(key) never reaches this body; only
		/// MBDerivedGeoDatasetPro.Register(key) does.
		/// </summary>
		public static new void Register(string regKey)
		{
			// regKey is passed on unchanged and unchecked, so what a null or empty key does is
			// decided entirely inside Reg.
			Reg(regKey, "A7386B03-775E-11D3-9F54-00C04F8ED1D7");			
		}

		/// <summary>
		/// This must name the same identifier as Register above, so that Unreg removes exactly the
		/// entry that Reg was given.
		/// </summary>
		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B03-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 01, the lowest of the MB run; MBLayerPro holds 02 and MBTablePro 04.
	/// </summary>
	public class MBGeoDatasetPro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B01-775E-11D3-9F54-00C04F8ED1D7");			
		}

		/// <summary>
		/// For example, MBGeoDatasetPro.Unregister(key) gives Unreg the same key and the A7386B01
		/// identifier that Register gave Reg.
		/// </summary>
		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B01-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 05 of the MB run. The class order in this file does not follow the suffix order, so
	/// check the digit itself when adding a sibling.
	/// </summary>
	public class MBGeoOperationPro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B05-775E-11D3-9F54-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B05-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 02 of the MB run; its identifier and MBGeoDatasetPro's differ in one character.
	/// </summary>
	public class MBLayerPro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B02-775E-11D3-9F54-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B02-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 06 of the MB run, next to MBProcessPro's 07.
	/// </summary>
	public class MBMethodPro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B06-775E-11D3-9F54-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B06-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 07, the highest suffix in the MB run.
	/// </summary>
	public class MBProcessPro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B07-775E-11D3-9F54-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B07-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 04 of the MB run; it shares the last group 00C04F8ED1D7 with several Raster operation
	/// classes below, so that group alone does not identify a class.
	/// </summary>
	public class MBTablePro : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A7386B04-775E-11D3-9F54-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A7386B04-775E-11D3-9F54-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Its identifier shares the last group 0008C7D3AE50 with MxFinder's, while the first groups
	/// differ, so the two stay separate entries.
	/// </summary>
	public class MetadataEdito : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "7AD0DA0A-0D4A-11D3-A626-0008C7D3AE50");			
		}

		/// <summary>
		/// Neither method returns a value, so a failure inside Unreg can reach the caller only as
		/// an exception.
		/// </summary>
		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "7AD0DA0A-0D4A-11D3-A626-0008C7D3AE50");
		}

	}
  
	/// <summary>
	/// Both literals here must be edited together; a change to only one would make Unregister
	/// target an entry that Register never created.
	/// </summary>
	public class MetadataEditorPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "5907D721-04C9-11D3-83FF-00C04F8ED211");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "5907D721-04C9-11D3-83FF-00C04F8ED211");
		}

	}
  
	/// <summary>
	/// No other identifier in this file shares its first group, so there is no near-duplicate to
	/// confuse it with.
	/// </summary>
	public class MetadataSynchronizer : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "A802F1A4-E795-4169-997C-6B8FE2F53F98");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "A802F1A4-E795-4169-997C-6B8FE2F53F98");
		}

	}
  
	/// <summary>
	/// One of five Mx classes built on the B56A7C4x pattern (42, 43, 45, 48 and 4A); this one holds
	/// 4A.
	/// </summary>
	public class MxCommandBars : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "B56A7C4A-83D4-11D2-A2E9-080009B6F22B");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "B56A7C4A-83D4-11D2-A2E9-080009B6F22B");
		}

	}
  
	/// <summary>
	/// Holds B56A7C42 and differs from MxViewCommand's B56A7C43 in its last first-group digit only.
	/// </summary>
	public class MxCommands : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "B56A7C42-83D4-11D2-A2E9-080009B6F22B");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "B56A7C42-83D4-11D2-A2E9-080009B6F22B");
		}

	}
  
	/// <summary>
	/// Must be called through its own name, as MxDDECommandHandle.Register(key); writing
	/// CatReg.Register(key) binds to the base member instead.
	/// </summary>
	public class MxDDECommandHandle : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "F440A933-565C-447C-8C56-28BB0404E5B9");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "F440A933-565C-447C-8C56-28BB0404E5B9");
		}

	}
  
	/// <summary>
	/// Register has no return value, so success is silent and any failure in Reg surfaces only as a
	/// thrown exception.
	/// </summary>
	public class MxDockableWindow : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "117623B5-F9D1-11D3-A67F-0008C7DF97B9");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "117623B5-F9D1-11D3-A67F-0008C7DF97B9");
		}

	}
  
	/// <summary>
	/// The class name is used exactly as declared; callers must spell it this way for the hiding
	/// Register to bind.
	/// </summary>
	public class MxDocumentDropTarge : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "9168AC07-5DBE-11D4-A689-0008C7DF88DB");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "9168AC07-5DBE-11D4-A689-0008C7DF88DB");
		}

	}
  
	/// <summary>
	/// Holds B56A7C45 in the B56A7C4x run shared with the other Mx command-related classes.
	/// </summary>
	public class MxExtension : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "B56A7C45-83D4-11D2-A2E9-080009B6F22B");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "B56A7C45-83D4-11D2-A2E9-080009B6F22B");
		}

	}
  
	/// <summary>
	/// Its identifier is unrelated to MxToolMenuCommand's despite the similar name, so the two
	/// cannot be swapped by editing one digit.
	/// </summary>
	public class MxFileMenuCommand : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "F8FC396D-5BA0-44A8-98C4-96C70C5312DE");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "F8FC396D-5BA0-44A8-98C4-96C70C5312DE");
		}

	}
  
	/// <summary>
	/// Register and Unregister here pass identical literals, so a Register followed by Unregister
	/// with the same key asks Unreg to remove what Reg was given.
	/// </summary>
	public class MxFileMenuDef : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "6F400F1B-1B8F-4469-9581-A0A3826B9FD5");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "6F400F1B-1B8F-4469-9581-A0A3826B9FD5");
		}

	}
  
	/// <summary>
	/// Shares the last group 0008C7D3AE50 with MetadataEdito; compare the first group when checking
	/// for clashes.
	/// </summary>
	public class MxFinder : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "8803C8EF-75FE-11D3-A6A6-0008C7D3AE50");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "8803C8EF-75FE-11D3-A6A6-0008C7D3AE50");
		}

	}
  
	public class MxInsetWindowPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "67713804-1368-4C15-A064-639396316EC8");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "67713804-1368-4C15-A064-639396316EC8");
		}

	}
  
	/// <summary>
	/// Holds B56A7C48 of the B56A7C4x run.
	/// </summary>
	public class MxPalette : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "B56A7C48-83D4-11D2-A2E9-080009B6F22B");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "B56A7C48-83D4-11D2-A2E9-080009B6F22B");
		}

	}
  
	public class MxToolMenuCommand : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "6B1DF87B-DEC8-49B0-884F-345FE2EB1274");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "6B1DF87B-DEC8-49B0-884F-345FE2EB1274");
		}

	}
  
	/// <summary>
	/// Holds B56A7C43, one digit away from MxCommands, so copy-pasting between these two needs
	/// care.
	/// </summary>
	public class MxViewCommand : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "B56A7C43-83D4-11D2-A2E9-080009B6F22B");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "B56A7C43-83D4-11D2-A2E9-080009B6F22B");
		}

	}
  
	/// <summary>
	/// As with every class here, regKey reaches Reg untouched; nothing in this class trims or
	/// validates it.
	/// </summary>
	public class NameStringParse : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "7BF26B1F-C776-11D2-9F24-00C04F6BC69E");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "7BF26B1F-C776-11D2-9F24-00C04F6BC69E");
		}

	}
  
	public class NativeType : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "D80D64ED-0B0F-4C45-B68C-F71F1C310353");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "D80D64ED-0B0F-4C45-B68C-F71F1C310353");
		}

	}
  
	/// <summary>
	/// The static new methods make calls bind at compile time by the written class name, with no
	/// runtime choice between this class and CatReg.
	/// </summary>
	public class NumberFormatPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "88002C0B-939A-11D2-AE73-080009EC732A");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "88002C0B-939A-11D2-AE73-080009EC732A");
		}

	}
  
	public class OptionsPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "FB8C2199-9D0A-11D3-A645-0008C7DF8DE1");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "FB8C2199-9D0A-11D3-A645-0008C7DF8DE1");
		}

	}
  
	/// <summary>
	/// A short class name like this hides only the static Register and Unregister members; anything
	/// else on CatReg stays reachable through it.
	/// </summary>
	public class Picture : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "289C9956-C063-11D2-9F22-00C04F6BC8DD");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "289C9956-C063-11D2-9F22-00C04F6BC8DD");
		}

	}
  
	public class PlugInWorkspaceFactoryHelper : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "6871A79C-CD65-46F5-A7BB-88F97D0E2CDC");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "6871A79C-CD65-46F5-A7BB-88F97D0E2CDC");
		}

	}
  
	/// <summary>
	/// The identifier appears twice in this class and both copies must stay identical for
	/// Unregister to undo Register.
	/// </summary>
	public class Pre70CoveragePropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "C65A2BB7-32ED-11D3-9F33-00C04F79927C");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "C65A2BB7-32ED-11D3-9F33-00C04F79927C");
		}

	}
  
	/// <summary>
	/// Shares the last group 0000F87808EE with PrinterPropertyPage, while the first groups differ.
	/// </summary>
	public class PrinterDriver : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "DF933391-7A7A-11D2-ACF9-0000F87808EE");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "DF933391-7A7A-11D2-ACF9-0000F87808EE");
		}

	}
  
	/// <summary>
	/// Pairs with PrinterDriver by last group only; its first group 9A797CC1 keeps it distinct.
	/// </summary>
	public class PrinterPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "9A797CC1-5E01-11D2-9181-0000F87808EE");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "9A797CC1-5E01-11D2-9181-0000F87808EE");
		}

	}
  
	public class ProjectedCoordSysPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "7E9913E2-E22E-11D2-99C0-0000F80372B4");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "7E9913E2-E22E-11D2-99C0-0000F80372B4");
		}

	}
  
	/// <summary>
	/// Its identifier is distinct from every property page class in this file, so registering this
	/// category does not touch theirs.
	/// </summary>
	public class PropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "C899AE27-E515-11D1-877C-0000F8751720");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "C899AE27-E515-11D1-877C-0000F8751720");
		}

	}
  
	/// <summary>
	/// Its identifier has no near sibling in this file, unlike most Raster classes that come after
	/// it.
	/// </summary>
	public class RasterAnalysi : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "59CA6922-47FB-11D2-8D29-0000F8780535");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "59CA6922-47FB-11D2-8D29-0000F8780535");
		}

	}
  
	/// <summary>
	/// Shares the last group 00C04F8ED21A with RasterDatasetPropertyPage.
	/// </summary>
	public class RasterBandPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "DC942D39-E3A8-11D2-9F52-00C04F8ED21A");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "DC942D39-E3A8-11D2-9F52-00C04F8ED21A");
		}

	}
  
	/// <summary>
	/// Holds 09FF656C, which differs from RasterExtractionO's 09FF656D in the last character only.
	/// </summary>
	public class RasterConditionalO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "09FF656C-F398-11D3-9F9B-00C04F8EF00E");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "09FF656C-F398-11D3-9F9B-00C04F8EF00E");
		}

	}
  
	public class RasterConversionO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "CD568B5A-CA31-11D2-9F3C-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "CD568B5A-CA31-11D2-9F3C-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Shares the last group 00C04F68E699 with RasterStatEnvDialo and SAOperatio.
	/// </summary>
	public class RasterDataExclusionPropShee : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "9A90E0A4-6265-11D3-9FD1-00C04F68E699");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "9A90E0A4-6265-11D3-9FD1-00C04F68E699");
		}

	}
  
	/// <summary>
	/// Pairs by last group with RasterBandPropertyPage, whose first group is DC942D39 instead of
	/// 74F98CC2.
	/// </summary>
	public class RasterDatasetPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "74F98CC2-E2E7-11D2-9F51-00C04F8ED21A");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "74F98CC2-E2E7-11D2-9F51-00C04F8ED21A");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D32, the top of a run from EB3F5D2C to EB3F5D32 that spans seven Raster classes.
	/// </summary>
	public class RasterDensityO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D32-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D32-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 4606F178 in a run from 4606F177 to 4606F17B across five Raster classes.
	/// </summary>
	public class RasterDistanceO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4606F178-B47D-11D2-9F3B-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4606F178-B47D-11D2-9F3B-00C04F8ED1D7");
		}

	}
  
	public class RasterExportMenuCommand : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "837FAC81-38C9-11D4-8D94-00C04F5B87B2");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "837FAC81-38C9-11D4-8D94-00C04F5B87B2");
		}

	}
  
	/// <summary>
	/// Holds 09FF656D, one character away from RasterConditionalO.
	/// </summary>
	public class RasterExtractionO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "09FF656D-F398-11D3-9F9B-00C04F8EF00E");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "09FF656D-F398-11D3-9F9B-00C04F8EF00E");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D31, next to RasterDensityO's EB3F5D32.
	/// </summary>
	public class RasterGeneralizeO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D31-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D31-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Shares the last group 00508BCDC7C8 with RasterRendererMaker.
	/// </summary>
	public class RasterGxExportFilter : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "8837B6E0-7F9E-11D4-B284-00508BCDC7C8");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "8837B6E0-7F9E-11D4-B284-00508BCDC7C8");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D2C, the lowest value in the EB3F5D run.
	/// </summary>
	public class RasterHydrologyO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D2C-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D2C-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 3297E9D4, while RasterMapAlgebraO holds 3297E9C3; they share a prefix but not
	/// consecutive values.
	/// </summary>
	public class RasterInterpolationO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "3297E9D4-93A1-11D2-9F33-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "3297E9D4-93A1-11D2-9F33-00C04F8ED1D7");
		}

	}
  
	public class RasterLayerPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "2AD25BF1-3C02-11D3-A3FA-0004AC1B1D86");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "2AD25BF1-3C02-11D3-A3FA-0004AC1B1D86");
		}

	}
  
	/// <summary>
	/// The only Raster operation class here whose identifier starts with 83370E8B.
	/// </summary>
	public class RasterLocalO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "83370E8B-9F6B-11D2-9F35-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "83370E8B-9F6B-11D2-9F35-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 3297E9C3, paired by prefix with RasterInterpolationO.
	/// </summary>
	public class RasterMapAlgebraO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "3297E9C3-93A1-11D2-9F33-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "3297E9C3-93A1-11D2-9F33-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 4606F177, the lowest value in the 4606F17x run.
	/// </summary>
	public class RasterMathOp : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4606F177-B47D-11D2-9F3B-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4606F177-B47D-11D2-9F3B-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 4606F17A in the 4606F17x run, between RasterSurfaceO's 179 and RasterZonalO's 17B.
	/// </summary>
	public class RasterNeighborhoodO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4606F17A-B47D-11D2-9F3B-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4606F17A-B47D-11D2-9F3B-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D2E in the EB3F5D run.
	/// </summary>
	public class RasterOverlayO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D2E-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D2E-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	public class RasterRasterMakerO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "CC0B70D8-EA20-11D3-9F63-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "CC0B70D8-EA20-11D3-9F63-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D2D, between RasterHydrologyO's 2C and RasterOverlayO's 2E.
	/// </summary>
	public class RasterReclassO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D2D-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D2D-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Pairs by last group with RasterGxExportFilter; the first groups F38F6DB0 and 8837B6E0 keep
	/// them apart.
	/// </summary>
	public class RasterRendererMaker : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "F38F6DB0-C73E-11D4-B290-00508BCDC7C8");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "F38F6DB0-C73E-11D4-B290-00508BCDC7C8");
		}

	}
  
	/// <summary>
	/// Shares the last group 00C04F68E699 with RasterDataExclusionPropShee.
	/// </summary>
	public class RasterStatEnvDialo : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "80F65394-FD12-11D2-9F63-00C04F68E699");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "80F65394-FD12-11D2-9F63-00C04F68E699");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D2F in the EB3F5D run.
	/// </summary>
	public class RasterStatisticsO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D2F-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D2F-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	public class RasterSurfaceO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4606F179-B47D-11D2-9F3B-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4606F179-B47D-11D2-9F3B-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds EB3F5D30, one below RasterGeneralizeO's EB3F5D31.
	/// </summary>
	public class RasterTransformationO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "EB3F5D30-1306-11D3-9F45-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "EB3F5D30-1306-11D3-9F45-00C04F8ED1D7");
		}

	}
  
	/// <summary>
	/// Holds 4606F17B, the highest value in the 4606F17x run.
	/// </summary>
	public class RasterZonalO : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4606F17B-B47D-11D2-9F3B-00C04F8ED1D7");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4606F17B-B47D-11D2-9F3B-00C04F8ED1D7");
		}

	}
  
	public class RelationshipClassPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "05318B65-DE31-11D2-9F54-00C04F6BC626");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "05318B65-DE31-11D2-9F54-00C04F6BC626");
		}

	}
  
	public class RendererPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "962BD9A9-1EC8-11D3-9F4D-00C04F6BC709");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "962BD9A9-1EC8-11D3-9F4D-00C04F6BC709");
		}

	}
  
	/// <summary>
	/// Its identifier uses a different layout in its third group (433C) from most of the others
	/// here; Reg receives it in exactly this form.
	/// </summary>
	public class SAExtension : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "BA648A2A-B79E-433C-999A-AA3C7B075E17");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "BA648A2A-B79E-433C-999A-AA3C7B075E17");
		}

	}
  
	/// <summary>
	/// Shares the last group 00C04F68E699 with two Raster classes above; the first group FAF0CFBB
	/// identifies it.
	/// </summary>
	public class SAOperatio : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "FAF0CFBB-CD00-11D3-A051-00C04F68E699");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "FAF0CFBB-CD00-11D3-A051-00C04F68E699");
		}

	}
  
	public class ScaleBar : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "34DC96D1-186D-11D3-B8A3-00600802E603");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "34DC96D1-186D-11D3-B8A3-00600802E603");
		}

	}
  
	/// <summary>
	/// Holds D6AC48F8, while SceneExporter3dPropertyPage holds D6AC48FC; the two differ only in the
	/// last first-group character.
	/// </summary>
	public class SceneExporter3dDriver : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "D6AC48F8-37F4-11D4-A168-444553547777");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "D6AC48F8-37F4-11D4-A168-444553547777");
		}

	}
  
	public class SceneExporter3dPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "D6AC48FC-37F4-11D4-A168-444553547777");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "D6AC48FC-37F4-11D4-A168-444553547777");
		}

	}
  
	/// <summary>
	/// Holds 4251BA09, one below SceneExporterVideoPropertyPage's 4251BA0A.
	/// </summary>
	public class SceneExporterVideoDriver : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4251BA09-9106-11D5-B29F-00508BCDDE28");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4251BA09-9106-11D5-B29F-00508BCDDE28");
		}

	}
  
	public class SceneExporterVideoPropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "4251BA0A-9106-11D5-B29F-00508BCDDE28");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "4251BA0A-9106-11D5-B29F-00508BCDDE28");
		}

	}
  
	/// <summary>
	/// Last class in the file; it follows the same pattern, and its Unregister passes the same
	/// CF228351 identifier that its Register passes.
	/// </summary>
	public class ScenePropertyPage : CatReg
	{
		public static new void Register(string regKey)
		{
			Reg(regKey, "CF228351-10A9-11D4-9F7F-00C04F6BC619");			
		}

		public static new void Unregister(string regKey)
		{
			Unreg(regKey, "CF228351-10A9-11D4-9F7F-00C04F6BC619");
		}

	}

}
