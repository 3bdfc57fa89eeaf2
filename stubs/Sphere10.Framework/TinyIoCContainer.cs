// Stand-in for Sphere10.Framework's TinyIoC: registrations by type and name, resolved through constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sphere10.Framework {
    public class TinyIoCContainer {
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();

        internal class Registration {
            public Type Implementation;
            public bool Singleton;
            public object Instance;
        }

        public class RegisterOptions {
            readonly Registration _registration;

            internal RegisterOptions(Registration registration) {
                _registration = registration;
            }

            public RegisterOptions AsSingleton() {
                lock (_registration) _registration.Singleton = true;
                return this;
            }

            public RegisterOptions AsMultiInstance() {
                lock (_registration) {
                    _registration.Singleton = false;
                    _registration.Instance = null;
                }
                return this;
            }
        }

        public void Register<T>(T instance) {
            Register(instance, string.Empty);
        }

        public void Register<T>(T instance, string name) {
            Add(typeof(T), name, new Registration { Instance = instance, Singleton = true });
        }

        public RegisterOptions Register<TInterface, TClass>() where TClass : class, TInterface {
            var registration = new Registration { Implementation = typeof(TClass), Singleton = true };
            Add(typeof(TInterface), string.Empty, registration);
            return new RegisterOptions(registration);
        }

        public T Resolve<T>() {
            return (T)Resolve(typeof(T), string.Empty);
        }

        public T Resolve<T>(string name) {
            return (T)Resolve(typeof(T), name);
        }

        void Add(Type type, string name, Registration registration) {
            lock (_registrations) _registrations[(type, name)] = registration;
        }

        Registration Find(Type type, string name) {
            lock (_registrations) return _registrations.TryGetValue((type, name), out var registration) ? registration : null;
        }

        object Resolve(Type type, string name) {
            var registration = Find(type, name);
            if (registration == null) {
                // A name without its own registration throws InvalidOperationException here;
                // TinyIoC by default retries a failed named resolution without the name, and
                // reports failures as TinyIoCResolutionException.
                if (name != string.Empty || !IsConstructable(type))
                    throw new InvalidOperationException(string.Format("Unable to resolve type: {0}{1}", type.FullName, name == string.Empty ? string.Empty : " named '" + name + "'"));
                return Build(type);
            }
            if (registration.Instance != null)
                return registration.Instance;
            if (!registration.Singleton)
                return Build(registration.Implementation);
            lock (registration)
                return registration.Instance ?? (registration.Instance = Build(registration.Implementation));
        }

        bool CanResolve(Type type) {
            return Find(type, string.Empty) != null || (IsConstructable(type) && FindConstructor(type) != null);
        }

        static bool IsConstructable(Type type) {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        ConstructorInfo FindConstructor(Type type) {
            return type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
        }

        object Build(Type type) {
            var constructor = FindConstructor(type);
            if (constructor == null)
                throw new InvalidOperationException(string.Format("Unable to resolve type: {0} (no constructor whose parameters can all be resolved)", type.FullName));
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, string.Empty)).ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
