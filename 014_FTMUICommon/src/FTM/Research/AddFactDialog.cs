using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Research
{
    /// <summary>
    /// Chooses a fact type of the tree: the types whose flags hold those given, but for the types
    /// not to be shown (custom types only when asked for), in label order. On OK, _addFact is set
    /// and _fact is the type chosen.
    /// </summary>
    public class AddFactDialog : Form
    {
        public bool _addFact;
        public IFactType _fact;

        private readonly ListBox _types = new ListBox();

        public AddFactDialog(DataManager dataManager, FactTypeInfo info, List<FactTypeID> dontShowFactTypes, bool includeCustom)
        {
            Text = "Add Fact";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 360);

            _types.Dock = DockStyle.Fill;
            _types.DisplayMember = nameof(IFactType.Label);
            _types.DataSource = dataManager.FactTypes.GetAll()
                .Where(ft => (ft.Info & info) == info
                             && (includeCustom || (ft.Info & FactTypeInfo.Custom) != FactTypeInfo.Custom)
                             && (dontShowFactTypes == null || !dontShowFactTypes.Contains(ft.ID)))
                .OrderBy(ft => ft.Label, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_types);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Choose();
            _types.DoubleClick += (s, e) => { Choose(); if (_addFact) DialogResult = DialogResult.OK; };
        }

        private void Choose()
        {
            _fact = _types.SelectedItem as IFactType;
            _addFact = _fact != null;
        }
    }
}
