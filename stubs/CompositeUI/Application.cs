// Stand-in for the application start-up and module loading of the composite UI application block
// (Microsoft.Practices.CompositeUI, .Services): the CAB application sequence, ModuleInit and the
// module loader service. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Runs, in order: the root WorkItem's creation, AddServices, BeforeShellCreated, the shell's
    /// creation through the root WorkItem, AfterShellCreated, module loading, the root WorkItem's
    /// Run and Start.
    /// </summary>
    public abstract class CabApplication<TWorkItem> where TWorkItem : WorkItem, new()
    {
        public TWorkItem RootWorkItem { get; private set; }

        public void Run()
        {
            RootWorkItem = new TWorkItem();
            RootWorkItem.Services.AddNew<ModuleLoaderService, IModuleLoaderService>();
            RootWorkItem.Services.AddNew<SimpleWorkItemActivationService, IWorkItemActivationService>();
            RootWorkItem.BuildUpSelf(null);
            RootWorkItem.Activate();
            AddServices();
            BeforeShellCreated();
            CreateShell();
            EventTopic.CaptureUIContext();
            AfterShellCreated();
            LoadModules();
            RootWorkItem.Run();
            Start();
        }

        protected virtual void AddServices()
        {
        }

        protected virtual void BeforeShellCreated()
        {
        }

        protected virtual void CreateShell()
        {
        }

        protected virtual void AfterShellCreated()
        {
        }

        /// <summary>Loads the modules the registered module store lists.</summary>
        protected virtual void LoadModules()
        {
            IModuleInfoStore store = RootWorkItem.Services.Get<IModuleInfoStore>();
            if (store == null)
                return;
            RootWorkItem.Services.Get<IModuleLoaderService>(true).Load(RootWorkItem, ModuleListReader.Read(store.GetModuleListXml()));
        }

        protected abstract void Start();
    }

    /// <summary>A CAB application whose shell is built in the root WorkItem.</summary>
    public abstract class CabShellApplication<TWorkItem, TShell> : CabApplication<TWorkItem>
        where TWorkItem : WorkItem, new()
    {
        public TShell Shell { get; private set; }

        protected override void CreateShell()
        {
            Shell = RootWorkItem.Items.AddNew<TShell>();
        }
    }

    /// <summary>A module's entry class; the loader builds it in the root WorkItem and calls AddServices and Load.</summary>
    public abstract class ModuleInit
    {
        public virtual void AddServices()
        {
        }

        public virtual void Load()
        {
        }
    }

    /// <summary>What the loader reports for each loaded module.</summary>
    public class LoadedModuleInfo
    {
        public LoadedModuleInfo(Assembly assembly, string name)
        {
            Assembly = assembly;
            Name = name;
        }

        public Assembly Assembly { get; }
        public string Name { get; }
    }

    /// <summary>Reads a module list: every element named ModuleInfo, in document order, with its AssemblyFile.</summary>
    internal static class ModuleListReader
    {
        public static ModuleInfo[] Read(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return new ModuleInfo[0];
            return XDocument.Parse(xml).Descendants()
                .Where(e => e.Name.LocalName == "ModuleInfo")
                .Select(e => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "AssemblyFile"))
                .Where(f => !string.IsNullOrEmpty(f))
                .Select(f => new ModuleInfo(f))
                .ToArray();
        }
    }
}

namespace Microsoft.Practices.CompositeUI.Configuration
{
    /// <summary>One module of the catalog: the assembly file to load.</summary>
    public class ModuleInfo
    {
        public ModuleInfo(string assemblyFile)
        {
            AssemblyFile = assemblyFile;
        }

        public string AssemblyFile { get; }
    }
}

namespace Microsoft.Practices.CompositeUI.Services
{
    using Microsoft.Practices.CompositeUI.Configuration;

    /// <summary>Supplies the module list (XML with ModuleInfo elements naming an AssemblyFile).</summary>
    public interface IModuleInfoStore
    {
        string GetModuleListXml();
    }

    public interface IModuleLoaderService
    {
        void Load(WorkItem workItem, params ModuleInfo[] modules);
        event EventHandler<DataEventArgs<LoadedModuleInfo>> ModuleLoaded;
    }

    /// <summary>
    /// Loads each module assembly (relative paths against the application folder), builds its
    /// ModuleInit classes in the WorkItem (constructor and [ServiceDependency] members injected),
    /// calls AddServices then Load, and raises ModuleLoaded.
    /// </summary>
    public class ModuleLoaderService : IModuleLoaderService
    {
        readonly List<LoadedModuleInfo> _loaded = new List<LoadedModuleInfo>();

        public event EventHandler<DataEventArgs<LoadedModuleInfo>> ModuleLoaded;

        public void Load(WorkItem workItem, params ModuleInfo[] moduleInfos)
        {
            foreach (ModuleInfo moduleInfo in moduleInfos)
            {
                string file = moduleInfo.AssemblyFile;
                string path = Path.IsPathRooted(file) ? file : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
                Assembly assembly = Assembly.LoadFrom(path);
                if (_loaded.Any(m => m.Assembly == assembly))
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Types that can't load here (WPF views under Mono) are no module classes.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                Type[] initTypes = types
                    .Where(t => t.IsSubclassOf(typeof(ModuleInit)) && !t.IsAbstract)
                    .ToArray();
                var modules = new List<ModuleInit>();
                foreach (Type t in initTypes)
                {
                    var module = (ModuleInit)Builder.Create(t, workItem);
                    Builder.BuildUp(module, workItem, null);
                    modules.Add(module);
                }
                foreach (ModuleInit m in modules)
                    m.AddServices();
                foreach (ModuleInit m in modules)
                    m.Load();
                var info = new LoadedModuleInfo(assembly, assembly.GetName().Name);
                _loaded.Add(info);
                ModuleLoaded?.Invoke(this, new DataEventArgs<LoadedModuleInfo>(info));
            }
        }
    }
}
