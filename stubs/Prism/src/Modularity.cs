// Replacement for Prism 2 (Composite Application Library), written from its callers: the module
// catalog, and a module manager that loads a module's type on demand, builds it through the
// service locator and initializes it.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode { WhenAvailable, OnDemand }

    public enum ModuleState { NotStarted, LoadingTypes, Initializing, Initialized }

    /// <summary>
    /// This stub's ModuleInfo has no DependsOn, so no module's dependencies are loaded before it,
    /// as Prism's ModuleManager does.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo()
        {
        }

        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        /// <summary>
        /// The assembly-qualified name of the module's IModule type.
        /// </summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }
        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get { return _modules; }
        }

        /// <summary>
        /// Duplicate module names are not checked in this stub; Prism's catalog validation, run
        /// when the module manager starts, throws DuplicateModuleException.
        /// </summary>
        public void AddModule(ModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
        }
    }

    public class LoadModuleCompletedEventArgs : EventArgs
    {
        public LoadModuleCompletedEventArgs(ModuleInfo moduleInfo, Exception error)
        {
            ModuleInfo = moduleInfo;
            Error = error;
        }

        public ModuleInfo ModuleInfo { get; private set; }
        public Exception Error { get; private set; }
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
        event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;
    }

    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly IServiceLocator _serviceLocator;

        public ModuleManager(IModuleCatalog moduleCatalog, IServiceLocator serviceLocator)
        {
            _moduleCatalog = moduleCatalog;
            _serviceLocator = serviceLocator;
        }

        public event EventHandler<LoadModuleCompletedEventArgs> LoadModuleCompleted;

        /// <summary>
        /// Loads the modules that are wanted when available; the others wait for LoadModule.
        /// </summary>
        public void Run()
        {
            foreach (var moduleInfo in _moduleCatalog.Modules.Where(p => p.InitializationMode == InitializationMode.WhenAvailable).ToList())
            {
                Load(moduleInfo);
            }
        }

        public void LoadModule(string moduleName)
        {
            var moduleInfo = _moduleCatalog.Modules.FirstOrDefault(p => p.ModuleName == moduleName);
            if (moduleInfo == null)
            {
                // Prism throws ModuleNotFoundException for a name that is not in the catalog; this
                // stub throws InvalidOperationException.
                throw new InvalidOperationException(string.Format("Module {0} is not in the module catalog.", moduleName));
            }

            Load(moduleInfo);
        }

        /// <summary>
        /// A module is initialized once; a failure is passed on in LoadModuleCompleted's Error.
        /// </summary>
        private void Load(ModuleInfo moduleInfo)
        {
            if (moduleInfo.State == ModuleState.Initialized)
            {
                return;
            }

            Exception error = null;
            try
            {
                moduleInfo.State = ModuleState.LoadingTypes;
                var moduleType = Type.GetType(moduleInfo.ModuleType, true);
                var module = (IModule) _serviceLocator.GetInstance(moduleType);
                moduleInfo.State = ModuleState.Initializing;
                module.Initialize();
                moduleInfo.State = ModuleState.Initialized;
            }
            catch (Exception ex)
            {
                error = ex;
                moduleInfo.State = ModuleState.NotStarted;
            }

            var handler = LoadModuleCompleted;
            if (handler != null)
            {
                handler(this, new LoadModuleCompletedEventArgs(moduleInfo, error));
            }
        }
    }
}
