// Replacement for Prism 2 (Composite Application Library), written from its callers: regions that
// hold and activate views, their behaviors, the adapters that make a region of a control, and the
// RegionName attached property through which the shell names its regions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Composite.Presentation.Regions;

namespace Microsoft.Practices.Composite.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegionBehavior
    {
        IRegion Region { get; set; }
        void Attach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        void Add(string key, IRegionBehavior regionBehavior);
        bool ContainsKey(string key);
        IRegionBehavior this[string key] { get; }
    }

    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);
        IRegionBehavior CreateFromKey(string key);
    }

    public interface IRegion
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }
        IRegionBehaviorCollection Behaviors { get; }
        IRegionManager Add(object view);
        void Remove(object view);
        void Activate(object view);
        void Deactivate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public static class RegionManagerExtensions
    {
        public static IRegionManager AddToRegion(this IRegionManager regionManager, string regionName, object view)
        {
            return regionManager.Regions[regionName].Add(view);
        }
    }
}

namespace Microsoft.Practices.Composite.Presentation.Regions
{
    using Microsoft.Practices.Composite.Regions;

    public class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }

    public class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion _region;
        private readonly Dictionary<string, IRegionBehavior> _behaviors = new Dictionary<string, IRegionBehavior>();

        public RegionBehaviorCollection(IRegion region)
        {
            _region = region;
        }

        /// <summary>
        /// The behavior is attached to the region as it is added.
        /// </summary>
        public void Add(string key, IRegionBehavior regionBehavior)
        {
            _behaviors.Add(key, regionBehavior);
            regionBehavior.Region = _region;
            regionBehavior.Attach();
        }

        public bool ContainsKey(string key)
        {
            return _behaviors.ContainsKey(key);
        }

        public IRegionBehavior this[string key]
        {
            get { return _behaviors[key]; }
        }

        public IEnumerator<KeyValuePair<string, IRegionBehavior>> GetEnumerator()
        {
            return _behaviors.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        /// <summary>
        /// This stub refuses neither a null Region on Attach nor a new Region after attaching;
        /// Prism's RegionBehavior throws InvalidOperationException in both cases.
        /// </summary>
        public void Attach()
        {
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly Dictionary<string, Type> _behaviorTypes = new Dictionary<string, Type>();

        public RegionBehaviorFactory(IServiceLocator serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Prism's AddIfMissing also throws ArgumentException when behaviorType does not implement
        /// IRegionBehavior; this stub takes any type.
        /// </summary>
        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!_behaviorTypes.ContainsKey(behaviorKey))
            {
                _behaviorTypes.Add(behaviorKey, behaviorType);
            }
        }

        public IRegionBehavior CreateFromKey(string key)
        {
            return (IRegionBehavior) _serviceLocator.GetInstance(_behaviorTypes[key]);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _behaviorTypes.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds views; an active view is one that the region's host shows.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();

        public Region()
        {
            Behaviors = new RegionBehaviorCollection(this);
        }

        public string Name { get; set; }
        public IRegionManager RegionManager { get; set; }
        public IRegionBehaviorCollection Behaviors { get; private set; }

        public IViewsCollection Views
        {
            get { return _views; }
        }

        public IViewsCollection ActiveViews
        {
            get { return _activeViews; }
        }

        public virtual IRegionManager Add(object view)
        {
            // The same view can be added twice in this stub; Prism's Region.Add throws
            // InvalidOperationException for a view the region already holds.
            _views.Add(view);
            return RegionManager;
        }

        public virtual void Remove(object view)
        {
            // Removing or deactivating a view the region does not hold does nothing in this stub;
            // Prism's Region throws ArgumentException for it.
            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            // A view never added to Views is still activated in this stub; Prism's Activate throws
            // ArgumentException for it.
            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }
    }

    /// <summary>
    /// One view is active: the view activated joins the active views, then the one before it
    /// leaves, so the last active view is always the new one.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            // Prism's SingleActiveRegion deactivates the current active view before activating the
            // new one; this stub activates first, so ActiveViews briefly holds both and its change
            // events come in the other order.
            var previousViews = ActiveViews.Where(p => p != view).ToList();
            base.Activate(view);
            foreach (var previousView in previousViews)
            {
                Deactivate(previousView);
            }
        }
    }

    /// <summary>
    /// Every view added is active.
    /// </summary>
    public class AllActiveRegion : Region
    {
        /// <summary>
        /// Deactivate stays as in Region here, so a view can be deactivated; Prism's
        /// AllActiveRegion throws InvalidOperationException from Deactivate.
        /// </summary>
        public override IRegionManager Add(object view)
        {
            var regionManager = base.Add(view);
            Activate(view);
            return regionManager;
        }
    }

    public class RegionCollection : IRegionCollection
    {
        private readonly RegionManager _regionManager;
        private readonly List<IRegion> _regions = new List<IRegion>();

        public RegionCollection(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public IRegion this[string regionName]
        {
            get
            {
                var region = _regions.FirstOrDefault(p => p.Name == regionName);
                if (region == null)
                {
                    throw new KeyNotFoundException(string.Format("The region manager does not contain the {0} region.", regionName));
                }

                return region;
            }
        }

        public void Add(IRegion region)
        {
            if (ContainsRegionWithName(region.Name))
            {
                throw new ArgumentException(string.Format("Region with name '{0}' already registered.", region.Name));
            }

            _regions.Add(region);
            var concreteRegion = region as Region;
            if (concreteRegion != null)
            {
                concreteRegion.RegionManager = _regionManager;
            }
        }

        public bool ContainsRegionWithName(string regionName)
        {
            return _regions.Any(p => p.Name == regionName);
        }

        public IEnumerator<IRegion> GetEnumerator()
        {
            return _regions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds the regions; its attached properties name a control as a region host and give a tree
    /// its region manager. UpdateRegions makes a region of each named host whose tree has one.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly List<DependencyObject> PendingHosts = new List<DependencyObject>();

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), null);

        public RegionManager()
        {
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; private set; }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string) regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PendingHosts.Add(d);
        }

        public static void UpdateRegions()
        {
            foreach (var host in PendingHosts.ToList())
            {
                var regionManager = FindRegionManager(host);
                if (regionManager == null)
                {
                    continue;
                }

                var adapter = ServiceLocator.Current.GetInstance<RegionAdapterMappings>().GetMapping(host.GetType());
                regionManager.Regions.Add(adapter.Initialize(host, GetRegionName(host)));
                PendingHosts.Remove(host);
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                var regionManager = (IRegionManager) element.GetValue(RegionManagerProperty);
                if (regionManager != null)
                {
                    return regionManager;
                }

                var frameworkElement = element as FrameworkElement;
                element = frameworkElement != null ? frameworkElement.Parent : null;
            }

            return null;
        }
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            // A second mapping for the same type fails with the dictionary's ArgumentException in
            // this stub; Prism's RegisterMapping throws InvalidOperationException.
            _mappings.Add(controlType, adapter);
        }

        /// <summary>
        /// The adapter of the type or of its nearest base type that has one.
        /// </summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.ContainsKey(type))
                {
                    return _mappings[type];
                }
            }

            throw new KeyNotFoundException(string.Format("No region adapter is registered for {0}.", controlType.Name));
        }
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        protected IRegionBehaviorFactory RegionBehaviorFactory { get; private set; }

        public IRegion Initialize(object regionTarget, string regionName)
        {
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, (T) regionTarget);
            AttachBehaviors(region, (T) regionTarget);
            return region;
        }

        /// <summary>
        /// Adds the factory's behaviors that the region does not have yet.
        /// </summary>
        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
            // In Prism the factory's behaviors are added by AttachDefaultBehaviors and
            // AttachBehaviors is an empty hook, so a subclass that overrides this method without
            // calling base loses the default behaviors here but not in Prism.
            foreach (var key in RegionBehaviorFactory)
            {
                if (!region.Behaviors.ContainsKey(key))
                {
                    region.Behaviors.Add(key, RegionBehaviorFactory.CreateFromKey(key));
                }
            }
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}
