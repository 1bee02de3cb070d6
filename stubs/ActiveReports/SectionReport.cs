// Stand-in for the ActiveReports report renderer: a section report. LoadLayout reads the report's
// layout (.rpx, plain XML, see below) from an embedded resource; Run reads the data source record by
// record, fills the data-bound text boxes, raises the Format event of every section it formats
// (group headers and footers when their DataField value changes, the detail once per record) and lays
// the visible text out on Letter pages with a page header and footer on each.
//
// Layout file:
// <Report>
//   <Section Type="ReportHeader|PageHeader|GroupHeader|Detail|GroupFooter|PageFooter|ReportFooter"
//            Name="..." Height="inches" [DataField="group break field"] [Visible="false"]>
//     <TextBox|Label|Picture|Line Name="..." Left="" Top="" Width="" Height="" (inches)
//            [Text="..."] [DataField="field"] [FontSize="10"] [Bold="true"] [Visible="false"]
//            [Alignment="Right"] [SummaryType="PageCount"] />
//   </Section>
// </Report>
// Sections stand in report order; the n-th group footer closes the n-th group header counted from
// the innermost one.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.SectionReportModel;
using SectionDocument = GrapeCity.ActiveReports.Document.SectionDocument;

namespace GrapeCity.ActiveReports
{
	public class SectionReport : IDisposable
	{
		/// <summary>
		/// In this stub the top, left and bottom margins are fixed at 54 points (three quarters of
		/// an inch), and lines are spaced at 1.2 times the font size, unlike ActiveReports, which
		/// takes page margins from the report's PageSettings.
		/// </summary>
		private const float Inch = 72f, Margin = 54f, LineSpacing = 1.2f;

		public SectionCollection Sections { get; } = new SectionCollection();
		/// <summary>An IDataReader or a DataTable.</summary>
		public object DataSource { get; set; }
		public SectionDocument Document { get; } = new SectionDocument();
		public int PageNumber { get; private set; }
		public event EventHandler NoData;
		public event EventHandler PageStart;
		public event EventHandler ReportEnd;

		private Dictionary<string, object> values;
		private Page page;
		private float y, bodyTop;
		private bool pageHasBody;
		private readonly List<TextRun> pageCountRuns = new List<TextRun>();

		public void LoadLayout(Type type, string resourceName)
		{
			XmlDocument layout = new XmlDocument();
			using (Stream s = type.Assembly.GetManifestResourceStream(resourceName))
			{
				if (s == null) throw new ArgumentException("No embedded report layout named " + resourceName + ".");
				layout.Load(s);
			}
			Sections.Clear();
			foreach (XmlElement xs in layout.DocumentElement.SelectNodes("Section"))
			{
				Section section;
				switch (xs.GetAttribute("Type"))
				{
					case "ReportHeader": section = new ReportHeader(); break;
					case "PageHeader": section = new PageHeader(); break;
					case "GroupHeader": section = new GroupHeader { DataField = xs.GetAttribute("DataField") }; break;
					case "Detail": section = new Detail(); break;
					case "GroupFooter": section = new GroupFooter(); break;
					case "PageFooter": section = new PageFooter(); break;
					case "ReportFooter": section = new ReportFooter(); break;
					default: throw new FormatException("Unknown section type " + xs.GetAttribute("Type") + ".");
				}
				section.Name = xs.GetAttribute("Name");
				section.Height = Number(xs, "Height", 0f);
				section.Visible = xs.GetAttribute("Visible") != "false";
				foreach (XmlElement xc in xs.SelectNodes("*"))
				{
					ARControl control;
					switch (xc.Name)
					{
						case "TextBox":
							control = new TextBox { Text = xc.GetAttribute("Text"), DataField = xc.GetAttribute("DataField"), SummaryType = xc.GetAttribute("SummaryType") };
							break;
						case "Label": control = new Label { Text = xc.GetAttribute("Text") }; break;
						case "Picture": control = new Picture(); break;
						case "Line": control = new Line(); break;
						// This stub reads only TextBox, Label, Picture and Line controls, and any
						// other control throws, unlike ActiveReports, whose layouts also hold
						// controls such as rich text boxes, shapes, check boxes and subreports.
						default: throw new FormatException("Unknown control type " + xc.Name + ".");
					}
					control.Name = xc.GetAttribute("Name");
					control.Left = Number(xc, "Left", 0f);
					control.Top = Number(xc, "Top", 0f);
					control.Width = Number(xc, "Width", 0f);
					control.Height = Number(xc, "Height", 0f);
					control.FontSize = Number(xc, "FontSize", 10f);
					control.Bold = xc.GetAttribute("Bold") == "true";
					control.AlignRight = xc.GetAttribute("Alignment") == "Right";
					control.Visible = xc.GetAttribute("Visible") != "false";
					section.Controls.Add(control);
				}
				Sections.Add(section);
			}
		}

