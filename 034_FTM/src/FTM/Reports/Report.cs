/*
 * Base for reports that build their resources, context and data source lazily through abstract
 * factories, which run on first access rather than during construction. ReportGeneric routes those
 * factories to strongly typed ones and hides Context and Source behind typed casts. Dispose simply
 * calls Cleanup, which cleans the source first and then the context.
 */
using FTM.BaseWPF;
using FTM.Themes;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Reports
{
    public abstract class Report : IDisposable
    {
        private System.Lazy<XAMLResource> _rsrcLazy;
        private Lazy<ReportContext> _contextLazy;
        private Lazy<ReportDataSource> _sourceLazy;
        public XAMLResource Resources => _rsrcLazy.Value;
        public virtual  ReportContext Context => _contextLazy.Value;
        public ReportDataSource Source => _sourceLazy.Value;
        public IDataService DataService { get; }

        protected Report(IDataService ds)
        {
            _rsrcLazy = new Lazy<XAMLResource>(LoadResources);
            _contextLazy = new Lazy<ReportContext>(CreateContextInternal);
            _sourceLazy  = new Lazy<ReportDataSource>(CreateSourceInternal);
            DataService = ds;
        }
        protected abstract XAMLResource       LoadResources();
        protected abstract ReportContext      CreateContextInternal();
        protected abstract ReportDataSource   CreateSourceInternal();
        public void Dispose()
        {
            Cleanup();
        }

        /// <summary>
        /// Reading Source and Context here creates them through their factories if they were never
        /// accessed before.
        /// </summary>
        public virtual void Cleanup()
        {
            Source?.Cleanup();
            Context?.Cleanup();
        }

        /// <summary>
        /// Calls LoadResources directly, bypassing the cached value that Resources returns.
        /// </summary>
        internal XAMLResource CreateLocalResources()
        {
            return LoadResources();
        }
    }

    public abstract class ReportGeneric<ContextT, SourceT> : Report where ContextT : ReportContext where SourceT : ReportDataSource
    {
        protected abstract ContextT CreateContext();
        protected abstract SourceT  CreateSource();

        protected ReportGeneric(IDataService ds) : base(ds)
        {
        }
        /// <summary>
        /// Hides the base property with a cast to the type that CreateContext produces; Source
        /// below does the same for CreateSource.
        /// </summary>
        public new ContextT Context => (ContextT)base.Context;
        public new SourceT Source => (SourceT)base.Source;

        protected override ReportContext CreateContextInternal()
        {
            return CreateContext();
        }

        protected override ReportDataSource CreateSourceInternal()
        {
            return CreateSource();
        }
    }
}
