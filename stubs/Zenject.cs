// Stand-in for the Zenject injection library (Zenject): field and method injection, single bindings,
// prefab factories, installers and the scene context. Not Zenject's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Dictionary<Type, Binder> _bindings = new Dictionary<Type, Binder>();
        internal readonly List<Binder> ordered = new List<Binder>();

        public Binder Bind<T>() => Add(typeof(T), new[] { typeof(T) });

        public Binder BindInterfacesAndSelfTo<T>() => Add(typeof(T), typeof(T).GetInterfaces().Append(typeof(T)).ToArray());

        public Binder BindFactory<P1, P2, P3, T, TFactory>() where TFactory : Factory<P1, P2, P3, T> where T : Component =>
            Add(typeof(TFactory), new[] { typeof(TFactory) });

        private Binder Add(Type concrete, Type[] contracts)
        {
            var binder = new Binder(this, concrete, contracts);
            foreach (var contract in contracts) _bindings[contract] = binder;
            ordered.Add(binder);
            return binder;
        }

        public object Resolve(Type type) =>
            _bindings.TryGetValue(type, out var binder) ? binder.Get() : throw new InvalidOperationException("Unable to resolve '" + type.Name + "'");

        /// <summary>Fills the [Inject] fields, then calls the [Inject] methods with the given arguments or resolved ones.</summary>
        public void Inject(object target, params object[] args)
        {
            var types = new List<Type>();
            for (var t = target.GetType(); t != null; t = t.BaseType) types.Insert(0, t);
            foreach (var field in types.SelectMany(t => t.GetFields(Members)).Where(f => f.IsDefined(typeof(InjectAttribute))))
                field.SetValue(target, Resolve(field.FieldType));
            foreach (var method in types.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                var parameters = method.GetParameters();
                // When the counts match, the arguments are passed by position with no type check;
                // Zenject instead matches extra arguments to parameters by type.
                method.Invoke(target, parameters.Length == args.Length ? args : parameters.Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }
    }

    /// <summary>One binding, created once (AsSingle) on first use.</summary>
    public class Binder
    {
        private readonly DiContainer _container;
        private readonly Type _concrete;
        private object _instance;
        private bool _fromHierarchy;
        private object[] _arguments = new object[0];
        internal readonly Type[] contracts;
        internal bool nonLazy;

        internal Binder(DiContainer container, Type concrete, Type[] contracts)
        {
            _container = container;
            _concrete = concrete;
            this.contracts = contracts;
        }

        /// <summary>
        /// Changes nothing: every binding here is built once and then reused, whereas a Zenject
        /// binding given no scope is transient.
        /// </summary>
        public Binder AsSingle() => this;

        public Binder FromComponentInHierarchy()
        {
            _fromHierarchy = true;
            return this;
        }

        public Binder FromComponentInNewPrefab(GameObject prefab)
        {
            var factory = (FactoryBase)Activator.CreateInstance(_concrete);
            factory.container = _container;
            factory.prefab = prefab;
            _instance = factory;
            return this;
        }

        public Binder WithArguments(params object[] arguments)
        {
            _arguments = arguments;
            return this;
        }

        public Binder NonLazy()
        {
            nonLazy = true;
            return this;
        }

        internal object Get()
        {
            if (_instance != null) return _instance;
            // Searches every active object in the scene; when none matches, null is returned and
            // not kept, so the next call searches again, where Zenject reports an error.
            if (_fromHierarchy) return _instance = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(_concrete.IsInstanceOfType);
            var constructor = _concrete.GetConstructors().First();
            _instance = constructor.Invoke(constructor.GetParameters()
                .Select(p => _arguments.FirstOrDefault(p.ParameterType.IsInstanceOfType) ?? _container.Resolve(p.ParameterType)).ToArray());
            _container.Inject(_instance);
            return _instance;
        }
    }

    public abstract class FactoryBase
    {
        internal DiContainer container;
        internal GameObject prefab;
    }

    /// <summary>Instantiates the bound prefab, injects it with the three arguments, then wakes it.</summary>
    public class Factory<P1, P2, P3, T> : FactoryBase where T : Component
    {
        public T Create(P1 param1, P2 param2, P3 param3)
        {
            var go = GameObject.Clone(prefab);
            var product = go.GetComponent<T>();
            container.Inject(product, param1, param2, param3);
            if (go.activeSelf) Engine.Life(go, true);
            return product;
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        private DiContainer _container;
        protected DiContainer Container => _container;

        internal void Install(DiContainer container)
        {
            _container = container;
            InstallBindings();
        }

        public abstract void InstallBindings();
    }

    /// <summary>Installs the installers on its object, injects every script of the scene before its Awake,
    /// makes the NonLazy bindings, then initializes before the first Update.</summary>
    public class SceneContext : MonoBehaviour
    {
        public DiContainer Container { get; } = new DiContainer();

        private void Awake()
        {
            foreach (var installer in GetComponents<MonoInstaller>()) installer.Install(Container);
            foreach (var behaviour in Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) Container.Inject(behaviour);
            foreach (var binder in Container.ordered.Where(b => b.nonLazy)) binder.Get();
        }

        private void Start()
        {
            foreach (var binder in Container.ordered.Where(b => b.contracts.Contains(typeof(IInitializable))))
                ((IInitializable)binder.Get()).Initialize();
        }
    }
}
