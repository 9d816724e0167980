using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Controls;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Research
{
    /// <summary>
    /// Edits the date, place and description of a fact to be merged (the sticky notes' merge
    /// list). The title holds "&lt;FactType&gt;" for the caller to replace with the fact's name.
    /// On OK, Fact is a new fact of the same type with the values entered.
    /// </summary>
    public class EditFactDialog : Form
    {
        private readonly DateWithIconControl _date = new DateWithIconControl();
        private readonly TextBox _place = new TextBox();
        private readonly TextBox _description = new TextBox();
        private IFact _fact;

        public EditFactDialog()
        {
            Text = "Edit <FactType>";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(380, 150);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _date.Dock = _place.Dock = _description.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = "Date", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(_date, 1, 0);
            layout.Controls.Add(new Label { Text = "Place", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(_place, 1, 1);
            layout.Controls.Add(new Label { Text = "Description", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(_description, 1, 2);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons, 0, 3);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => _fact = CreateFact();
        }

        /// <summary>
        /// The fact type the date control checks the date against.
        /// </summary>
        public FactTypeID FactTypeID
        {
            get { return _date.FactTypeID; }
            set { _date.FactTypeID = value; }
        }

        /// <summary>
        /// The fact shown; after OK, the fact made of the values entered.
        /// </summary>
        public IFact Fact
        {
            get { return _fact; }
            set
            {
                _fact = value;
                _date.Date = value?.Date;
                _place.Text = value?.Place?.Name?.ToString() ?? string.Empty;
                _description.Text = value?.Text ?? string.Empty;
            }
        }

        /// <summary>
        /// Fixes to the name's parts; this dialog edits no name (a name goes to the name dialog).
        /// </summary>
        public Dictionary<FactTypeID, string> NameFixes { get; private set; }

        private IFact CreateFact()
        {
            if (_fact == null)
                return null;
            var data = new FactData(_fact);
            data.Date = _date.Date;
            data.Place = string.IsNullOrWhiteSpace(_place.Text) ? null : new Place { Name = _place.Text.DecodePlaceName() };
            data.Text = new Text(_description.Text);
            return new TaldaTor.Shared.Data.Fact(null, data);
        }
    }
}
