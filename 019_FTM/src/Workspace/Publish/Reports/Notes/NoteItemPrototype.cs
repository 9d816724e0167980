/*
 * Prototypes are built while the notes report loads, and they create their report rows only when
 * CreateItem is called with an index and context. The base AddIndexedPersons does nothing.
 * PersonHeaderPrototype overrides it to register its person with the render context's person
 * index, and note prototypes contribute no persons.
 */
using TaldaTor.Shared.Interfaces;

using FTM.Shared;

using FTM.Themes;

using FTM.Reports;

using FTM.Charting.Shared.Models;


using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;

using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Properties;

namespace FTM.Workspace.Publish.Reports.Notes
{
    abstract class NotesItemPrototype
    {
        protected internal abstract ReportDataItem CreateItem(int idx, NotesContext ctx);

        internal virtual void AddIndexedPersons(IBaseReportRenderContext brcc)
        {

        }
    }

    class PersonHeaderPrototype : NotesItemPrototype
    {
        private IPerson _person;
        private IncludedItemOptions _nameOptions;

        internal PersonHeaderPrototype(IPerson person, IncludedItemOptions nameOptions)
        {
            _person = person;
            _nameOptions = nameOptions;
        }

        protected internal override ReportDataItem CreateItem(int idx, NotesContext ctx)
        {
            PersonHeaderItem item = new PersonHeaderItem(idx, ctx);
            // The header reads "name (other form)". The name is formatted with the report's name
            // options and "R", the part in parentheses comes from ToString("ls"), and the chunk is
            // a Title with a hyperlink to the person.
            string leftSubtitle = ReportUtils.FormatPersonName(_person, _nameOptions, "R");
            string rightSubtitle = _person.ToString("ls");
            item.Header.AddChunkWithExtras($"{leftSubtitle} ({rightSubtitle})", ChunkType.Title, FormatExtras.ExtrasWithHyperlinkToPerson(_person));
            return item;
        }

        internal override void AddIndexedPersons(IBaseReportRenderContext brcc)
        {
            // Registers the person's ID with a null first argument.
            brcc.ProcessPersonIndex(null, _person.ID);
        }
    }

	class NotePrototype : NotesItemPrototype
	{
		private INote _note;
		private string _label;

		internal NotePrototype(INote note, string label)
		{
			_note = note;
			_label = label;
		}

		protected internal override ReportDataItem CreateItem(int idx, NotesContext ctx)
		{
			var item = new NoteItem(idx, ctx)
			{
				Label = _label,
			};
			// The note text is parsed as RTF and added as Note chunks.
			item.Text.AddRTF(_note.Text, ChunkType.Note);
			return item;
		}
	}
}
