/*
 * Wraps each export format in an ExportFormatInfo, built by a static factory that takes a delegate
 * supplying the output path. Callers first run TryPrepareExporter, which asks the delegate for a
 * path; the CSV variant first shows an options dialog and reads the separator from it. DoExport
 * then writes the file through the format's exporter and calls the OnExportFinished hook only when
 * that exporter reports success.
 */
using DevExpress.XtraPrinting;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Export;
using FTM.Reports.Export.CSV;
using FTM.Reports.Export.HTML;
using FTM.Reports.Export.OpenXML;
using System.Windows.Forms;

namespace FTM.Reports.Export
{
	public class ExporterDocInfo
	{
		public string Title { get; set; }
		public string Creator { get; set; }
		public int PagesCount { get; set; }
	}

	public abstract class ExportFormatInfo
	{
		/// <summary>
		/// A provider that returns null means no path was chosen.
		/// </summary>
		public delegate string PathProvider();
		private PathProvider _pathProvider;

		private string _path;

		public static ExportFormatInfo FormatInfoDOCX(ExporterDocInfo info, PathProvider path)
		{
			return new DOCXFormatInfo(info, path);
		}

		public static ExportFormatInfo FormatInfoHTML(ExporterDocInfo info, PathProvider path)
		{
			return new HTMLFormatInfo(info, path);
		}

		public static ExportFormatInfo FormatInfoCSV(PathProvider path)
		{
			return new CSVFormatInfo(path);
		}

		public string Path => _path;

		protected ExportFormatInfo(PathProvider pathProvider)
		{
			_pathProvider = pathProvider;
		}

		/// <summary>
		/// A null path makes preparation fail. A non-null path is stored for DoExport to use.
		/// </summary>
		public virtual bool TryPrepareExporter()
		{
			_path = _pathProvider();
			return _path != null;
		}

		public abstract bool DoExport(IDocumentRenderer renderer, IDocumentRenderContext context);
		protected virtual void OnExportFinished()
		{ }
	}

	class DOCXFormatInfo : ExportFormatInfo
	{
		ExporterDocInfo _info;

		internal DOCXFormatInfo(ExporterDocInfo info, PathProvider path) : base(path)
		{
			_info = info;
		}

		public override bool DoExport(IDocumentRenderer renderer, IDocumentRenderContext context)
		{
			// Path stays null until a TryPrepareExporter call succeeds, so DoExport returns false
			// without writing if preparation was skipped or failed.
			if (Path != null && OpenXMLExporter.WriteToFile(Path, _info, renderer, context))
			{
				OnExportFinished();
				return true;
			}

			return false;
		}
	}

	class HTMLFormatInfo : ExportFormatInfo
	{
		ExporterDocInfo _info;
		bool _embedImages;

		internal HTMLFormatInfo(ExporterDocInfo info, PathProvider path) : base(path)
		{
			_info = info;
		}

		public override bool DoExport(IDocumentRenderer renderer, IDocumentRenderContext context)
		{
			if (Path != null)
			{
				// The HTML options carry the path and the document title from the ExporterDocInfo
				// given to the factory.
				var opts = new HTMLExporter.Options
				{
					Path = Path,
					Title = _info.Title,
					EmbedImages = _embedImages
				};

				if (HTMLExporter.WriteToFile(opts, renderer, context))
				{
					OnExportFinished();
					return true;
				}
			}

			return false;
		}
	}

	class CSVFormatInfo : ExportFormatInfo
	{
		string _separator;

		internal CSVFormatInfo(PathProvider path) : base(path)
		{
		}

		public override bool TryPrepareExporter()
		{
			var psys = new PrintingSystem();

			var cOpt = psys.ExportOptions.Csv;
			psys.ExportOptions.SetOptionsVisibility(new ExportOptionKind[] { ExportOptionKind.TextEncoding, ExportOptionKind.TextSeparator }, false);

			// If the dialog throws, res stays Cancel, so preparation fails exactly as it does when
			// the user cancels.
			var res = DialogResult.Cancel;
			try
			{
				res = ExportOptionsTool.EditExportOptions(cOpt, psys);
			}
			catch { }

			if (res != DialogResult.OK)
				return false;

			// The separator is read only after the dialog returns OK, and only then is the path
			// provider asked for a path.
			_separator = cOpt.Separator;
			return base.TryPrepareExporter();
		}

		public override bool DoExport(IDocumentRenderer renderer, IDocumentRenderContext context)
		{
			if (Path != null && CSVExporter.WriteToFile(Path, _separator, renderer, context))
			{
				OnExportFinished();
				return true;
			}

			return false;
		}
	}
}