		private static float Number(XmlElement e, string name, float missing)
		{
			return e.HasAttribute(name) ? float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : missing;
		}

		/// <summary>Formats the whole report into Document.</summary>
		public void Run(bool syncDocument)
		{
			Document.Pages.Clear();
			pageCountRuns.Clear();
			PageNumber = 0;
			IDataReader reader = DataSource as IDataReader;
			if (reader == null && DataSource is DataTable) reader = ((DataTable)DataSource).CreateDataReader();
			if (reader == null && DataSource != null) throw new NotSupportedException("Unsupported report data source " + DataSource.GetType() + ".");

			List<GroupHeader> headers = Sections.OfType<GroupHeader>().ToList();
			List<GroupFooter> footers = Sections.OfType<GroupFooter>().Reverse().ToList();
			Dictionary<string, object> next = Read(reader), previous = null;
			if (next == null && NoData != null) NoData(this, EventArgs.Empty);
			values = next;

			StartPage(false);
			Format(Sections.OfType<ReportHeader>().FirstOrDefault());
			PlacePageHeader();
			while (next != null)
			{
				// The outermost group whose field changed breaks, and every group inside it.
				int level = 0;
				if (previous != null)
				{
					while (level < headers.Count && Equals(Field(previous, headers[level].DataField), Field(next, headers[level].DataField))) level++;
					for (int i = headers.Count - 1; i >= level; i--) Format(i < footers.Count ? footers[i] : null);
				}
				values = next;
				for (int i = level; i < headers.Count; i++) Format(headers[i]);
				Format(Sections.OfType<Detail>().FirstOrDefault());
				previous = next;
				next = Read(reader);
			}
			if (previous != null)
			{
				for (int i = headers.Count - 1; i >= 0; i--) Format(i < footers.Count ? footers[i] : null);
			}
			Format(Sections.OfType<ReportFooter>().FirstOrDefault());
			EndPage();
			foreach (TextRun run in pageCountRuns) run.Text = Document.Pages.Count.ToString();
			if (reader != null && !(DataSource is IDataReader)) reader.Dispose();
			if (ReportEnd != null) ReportEnd(this, EventArgs.Empty);
		}

		private static Dictionary<string, object> Read(IDataReader reader)
		{
			if (reader == null || !reader.Read()) return null;
			Dictionary<string, object> record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < reader.FieldCount; i++) record[reader.GetName(i)] = reader.GetValue(i);
			return record;
		}

		private static object Field(Dictionary<string, object> record, string name)
		{
			object value;
			if (!record.TryGetValue(name, out value)) throw new ArgumentException("The report data source has no field " + name + ".");
			return value;
		}

