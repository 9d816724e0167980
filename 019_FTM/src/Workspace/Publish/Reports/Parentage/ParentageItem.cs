/*
 * Holds the data for the parentage report. A ParentageItem carries a person's ID, formatted name
 * and link extras, plus one ParentsInfo per parent couple. Each ParentsInfo holds the father's and
 * mother's ID, name and link extras, and the text of the child's relationship to each.
 * ParentageSource fills these objects and renders them under the table header named by HEADER.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Workspace.Publish.Reports.Parentage {

    public class ParentsInfo {

        /// <summary>
        /// Typed as object; ParentageSource passes its ParentageContext here.
        /// </summary>
        public object Context {
            get;
        }

        public PersonID FatherID {
            get; set;
        }

        public string FatherName {
            get; set;
        }

        public FormatExtras FatherTag {
            get; set;
        }

        public string FatherRelationship {
            get; set;
        }

        public PersonID MotherID {
            get; set;
        }

        public string MotherName {
            get; set;
        }

        public FormatExtras MotherTag {
            get; set;
        }

        public string MotherRelationship {
            get; set;
        }

        internal ParentsInfo(object ctx) {
            Context = ctx;
        }

    }

    public class ParentageItem : ReportDataItemGeneric<ParentageContext> {
        /// <summary>
        /// ParentageSource registers a table header under this ID in its constructor, and TableId
        /// returns it, so every item is drawn under that header.
        /// </summary>
        internal const string HEADER = "ParentageHeader";

        private List<ParentsInfo> _parents;

        public override string TableId => HEADER;

        public override string DataTemplateKey => "ParentageItem";

        public PersonID PersonID {
            get; set;
        }

        public string Name {
            get; set;
        }

        public FormatExtras NameTag {
            get; set;
        }

        /// <summary>
        /// This stays null until the first AddParents call, so a person with no recorded parents
        /// has a null list, not an empty one.
        /// </summary>
        public IReadOnlyList<ParentsInfo> Parents => _parents;

        internal ParentageItem(int idx, ParentageContext ctx) : base(idx, ctx) {
        }

        internal void AddParents(ParentsInfo info) {
            if(_parents == null) {
                _parents = new List<ParentsInfo>();
            }
            _parents.Add(info);
        }

    }
}
