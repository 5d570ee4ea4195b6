// Stand-in for Ninject and Ninject.Web.Common, which NuGet does not serve here:
// only what src/App_Start/NinjectWebCommon.cs calls. The kernel is MVC's dependency resolver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IKernel : IDependencyResolver, IDisposable
    {
        Binding<T> Bind<T>();
    }

    public class Binding<T>
    {
        internal Func<IKernel, object> Create;

        public void To<TImplementation>() where TImplementation : T
        {
            Create = kernel => kernel.GetService(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            Create = kernel => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Func<IKernel, object>> bindings = new Dictionary<Type, Func<IKernel, object>>();

        public Binding<T> Bind<T>()
        {
            var binding = new Binding<T>();
            // A second Bind of the same type overwrites the first here, whereas Ninject keeps
            // every binding and GetServices yields them all.
            bindings[typeof(T)] = kernel => binding.Create(kernel);
            return binding;
        }

        // A bound type through its binding, a concrete class through its widest constructor, anything else null.
        public object GetService(Type type)
        {
            Func<IKernel, object> create;
            if (bindings.TryGetValue(type, out create))
                return create(this);
            if (!type.IsClass || type.IsAbstract)
                return null;
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return null;
            return constructor.Invoke(constructor.GetParameters().Select(p => GetService(p.ParameterType)).ToArray());
        }

        public IEnumerable<object> GetServices(Type type)
        {
            return bindings.ContainsKey(type) ? new[] { GetService(type) } : new object[0];
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel);
        }

        public void ShutDown()
        {
            if (kernel != null)
                kernel.Dispose();
            kernel = null;
        }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        /// <summary>
        /// Does nothing here; Ninject's module disposes objects scoped to a request when that
        /// request ends.
        /// </summary>
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }

    // Starts the modules bound to IHttpModule in the kernel.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            foreach (IHttpModule module in new Bootstrapper().Kernel.GetServices(typeof(IHttpModule)))
                module.Init(context);
        }

        public void Dispose() { }
    }

    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        /// <summary>
        /// Does nothing here; Ninject's module injects dependencies into each HttpApplication
        /// instance.
        /// </summary>
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }
}
