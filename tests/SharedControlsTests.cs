using System.ComponentModel;
using FTM.Shared;
using FTM.Shared.Controls.RichTextEditor;
using Xunit;
using RichTextEditorControl = FTM.UI.Common.RichTextEditor.RichTextEditor;

namespace FTM.Tests
{
    /// <summary>
    /// FTM.Shared.Controls: the rich-text note editor loads a note from its content provider and
    /// writes every edit back to it as RTF.
    /// </summary>
    public class SharedControlsNotesEditorTests
    {
        private class NoteProvider : IRichTextEditorContentProvider
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public string Note { get; set; }
            public bool IsPrivate { get; set; }
            public bool IsParentNotePrivate => false;
            public void ShowIsPrivateCannotBeChanged() { }
            public void RaisePrivateChanged() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPrivate"));
        }

        [Fact]
        public void EditorKeepsTheRichTextAndReturnsEditsAsRtf()
        {
            var provider = new NoteProvider { Note = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Plain \b Bold\b0  end\par}" };
            using (var editor = new RichTextEditorControl())
            {
                editor.InitNotesEditor(NoteOwner.Person, provider);
                editor.InsertText(" more");

                Assert.StartsWith(@"{\rtf", provider.Note);
                Assert.Contains(@"\b", provider.Note);
                Assert.Contains("Bold", provider.Note);
                Assert.Contains("more", provider.Note);
            }
        }

        [Fact]
        public void TextThatIsNotRtfIsKeptAsPlainText()
        {
            var provider = new NoteProvider { Note = "just words" };
            using (var editor = new RichTextEditorControl())
            {
                editor.InitNotesEditor(NoteOwner.Person, provider);
                editor.InsertText("!");

                Assert.StartsWith(@"{\rtf", provider.Note);
                Assert.Contains("just words", provider.Note);
            }
        }

        // Pasted rich text whose colour table lists black before red, as word processors write
        // it, stays red: the \cf written points at red in the colour table written.
        [Fact]
        public void PastedRichTextKeepsItsColourWhenBlackComesFirstInTheTable()
        {
            var converter = new FTM.UI.Common.RtfFtmRtfConverter();
            Itenso.Rtf.Support.RtfInterpreterTool.Interpret(Itenso.Rtf.Support.RtfParserTool.Parse(
                @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\colortbl ;\red0\green0\blue0;\red255\green0\blue0;}\f0\cf2 Red\par}"), converter);

            string rtf = converter.SimpleText;
            Assert.Contains(@"{\colortbl ;\red255\green0\blue0;}", rtf);
            Assert.Contains(@"\cf1 ", rtf);
        }

        // Paste from the note box's menu with nothing to paste on the clipboard leaves the
        // selected words in the note.
        [Fact]
        public void PasteWithNothingOnTheClipboardKeepsTheSelectedText()
        {
            using (var box = new FTM.UI.Common.RichTextBoxEx { Text = "keep these words" })
            {
                System.Windows.Forms.Clipboard.Clear();
                box.Select(5, 5);
                box.ContextMenuStrip.Items.Find("pasteToolStripMenuItem", false)[0].PerformClick();

                Assert.Equal("keep these words", box.Text);
            }
        }
    }
}
