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

    /// <summary>
    /// FTM.Shared.Controls: the hidden menu strip that gives a dialog the edit shortcuts.
    /// </summary>
    public class SharedControlsHiddenMenuTests
    {
        // A dialog that adds the hidden menu and keeps no reference to its manager keeps the strip
        // (and with it Cut, Copy, Paste and Select All) after a garbage collection.
        [Fact]
        public void HiddenMenuStaysOnTheFormWhenTheManagerIsNotKept()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                AddHiddenMenu(form);
                var strip = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<System.Windows.Forms.MenuStrip>(form.Controls));
                for (int i = 0; i < 3; i++)
                {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

                Assert.False(strip.IsDisposed);
                Assert.Contains(strip, System.Linq.Enumerable.OfType<System.Windows.Forms.MenuStrip>(form.Controls));
                Assert.Equal(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C,
                    ((System.Windows.Forms.ToolStripMenuItem)((System.Windows.Forms.ToolStripMenuItem)strip.Items[0]).DropDownItems[1]).ShortcutKeys);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddHiddenMenu(System.Windows.Forms.Form form)
        {
            new FTM.Shared.Controls.HiddenMenuManager(form);
        }
    }
}
