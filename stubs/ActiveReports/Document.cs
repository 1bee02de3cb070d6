// Stand-in for the ActiveReports report renderer: the laid-out document that a report run
// produces (pages of positioned text lines) and its printer settings.
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace GrapeCity.ActiveReports.Document
{
	public class Printer
	{
		public string PrinterName { get; set; } = "";
	}

	/// <summary>One line of text placed on a page; X and Y (top of the line) in points from the page's top left corner.</summary>
	internal class TextRun
	{
		internal float X, Y, Size;
		internal bool Bold;
		internal string Text;
	}

	/// <summary>The PDF standard fonts the stand-in lays out and writes text in (no font files needed).</summary>
	internal static class Fonts
	{
		private static readonly BaseFont Regular = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false);
		private static readonly BaseFont BoldFace = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.WINANSI, false);

		internal static BaseFont Get(bool bold) { return bold ? BoldFace : Regular; }
	}

	internal class Page
	{
		internal readonly List<TextRun> Runs = new List<TextRun>();
	}

	public class SectionDocument
	{
		/// <summary>Letter paper, in points.</summary>
		internal const float PageWidth = 612f, PageHeight = 792f;
		internal readonly List<Page> Pages = new List<Page>();
		public Printer Printer { get; } = new Printer();
	}
}
