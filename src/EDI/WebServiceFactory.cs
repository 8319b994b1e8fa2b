/*
 * Creates service instances by scanning its own assembly for the first class assignable to T and
 * instantiating it through replaceable static delegates.
 */
using GlobaleDefinitionen;
using System;
using System.Linq;
using System.Reflection;

namespace Implementationen.EDI
{
    public class WebServiceFactory : IWebServiceFactory
    {
        public T CreateService<T>() where T : class
        {
            // With several matching classes the pick depends on the order GetTypes returns, which
            // is not guaranteed.
            Type type =
                GetType().Assembly.GetTypes().FirstOrDefault(x => typeof(T).IsAssignableFrom(x) && x.IsClass);

            if (type == null)
            {
                // Returns null when no class matches, leaving callers to handle it.
                return null;
            }
            return (T)_Create(type);
        }
        
        public T CreateService<T>(string url) where T : class
        {
            Type type =
                GetType().Assembly.GetTypes().FirstOrDefault(x => typeof(T).IsAssignableFrom(x) && x.IsClass);

            if (type == null)
            {
                return null;
            }
            // Needs a public constructor that accepts the url as its single argument.
            return (T)_CreateInstance(type, new object[] { url });
        }

        /// <summary>
        /// These are static fields, so replacing them affects every factory instance.
        /// </summary>
        internal static Func<Type, object> _Create = (type) => Activator.CreateInstance(type);
        internal static Func<Type, object[], object> _CreateInstance = (type, args) => Activator.CreateInstance(type, args);
    }
}
