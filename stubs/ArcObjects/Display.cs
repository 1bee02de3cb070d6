// Stand-in for ArcObjects (the ArcMap host's object model): ESRI.ArcGIS.Display.
// RGB colours, colour ramps that create their colours, fill and line symbols, and the document's
// style gallery.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Display
{
	public interface IColor { int RGB { get; set; } bool UseWindowsDithering { get; set; } bool NullColor { get; set; } }
	public interface IRgbColor : IColor { int Red { get; set; } int Green { get; set; } int Blue { get; set; } }
	public interface RgbColor : IRgbColor { }

	public class RgbColorClass : RgbColor, IClone
	{
		public int Red { get; set; }
		public int Green { get; set; }
		public int Blue { get; set; }
		public bool UseWindowsDithering { get; set; }
		public bool NullColor { get; set; }
		/// <summary>Red in the low byte, then green, then blue.</summary>
		public int RGB { get { return Red | Green << 8 | Blue << 16; } set { Red = value & 255; Green = value >> 8 & 255; Blue = value >> 16 & 255; } }
		public IClone Clone() { return (IClone)MemberwiseClone(); }
		public override string ToString() { return NullColor ? "null" : Red + "," + Green + "," + Blue; }

		internal static IRgbColor FromHsv(double h, double s, double v)
		{
			h = ((h % 360) + 360) % 360 / 60; s /= 100; v /= 100;
			int i = (int)Math.Floor(h);
			double f = h - i, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
			double[] rgb = new[] { new[] { v, t, p }, new[] { q, v, p }, new[] { p, v, t }, new[] { p, q, v }, new[] { t, p, v }, new[] { v, p, q } }[i % 6];
			return new RgbColorClass { Red = (int)Math.Round(rgb[0] * 255), Green = (int)Math.Round(rgb[1] * 255), Blue = (int)Math.Round(rgb[2] * 255) };
		}

		internal static void ToHsv(IRgbColor c, out double h, out double s, out double v)
		{
			double r = c.Red / 255.0, g = c.Green / 255.0, b = c.Blue / 255.0, max = Math.Max(r, Math.Max(g, b)), d = max - Math.Min(r, Math.Min(g, b));
			h = d == 0 ? 0 : max == r ? 60 * (((g - b) / d) % 6) : max == g ? 60 * ((b - r) / d + 2) : 60 * ((r - g) / d + 4);
			s = max == 0 ? 0 : d / max * 100; v = max * 100;
		}
	}

	public interface IEnumColors { IColor Next(); void Reset(); }

	internal class EnumColors : IEnumColors
	{
		private readonly List<IColor> colors;
		private int pos;
		public EnumColors(List<IColor> colors) { this.colors = colors; }
		public IColor Next() { return pos < colors.Count ? colors[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	public interface IColorRamp { string Name { get; set; } int Size { get; set; } IEnumColors Colors { get; } void CreateRamp(out bool ok); }
	public enum esriColorRampAlgorithm { esriHSVAlgorithm = 0, esriCIELabAlgorithm = 1, esriLabLChAlgorithm = 2 }
	public interface IAlgorithmicColorRamp : IColorRamp { esriColorRampAlgorithm Algorithm { get; set; } IColor FromColor { get; set; } IColor ToColor { get; set; } }
	public interface IRandomColorRamp : IColorRamp
	{
		int MinValue { get; set; } int MaxValue { get; set; } int MinSaturation { get; set; } int MaxSaturation { get; set; }
		int StartHue { get; set; } int EndHue { get; set; } bool UseSeed { get; set; } int Seed { get; set; }
	}
	public interface IPresetColorRamp : IColorRamp { void set_PresetColor(int index, IColor color); IColor get_PresetColor(int index); }
	public interface IMultiPartColorRamp : IColorRamp { int NumberOfRamps { get; } void AddRamp(IColorRamp ramp); }

	/// <summary>Common part of the ramps: CreateRamp makes Size colours, which Colors lists.</summary>
	public abstract class ColorRampBase : IColorRamp
	{
		private List<IColor> colors = new List<IColor>();
		public string Name { get; set; }
		public int Size { get; set; }
		public IEnumColors Colors { get { return new EnumColors(colors); } }
		public void CreateRamp(out bool ok)
		{
			ok = false;
			if (Size < 1) return;
			List<IColor> made = Make(Size);
			if (made == null || made.Count != Size) return;
			colors = made;
			ok = true;
		}
		protected abstract List<IColor> Make(int size);
	}

	/// <summary>Runs from FromColor to ToColor, through hue, saturation and value for the HSV
	/// algorithm and straight through red, green and blue otherwise.</summary>
	public class AlgorithmicColorRampClass : ColorRampBase, IAlgorithmicColorRamp
	{
		public esriColorRampAlgorithm Algorithm { get; set; }
		public IColor FromColor { get; set; }
		public IColor ToColor { get; set; }
		protected override List<IColor> Make(int size)
		{
			IRgbColor a = FromColor as IRgbColor, b = ToColor as IRgbColor;
			if (a == null || b == null) return null;
			double h1, s1, v1, h2, s2, v2;
			RgbColorClass.ToHsv(a, out h1, out s1, out v1);
			RgbColorClass.ToHsv(b, out h2, out s2, out v2);
			return Enumerable.Range(0, size).Select(i =>
			{
				double t = size == 1 ? 0 : (double)i / (size - 1);
				// Only HSV blends differently here: the CIE Lab and Lab LCh algorithms fall back
				// to a straight red, green and blue blend, where the host blends in those colour
				// spaces.
				if (Algorithm == esriColorRampAlgorithm.esriHSVAlgorithm)
					return (IColor)RgbColorClass.FromHsv(h1 + (h2 - h1) * t, s1 + (s2 - s1) * t, v1 + (v2 - v1) * t);
				return new RgbColorClass { Red = (int)Math.Round(a.Red + (b.Red - a.Red) * t), Green = (int)Math.Round(a.Green + (b.Green - a.Green) * t), Blue = (int)Math.Round(a.Blue + (b.Blue - a.Blue) * t) };
			}).ToList();
		}
	}

	/// <summary>Colours drawn at random within the hue, saturation and value ranges; the same
	/// seed gives the same colours.</summary>
	public class RandomColorRampClass : ColorRampBase, IRandomColorRamp
	{
		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public int MinSaturation { get; set; }
		public int MaxSaturation { get; set; }
		public int StartHue { get; set; }
		public int EndHue { get; set; }
		public bool UseSeed { get; set; }
		public int Seed { get; set; }
		protected override List<IColor> Make(int size)
		{
			Random r = UseSeed ? new Random(Seed) : new Random();
			return Enumerable.Range(0, size).Select(i => (IColor)RgbColorClass.FromHsv(
				StartHue + r.NextDouble() * (EndHue - StartHue), MinSaturation + r.NextDouble() * (MaxSaturation - MinSaturation), MinValue + r.NextDouble() * (MaxValue - MinValue))).ToList();
		}
	}

	/// <summary>Thirteen preset colours, spread over the ramp's size (all thirteen in order for a
	/// size of 13).</summary>
	public class PresetColorRampClass : ColorRampBase, IPresetColorRamp
	{
		private readonly IColor[] presets = Enumerable.Range(0, 13).Select(i => (IColor)new RgbColorClass()).ToArray();
		public void set_PresetColor(int index, IColor color) { presets[index] = color; }
		public IColor get_PresetColor(int index) { return presets[index]; }
		protected override List<IColor> Make(int size)
		{
			return Enumerable.Range(0, size).Select(i => (IColor)((IClone)presets[size == 1 ? 0 : i * 12 / (size - 1)]).Clone()).ToList();
		}
	}

	/// <summary>Its parts one after another, the size shared out among them.</summary>
	public class MultiPartColorRampClass : ColorRampBase, IMultiPartColorRamp
	{
		private readonly List<IColorRamp> parts = new List<IColorRamp>();
		public int NumberOfRamps { get { return parts.Count; } }
		public void AddRamp(IColorRamp ramp) { parts.Add(ramp); }
		protected override List<IColor> Make(int size)
		{
			List<IColor> all = new List<IColor>();
			for (int p = 0; p < parts.Count; p++)
			{
				int n = size * (p + 1) / parts.Count - size * p / parts.Count;
				if (n == 0) continue;
				bool ok;
				parts[p].Size = n;
				parts[p].CreateRamp(out ok);
				if (!ok) return null;
				IEnumColors e = parts[p].Colors;
				for (IColor c = e.Next(); c != null; c = e.Next()) all.Add(c);
			}
			return all;
		}
	}

	public interface ISymbol { }
	public interface ILineSymbol : ISymbol { double Width { get; set; } IColor Color { get; set; } }
	public interface IFillSymbol : ISymbol { IColor Color { get; set; } ILineSymbol Outline { get; set; } }
	public enum esriSimpleFillStyle { esriSFSSolid = 0, esriSFSNull = 1, esriSFSHorizontal = 3, esriSFSVertical = 4, esriSFSForwardDiagonal = 5, esriSFSBackwardDiagonal = 6, esriSFSCross = 7, esriSFSDiagonalCross = 8 }
	public interface ISimpleFillSymbol : IFillSymbol { esriSimpleFillStyle Style { get; set; } }
	public interface ITextSymbol : ISymbol { }

	internal class SimpleLineSymbol : ILineSymbol, IClone
	{
		private IColor color = new RgbColorClass();
		public double Width { get; set; } = 1;
		public IColor Color { get { return Copy(color); } set { color = Copy(value); } }
		public IClone Clone() { return new SimpleLineSymbol { Width = Width, Color = color }; }
		internal static IColor Copy(IColor c) { return c is IClone ? (IColor)((IClone)c).Clone() : c; }
	}

	/// <summary>Keeps copies of the colour and outline it is given, as the host's symbols do.</summary>
	public class SimpleFillSymbolClass : ISimpleFillSymbol, IClone
	{
		private IColor color = new RgbColorClass { Red = 130, Green = 130, Blue = 130 };
		private ILineSymbol outline = new SimpleLineSymbol { Width = 0.4 };
		public esriSimpleFillStyle Style { get; set; }
		public IColor Color { get { return SimpleLineSymbol.Copy(color); } set { color = SimpleLineSymbol.Copy(value); } }
		public ILineSymbol Outline { get { return (ILineSymbol)((IClone)outline).Clone(); } set { outline = (ILineSymbol)((IClone)value).Clone(); } }
		public IClone Clone() { return new SimpleFillSymbolClass { Style = Style, color = SimpleLineSymbol.Copy(color), outline = Outline }; }
		public override string ToString() { return "fill " + color; }
	}

	public interface IStyleGalleryItem { string Name { get; set; } string Category { get; set; } object Item { get; set; } }
	public interface IEnumStyleGalleryItem { IStyleGalleryItem Next(); void Reset(); }
	public interface IStyleGalleryClass { string Name { get; } }

	public interface IStyleGallery
	{
		int ClassCount { get; }
		IStyleGalleryClass get_Class(int index);
		IEnumStyleGalleryItem get_Items(string className, string styleSet, string category);
		IEnumBSTR get_Categories(string className);
		void AddItem(IStyleGalleryItem item);
		void RemoveItem(IStyleGalleryItem item);
	}

	public interface IStyleGalleryStorage { int FileCount { get; } string get_File(int index); string DefaultStylePath { get; } }

	public class StyleGalleryItemClass : IStyleGalleryItem
	{
		public string Name { get; set; }
		public string Category { get; set; } = "Default";
		public object Item { get; set; }
	}

	internal class EnumStrings : IEnumBSTR
	{
		private readonly List<string> items;
		private int pos;
		public EnumStrings(IEnumerable<string> items) { this.items = items.ToList(); }
		public string Next() { return pos < items.Count ? items[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	internal class EnumStyleGalleryItem : IEnumStyleGalleryItem
	{
		private readonly List<IStyleGalleryItem> items;
		private int pos;
		public EnumStyleGalleryItem(IEnumerable<IStyleGalleryItem> items) { this.items = items.ToList(); }
		public IStyleGalleryItem Next() { return pos < items.Count ? items[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	/// <summary>The document's style gallery: items in memory, in one style file, each in the
	/// class its object belongs to (colour ramps in "Color Ramps").</summary>
	internal class StyleGallery : IStyleGallery, IStyleGalleryStorage
	{
		private class GalleryClass : IStyleGalleryClass { public string Name { get; set; } }
		/// <summary>
		/// Six classes only; the host's gallery also has classes such as North Arrows, Scale Bars
		/// and Legend Items.
		/// </summary>
		private static readonly string[] classes = { "Fill Symbols", "Line Symbols", "Marker Symbols", "Text Symbols", "Colors", "Color Ramps" };
		private readonly List<KeyValuePair<string, IStyleGalleryItem>> items = new List<KeyValuePair<string, IStyleGalleryItem>>();

		public int ClassCount { get { return classes.Length; } }
		public IStyleGalleryClass get_Class(int index) { return new GalleryClass { Name = classes[index] }; }
		public int FileCount { get { return 1; } }
		public string get_File(int index) { if (index != 0) throw new ArgumentOutOfRangeException("index"); return DefaultStylePath + "Normal.style"; }
		/// <summary>
		/// A fixed relative path, unlike the host, which gives the Styles folder of its
		/// installation.
		/// </summary>
		public string DefaultStylePath { get { return "Styles/"; } }

		private static string ClassOf(object o)
		{
			return o is IColorRamp ? "Color Ramps" : o is IFillSymbol ? "Fill Symbols" : o is ILineSymbol ? "Line Symbols" : o is ITextSymbol ? "Text Symbols" : o is IColor ? "Colors" : "Marker Symbols";
		}

		public IEnumStyleGalleryItem get_Items(string className, string styleSet, string category)
		{
			// The styleSet argument is ignored here, so items match whatever style file is named;
			// the host limits the items to that style file.
			return new EnumStyleGalleryItem(items.Where(p => p.Key == className && (category == null || p.Value.Category == category)).Select(p => p.Value));
		}

		public IEnumBSTR get_Categories(string className) { return new EnumStrings(items.Where(p => p.Key == className).Select(p => p.Value.Category).Distinct()); }
		public void AddItem(IStyleGalleryItem item) { items.Add(new KeyValuePair<string, IStyleGalleryItem>(ClassOf(item.Item), item)); }
		public void RemoveItem(IStyleGalleryItem item) { items.RemoveAll(p => p.Value == item); }
	}
}
