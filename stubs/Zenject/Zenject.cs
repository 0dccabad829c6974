// Stand-in for Zenject (Extenject): the container that installers bind instances in and that injects [Inject]
// fields, then calls [Inject] methods; the scene context that runs the installers and injects the scene's objects.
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
        public object Id { get; set; }
    }

    public interface IInitializable
    {
        /// <summary>
        /// Nothing in this stub calls Initialize, whereas Zenject calls it after injection for
        /// instances bound as IInitializable.
        /// </summary>
        void Initialize();
    }

    public class DiContainer
    {
        private readonly Dictionary<(Type, object), object> instances = new Dictionary<(Type, object), object>();

        public DiContainer()
        {
            instances[(typeof(DiContainer), null)] = this;
        }

        public IdBinder BindInstance<TContract>(TContract instance)
        {
            instances[(typeof(TContract), null)] = instance;
            return new IdBinder(this, typeof(TContract));
        }

        public T Resolve<T>()
        {
            // An unbound type throws KeyNotFoundException here, where Zenject throws its own
            // ZenjectException.
            return (T)instances[(typeof(T), null)];
        }

        public void Inject(object injectable)
        {
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var types = new List<Type>();
            for (Type type = injectable.GetType(); type != null; type = type.BaseType) { types.Insert(0, type); }
            foreach (FieldInfo field in types.SelectMany(type => type.GetFields(members)))
            {
                var inject = field.GetCustomAttribute<InjectAttribute>();
                if (inject != null) { field.SetValue(injectable, instances[(field.FieldType, inject.Id)]); }
            }
            foreach (MethodInfo method in types.SelectMany(type => type.GetMethods(members)).Where(m => m.IsDefined(typeof(InjectAttribute))))
            {
                // [Inject] methods are called with no arguments here, so one with parameters
                // fails, while Zenject resolves and passes each parameter.
                method.Invoke(injectable, null);
            }
        }

        public Component InstantiateComponent(Type componentType, GameObject gameObject)
        {
            Component component = gameObject.AddComponent(componentType);
            Inject(component);
            return component;
        }

        public class IdBinder
        {
            private readonly DiContainer container;
            private readonly Type contract;

            internal IdBinder(DiContainer container, Type contract)
            {
                this.container = container;
                this.contract = contract;
            }

            public void WithId(object id)
            {
                container.instances[(contract, id)] = container.instances[(contract, null)];
                container.instances.Remove((contract, null));
            }
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers { get; } = new List<MonoInstaller>();
        public DiContainer Container { get; } = new DiContainer();

        public void Run()
        {
            foreach (MonoInstaller installer in Installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            GameObject.AllComponents().OfType<MonoBehaviour>().ToList().ForEach(Container.Inject);
        }
    }
}
