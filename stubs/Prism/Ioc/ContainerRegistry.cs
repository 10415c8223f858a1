// Stand-in for Prism.Ioc (Prism.Core 7.0) and Prism.Unity's container extension: registrations and
// resolution are handed on to the Unity container.
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;

        void RegisterInstance<TInterface>(TInterface instance);

        /// <summary>
        /// Names the page for navigation by its class name.
        /// </summary>
        void RegisterForNavigation<TView>() where TView : Page;
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}

namespace Prism.Unity
{
    using Prism.Ioc;

    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        public IUnityContainer Instance { get; } = new UnityContainer();

        public void Register<TFrom, TTo>() where TTo : TFrom => Instance.RegisterType<TFrom, TTo>();

        public void RegisterInstance<TInterface>(TInterface instance) => Instance.RegisterInstance(instance);

        public void RegisterForNavigation<TView>() where TView : Page => _pages[typeof(TView).Name] = typeof(TView);

        public T Resolve<T>() => Instance.Resolve<T>();

        /// <summary>
        /// Builds a view model whose INavigationService is the one bound to its page.
        /// </summary>
        public object Resolve(Type type, INavigationService navigationService)
            => Instance.Resolve(type, new DependencyOverride(typeof(INavigationService), navigationService));

        public Type GetPageType(string name)
            => _pages.TryGetValue(name, out var type) ? type : throw new ArgumentException($"No page is registered for navigation as '{name}'.");
    }
}
