// Stand-in for the ActiveReports report renderer: the report sections and controls that a
// layout (.rpx) declares. Sizes and positions are in inches, as in the layout file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace GrapeCity.ActiveReports.SectionReportModel
{
	public abstract class ARControl
	{
		public string Name { get; set; }
		public bool Visible { get; set; } = true;
		public float Left { get; set; }
		public float Top { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		internal float FontSize = 10f;
		internal bool Bold, AlignRight;
		/// <summary>The text the control shows; null for controls that show none.</summary>
		internal virtual string ShownText { get { return null; } }
	}

	public class TextBox : ARControl
	{
		public string Text { get; set; } = "";
		/// <summary>Name of the data source field whose value the report puts into Text for each section it formats.</summary>
		public string DataField { get; set; } = "";
		/// <summary>"PageCount": the text becomes the report's total page count once all pages are laid out.</summary>
		internal string SummaryType = "";
		internal override string ShownText { get { return Text; } }
	}

	public class Label : ARControl
	{
		public string Text { get; set; } = "";
		internal override string ShownText { get { return Text; } }
	}

	public class Picture : ARControl
	{
	}

	public class Line : ARControl
	{
	}

	public class ControlCollection : IEnumerable<ARControl>
	{
		private readonly List<ARControl> items = new List<ARControl>();

		internal void Add(ARControl control) { items.Add(control); }
		public int Count { get { return items.Count; } }
		public ARControl this[int index] { get { return items[index]; } }
		public IEnumerator<ARControl> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}

	public abstract class Section
	{
		public string Name { get; set; }
		public float Height { get; set; }
		public bool Visible { get; set; } = true;
		public Color BackColor { get; set; } = Color.Transparent;
		public ControlCollection Controls { get; } = new ControlCollection();
		/// <summary>Raised each time the section is formatted, after its bound controls got the current record's values.</summary>
		public event EventHandler Format;

		internal void OnFormat()
		{
			if (Format != null) Format(this, EventArgs.Empty);
		}
	}

	public class ReportHeader : Section { }
	public class PageHeader : Section { }
	public class Detail : Section { }
	public class PageFooter : Section { }
	public class ReportFooter : Section { }
	public class GroupFooter : Section { }

	public class GroupHeader : Section
	{
		/// <summary>The group breaks (its header and footer are formatted again) when this field's value changes.</summary>
		public string DataField { get; set; } = "";
	}

	public class SectionCollection : IEnumerable<Section>
	{
		private readonly List<Section> items = new List<Section>();

		internal void Add(Section section) { items.Add(section); }
		internal void Clear() { items.Clear(); }
		public int Count { get { return items.Count; } }
		public Section this[int index] { get { return items[index]; } }
		public Section this[string name]
		{
			get
			{
				Section s = items.Find(x => x.Name == name);
				if (s == null) throw new ArgumentException("The report layout has no section named " + name + ".");
				return s;
			}
		}
		public IEnumerator<Section> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}
}
