// Stand-in for the host framework's ExposeServices and Dependency attributes, and for the host's part that
// honours them: registering the marked classes and creating components through the service provider.
using System;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Volo.Abp.DependencyInjection
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ExposeServicesAttribute : Attribute
    {
        public ExposeServicesAttribute(params Type[] serviceTypes)
        {
            ServiceTypes = serviceTypes;
        }

        public Type[] ServiceTypes { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyAttribute : Attribute
    {
        public bool ReplaceServices { get; set; }
    }

    public static class ExposedServicesExtensions
    {
        /// <summary>
        /// Registers every class of the assembly that carries ExposeServices, transient, under each type it
        /// exposes, replacing an earlier registration when Dependency(ReplaceServices = true). Components are
        /// then created through the service provider, so rendering an exposed type renders its class.
        /// </summary>
        public static IServiceCollection AddExposedServices(this IServiceCollection services, Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                ExposeServicesAttribute expose = type.GetCustomAttribute<ExposeServicesAttribute>();
                if (expose == null)
                {
                    continue;
                }

                bool replace = type.GetCustomAttribute<DependencyAttribute>()?.ReplaceServices == true;
                foreach (Type serviceType in expose.ServiceTypes)
                {
                    ServiceDescriptor descriptor = ServiceDescriptor.Transient(serviceType, type);
                    if (replace)
                    {
                        services.Replace(descriptor);
                    }
                    else
                    {
                        services.Add(descriptor);
                    }
                }
            }

            services.TryAddSingleton<IComponentActivator, ServiceProviderComponentActivator>();
            return services;
        }
    }

    /// <summary>
    /// Takes a component from the service provider, or creates it plainly when none is registered.
    /// </summary>
    public class ServiceProviderComponentActivator : IComponentActivator
    {
        private readonly IServiceProvider serviceProvider;

        public ServiceProviderComponentActivator(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public IComponent CreateInstance(Type componentType)
        {
            return (IComponent)(serviceProvider.GetService(componentType) ?? Activator.CreateInstance(componentType));
        }
    }
}
