// Stand-in for the ActiveReports report renderer: the PDF export. Writes each page of a report's
// laid-out document as a PDF page holding its lines of text, through iTextSharp.LGPLv2.Core.
using System;
using System.IO;
using GrapeCity.ActiveReports.Document;
using iTextSharp.text.pdf;

namespace GrapeCity.ActiveReports.Export.Pdf.Section
{
	public class PdfExportOptions
	{
		public string Author { get; set; }
	}

	public class PdfExport : IDisposable
	{
		public PdfExportOptions Options { get; } = new PdfExportOptions();

		public void Export(SectionDocument document, string filePath)
		{
			using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				iTextSharp.text.Document pdf = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(SectionDocument.PageWidth, SectionDocument.PageHeight));
				PdfWriter writer = PdfWriter.GetInstance(pdf, file);
				if (!string.IsNullOrEmpty(Options.Author)) pdf.AddAuthor(Options.Author);
				pdf.Open();
				for (int i = 0; i < Math.Max(1, document.Pages.Count); i++)
				{
					if (i > 0) pdf.NewPage();
					writer.PageEmpty = false;
					if (i == document.Pages.Count) break;
					PdfContentByte content = writer.DirectContent;
					// This stub writes only text, in Helvetica, unlike ActiveReports, whose PDF
					// export also draws lines and pictures in the report's fonts.
					foreach (TextRun run in document.Pages[i].Runs)
					{
						content.BeginText();
						content.SetFontAndSize(Fonts.Get(run.Bold), run.Size);
						content.SetTextMatrix(run.X, SectionDocument.PageHeight - run.Y - run.Size);
						content.ShowText(run.Text);
						content.EndText();
					}
				}
				pdf.Close();
			}
		}

		public void Dispose()
		{
		}
	}
}
