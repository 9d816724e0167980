/*
 * Defines the two row kinds of the change-log report, each picking its template by key. One is for
 * a history entry with its name, description and time; the other is for a detailed change beneath
 * it, with a title and a description.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.ChangeLog {
    public class ChangeLogItem : FTM.Reports.ReportDataItemGeneric<ChangeLogContext> {
        public override string DataTemplateKey { get { return "ChangeLogItem"; } }

        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public string Time { get; internal set; }

        internal ChangeLogItem(int idx, ChangeLogContext ctx) : base(idx, ctx) {
        }
    }

    public class ChangeLogMicroItem : FTM.Reports.ReportDataItemGeneric<ChangeLogContext> {
        public override string DataTemplateKey { get { return "ChangeLogMicroItem"; } }

        public string Title { get; }
        public string Description { get; }

        internal ChangeLogMicroItem(string title, string desc, int idx, ChangeLogContext ctx) : base(idx, ctx) {
            Title = title;
            Description = desc;
        }
    }
}
