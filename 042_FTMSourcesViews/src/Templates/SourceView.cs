using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FTM.Sources.Data;

namespace FTM.Sources.Views.Templates
{
    /// <summary>
    /// Base of the source-template views: each view points bindingSource at its template's table
    /// of the sources data set (bindingSource.DataMember) and binds one text box per field to it.
    /// </summary>
    [ToolboxItem(false)]
    public class SourceView : UserControl
    {
        protected IContainer components;
        protected BindingSource bindingSource;
        protected sources sources;

        public SourceView()
        {
            sources = new sources();
            bindingSource = new BindingSource { DataSource = sources };
        }

        /// <summary>
        /// Width of the label column the view's designer lays its labels out in.
        /// </summary>
        public int LabelWidth { get; set; }

        /// <summary>
        /// The template's table name, which the view's designer set as the binding's data member.
        /// </summary>
        public string TemplateName
        {
            get { return bindingSource.DataMember; }
        }

        /// <summary>
        /// The record the view edits; the text boxes write into it as the user leaves them.
        /// </summary>
        public DataRow Record
        {
            get { return ((SourceDataTable)sources.Tables[TemplateName]).Record; }
        }

        /// <summary>
        /// The filled-in fields, in the order the view shows them (what the text boxes hold is
        /// written to the record first).
        /// </summary>
        public IList<string> FieldValues
        {
            get
            {
                foreach (Control control in Controls)
                {
                    foreach (Binding binding in control.DataBindings)
                    {
                        binding.WriteValue();
                    }
                }
                bindingSource.EndEdit();
                List<string> values = new List<string>();
                foreach (DataColumn column in Record.Table.Columns)
                {
                    string value = Record[column] as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        values.Add(value.Trim());
                    }
                }
                return values;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bindingSource.Dispose();
                sources.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