		/// <summary>Puts the current record's field values into the section's bound text boxes.</summary>
		private void Bind(Section section)
		{
			foreach (TextBox box in section.Controls.OfType<TextBox>())
			{
				if (box.DataField.Length == 0) continue;
				object value = values == null ? null : Field(values, box.DataField);
				box.Text = (value == null || value is DBNull) ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		private void Format(Section section)
		{
			if (section == null) return;
			Bind(section);
			section.OnFormat();
			if (!section.Visible) return;
			float height;
			List<TextRun> runs = Lay(section, out height);
			// A section that fits on a page starts a new page rather than be split.
			if (pageHasBody && y + height > Bottom && height <= Bottom - bodyTop) NextPage();
			float origin = y;
			foreach (TextRun run in runs)
			{
				// A section taller than a page goes on over the next pages, line by line.
				if (pageHasBody && origin + run.Y + run.Size * LineSpacing > Bottom)
				{
					NextPage();
					origin = y - run.Y;
				}
				Place(run, origin);
				pageHasBody = true;
			}
			y = origin + height;
			pageHasBody = true;
		}

		private float Bottom
		{
			get
			{
				PageFooter footer = Sections.OfType<PageFooter>().FirstOrDefault();
				return SectionDocument.PageHeight - Margin - (footer != null && footer.Visible ? footer.Height * Inch : 0f);
			}
		}

		private void Place(TextRun run, float top)
		{
			run.X += Margin;
			run.Y += top;
			page.Runs.Add(run);
		}

		/// <summary>
		/// Lines of text of the section's visible controls, wrapped to each control's width, in reading
		/// order. A control that grows pushes the controls below it down, and the section grows with them.
		/// </summary>
		private List<TextRun> Lay(Section section, out float height)
		{
			List<TextRun> runs = new List<TextRun>();
			List<float[]> grown = new List<float[]>();
			float growth = 0f;
			height = 0f;
			foreach (ARControl control in section.Controls.OrderBy(c => c.Top))
			{
				TextBox box = control as TextBox;
				string text = control.ShownText;
				if (!control.Visible || text == null) continue;
				bool pageCount = box != null && box.SummaryType == "PageCount";
				List<string> lines = pageCount ? new List<string> { "" } : Wrap(text, control);
				float lineHeight = control.FontSize * LineSpacing;
				float top = control.Top * Inch + grown.Where(g => g[0] <= control.Top * Inch + 0.5f).Select(g => g[1]).DefaultIfEmpty(0f).Max();
				for (int k = 0; k < lines.Count; k++)
				{
					TextRun run = new TextRun { X = control.Left * Inch, Y = top + k * lineHeight, Size = control.FontSize, Bold = control.Bold, Text = lines[k] };
					if (control.AlignRight) run.X += control.Width * Inch - Fonts.Get(control.Bold).GetWidthPoint(lines[k], control.FontSize);
					if (pageCount) pageCountRuns.Add(run);
					else if (run.Text.Trim().Length == 0) continue;
					runs.Add(run);
				}
				float bottom = top + Math.Max(control.Height * Inch, lines.Count * lineHeight);
				grown.Add(new float[] { (control.Top + control.Height) * Inch, bottom - (control.Top + control.Height) * Inch });
				growth = Math.Max(growth, bottom - (control.Top + control.Height) * Inch);
				height = Math.Max(height, bottom);
			}
			height = Math.Max(height, section.Height * Inch + growth);
			return runs.OrderBy(r => r.Y).ThenBy(r => r.X).ToList();
		}

		private static List<string> Wrap(string text, ARControl control)
		{
			List<string> lines = new List<string>();
			if (text.Length == 0) return lines;
			float width = control.Width * Inch;
			foreach (string paragraph in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
			{
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					string longer = line == null ? word : line + " " + word;
					if (line != null && line.Trim().Length > 0 && Fonts.Get(control.Bold).GetWidthPoint(longer, control.FontSize) > width)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = longer;
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		private void StartPage(bool withHeader)
		{
			PageNumber++;
			page = new Page();
			Document.Pages.Add(page);
			y = bodyTop = Margin;
			pageHasBody = false;
			if (PageStart != null) PageStart(this, EventArgs.Empty);
			if (withHeader) PlacePageHeader();
		}

		private void PlacePageHeader()
		{
			PageHeader header = Sections.OfType<PageHeader>().FirstOrDefault();
			if (header == null) return;
			Bind(header);
			header.OnFormat();
			if (!header.Visible) return;
			float height;
			foreach (TextRun run in Lay(header, out height)) Place(run, y);
			y += height;
			bodyTop = y;
		}

		private void EndPage()
		{
			PageFooter footer = Sections.OfType<PageFooter>().FirstOrDefault();
			if (footer == null) return;
			Bind(footer);
			footer.OnFormat();
			if (!footer.Visible) return;
			float height;
			List<TextRun> runs = Lay(footer, out height);
			foreach (TextRun run in runs) Place(run, SectionDocument.PageHeight - Margin - height);
		}

		private void NextPage()
		{
			EndPage();
			StartPage(true);
		}

		/// <summary>
		/// Dispose releases nothing in this stub, unlike ActiveReports, where disposing a report
		/// releases the resources it holds.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
