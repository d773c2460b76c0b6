using System;
using System.IO;
using System.Reflection;

namespace ReminderSystem.EmbeddedResources
{
    /// <summary>
    /// Serves manifest resources from an assembly carried inside this one as an embedded resource
    /// whose name equals this assembly's simple name.
    /// </summary>
    class EmbeddedResourceResolver
    {
        static readonly Assembly embeddedAssembly;

        /// <summary>
        /// Runs once per AppDomain. If no resource has a matching name, embeddedAssembly stays null
        /// and the resolver returns null for every request.
        /// </summary>
        static EmbeddedResourceResolver()
        {
            if (embeddedAssembly == null)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                String resourceName = executingAssembly.GetName().Name;
                foreach (var name in executingAssembly.GetManifestResourceNames())
                {
                    if (resourceName == name)
                    {
                        Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                        Byte[] assemblyData = StreamHelper.ReadStream(resourceStream);
                        embeddedAssembly = Assembly.Load(assemblyData);
                        return;
                    }
                }
            }
        }

        internal static void RegisterResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
        }

        /// <summary>
        /// Returns the embedded assembly only when it lists a resource with exactly the requested
        /// name. Otherwise it returns null and normal lookup continues.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (embeddedAssembly != null)
            {
                foreach (var name in embeddedAssembly.GetManifestResourceNames())
                {
                    if (name == args.Name)
                    {
                        return embeddedAssembly;
                    }
                }
                return null;
            }
            return embeddedAssembly;
        }
    }
}
