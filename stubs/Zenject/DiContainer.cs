// Stand-in for Zenject's DiContainer: bindings of contract types to concrete types or instances,
// single or per-request scope, conditions on the class being injected, and constructor, field,
// property and method injection through [Inject].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly List<Binding> _bindings = new List<Binding>();
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        internal sealed class Binding
        {
            public List<Type> Contracts;
            public Type Concrete;
            public object Instance;
            public bool HasInstance;
            public bool Single;
            public Type WhenInjectedInto;
        }

        public BindingBinder Bind<TContract>()
        {
            return AddBinding(new List<Type> { typeof(TContract) }, typeof(TContract));
        }

        public BindingBinder BindInterfacesAndSelfTo<T>()
        {
            var contracts = new List<Type> { typeof(T) };
            contracts.AddRange(typeof(T).GetInterfaces());
            return AddBinding(contracts, typeof(T));
        }

        public void UnbindAll()
        {
            _bindings.Clear();
            _singletons.Clear();
            _injected.Clear();
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), null, false, null);
        }

        BindingBinder AddBinding(List<Type> contracts, Type concrete)
        {
            var binding = new Binding { Contracts = contracts, Concrete = concrete };
            _bindings.Add(binding);
            return new BindingBinder(this, binding);
        }

        object Resolve(Type contract, Type injectedInto, bool optional, object defaultValue)
        {
            var matches = _bindings.Where(b => b.Contracts.Contains(contract)
                                               && (b.WhenInjectedInto == null
                                                   || (injectedInto != null && b.WhenInjectedInto.IsAssignableFrom(injectedInto))))
                                   .ToList();
            // As in Zenject, a binding with a condition wins over one without.
            if (matches.Count > 1 && matches.Any(b => b.WhenInjectedInto != null))
            {
                matches = matches.Where(b => b.WhenInjectedInto != null).ToList();
            }
            if (matches.Count == 0)
            {
                if (optional)
                {
                    return defaultValue;
                }
                // Failures throw InvalidOperationException in this stub, where Zenject throws
                // ZenjectException.
                throw new InvalidOperationException("Unable to resolve type '" + contract.Name + "'"
                                                    + (injectedInto != null ? " while building object with type '" + injectedInto.Name + "'" : string.Empty));
            }
            if (matches.Count > 1)
            {
                throw new InvalidOperationException("Found multiple matches when only one was expected for type '" + contract.Name + "'");
            }
            return GetInstance(matches[0]);
        }

        internal object GetInstance(Binding binding)
        {
            if (binding.HasInstance)
            {
                if (binding.Instance != null && _injected.Add(binding.Instance))
                {
                    Inject(binding.Instance);
                }
                return binding.Instance;
            }
            object instance;
            if (binding.Single && _singletons.TryGetValue(binding.Concrete, out instance))
            {
                return instance;
            }
            instance = Instantiate(binding.Concrete);
            if (binding.Single)
            {
                _singletons[binding.Concrete] = instance;
            }
            return instance;
        }

        object Instantiate(Type concrete)
        {
            var constructors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                              ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).First();
            // A cycle of constructor dependencies recurses through Resolve and Instantiate here
            // until the stack overflows, whereas Zenject stops it with a circular dependency
            // error.
            var args = ParameterInfos(constructor)
                .Select(p => Resolve(p.MemberType, concrete, p.Optional, p.DefaultValue))
                .ToArray();
            var instance = constructor.Invoke(args);
            _injected.Add(instance);
            Inject(instance);
            return instance;
        }

        void Inject(object instance)
        {
            var hierarchy = new List<Type>();
            for (var type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                hierarchy.Insert(0, type);
            }
            var concrete = instance.GetType();
            foreach (var type in hierarchy)
            {
                foreach (var member in MemberInfos(type))
                {
                    member.Setter(instance, Resolve(member.MemberType, concrete, member.Optional, member.DefaultValue));
                }
            }
            foreach (var type in hierarchy)
            {
                foreach (var method in MethodInfos(type))
                {
                    var args = method.InjectableInfo.Select(p => Resolve(p.MemberType, concrete, p.Optional, p.DefaultValue)).ToArray();
                    method.MethodInfo.Invoke(instance, args);
                }
            }
        }

        static List<InjectableInfo> ParameterInfos(MethodBase method)
        {
            return method.GetParameters()
                         .Select(p => new InjectableInfo(p.HasDefaultValue, p.Name, p.ParameterType, null, p.HasDefaultValue ? p.DefaultValue : null))
                         .ToList();
        }

        static IEnumerable<InjectableInfo> MemberInfos(Type type)
        {
            foreach (var field in type.GetFields(MemberFlags).Where(f => f.IsDefined(typeof(InjectAttribute), false)))
            {
                yield return new InjectableInfo(false, field.Name, field.FieldType, field.SetValue, null);
            }
            foreach (var property in type.GetProperties(MemberFlags).Where(p => p.IsDefined(typeof(InjectAttribute), false)))
            {
                yield return new InjectableInfo(false, property.Name, property.PropertyType, property.SetValue, null);
            }
        }

        static IEnumerable<PostInjectableInfo> MethodInfos(Type type)
        {
            return type.GetMethods(MemberFlags)
                       .Where(m => m.IsDefined(typeof(InjectAttribute), false))
                       .Select(m => new PostInjectableInfo(m, ParameterInfos(m)));
        }
    }

    public class BindingBinder
    {
        readonly DiContainer _container;
        readonly DiContainer.Binding _binding;

        internal BindingBinder(DiContainer container, DiContainer.Binding binding)
        {
            _container = container;
            _binding = binding;
        }

        public BindingBinder To<TConcrete>()
        {
            _binding.Concrete = typeof(TConcrete);
            return this;
        }

        public BindingBinder FromInstance(object instance)
        {
            _binding.Instance = instance;
            _binding.HasInstance = true;
            return this;
        }

        public BindingBinder AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        public BindingBinder WhenInjectedInto<T>()
        {
            _binding.WhenInjectedInto = typeof(T);
            return this;
        }

        // Builds the object (or injects the given instance) right away instead of on first use.
        public void NonLazy()
        {
            // Zenject defers non-lazy bindings until the container finishes installing, while this
            // stub builds at the moment NonLazy is called, so bindings added after it are not yet
            // visible to the object being built.
            _container.GetInstance(_binding);
        }
    }
}
