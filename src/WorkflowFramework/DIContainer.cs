using System;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Creates the class that a key names.
    /// </summary>
    public static class DIContainer
    {
        /// <summary>
        /// Create the class whose full type name is the key, as T.
        /// </summary>
        public static T Resolve<T>(string key)
        {
            return (T)Activator.CreateInstance(Type.GetType(key, true));
        }
    }
}
