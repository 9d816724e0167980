/*
 * Two row types of the notes report: a person header holding a formatted paragraph, and a note
 * holding a label and formatted text. Neither shows a separator. The header is also marked
 * CanNotBeLastOnPage. NotesSource also uses an empty NoteItem as its no-data row.
 */
using FTM.Reports;

using FTM.BaseWPF;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.Notes
{
    public class PersonHeaderItem : ReportDataItemGeneric<NotesContext>
    {
        public override string DataTemplateKey => "PersonHeaderItem";

        public ParagraphWithInlines Header { get; private set; }

        public PersonHeaderItem(int idx, NotesContext ctx) : base(idx, ctx)
        {
            CanNotBeLastOnPage = true;
            DisplaySeparator = false;
            Header = new ParagraphWithInlines();
        }
    }

	public class NoteItem : ReportDataItemGeneric<NotesContext>
	{
		public override string DataTemplateKey => "NoteItem";

		public string Label { get; set; }

		public ParagraphWithInlines Text { get; private set; }

		public NoteItem(int idx, NotesContext ctx) : base(idx, ctx)
		{
			DisplaySeparator = false;
			Text = new ParagraphWithInlines();
		}
	}
}
