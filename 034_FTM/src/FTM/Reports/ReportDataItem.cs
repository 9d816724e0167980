/*
 * Defines the base report item: an id, a context, a template key and pagination hints such as
 * CanNotBeLastOnPage and BondToBottom. A generic subclass exposes the context as its concrete
 * type, and EmptyReportDataItem stands in with no context and no template key.
 */
namespace FTM.Reports {
    public abstract class ReportDataItem {
        public abstract string DataTemplateKey { get; }

        public virtual bool IsEmpty => false;
        public int Id { get; }
        public ReportContext Context { get; }

        public virtual string TableId { get; }

        protected ReportDataItem(int id, ReportContext ctx) {
            Id = id;
            Context = ctx;
            CanNotBeLastOnPage = false;
        }

        public bool CanNotBeLastOnPage { get; protected set; }
        public bool BondToBottom { get; protected set; }

        public bool DisplaySeparator { get; protected set; } = true;

        public double ContentHeightMax { get; internal set; }
    }

    public abstract class ReportDataItemGeneric<ContextT> : ReportDataItem where ContextT : ReportContext {
        /// <summary>
        /// A cast: reading it throws InvalidCastException if the base context is not a ContextT.
        /// </summary>
        public new ContextT Context => (ContextT)base.Context;

        protected ReportDataItemGeneric(int id, ContextT ctx) : base(id, ctx) {
        }
    }

    public class EmptyReportDataItem : ReportDataItem {
        /// <summary>
        /// IsEmpty is true here, Context is null and DataTemplateKey is null.
        /// </summary>
        public EmptyReportDataItem(int id) : base(id, null) {}
        public override bool IsEmpty => true;
        public override string DataTemplateKey => null;
    }
}
