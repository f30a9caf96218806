namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.IO;
    using System.Reflection;
    
    internal static class PersistenceModelHelper {
        
        /// <summary>
        /// The model is the manifest resource named modelName in the assembly loaded by its simple
        /// name. A missing resource leaves a null stream, which PersistenceModel refuses with
        /// ArgumentNullException.
        /// </summary>
        internal static PersistenceModel CreatePersistenceModel(string modelName, string assemblyName) {
            Assembly assembly = Assembly.Load(assemblyName);
            using (Stream stream = assembly.GetManifestResourceStream(modelName)) {
                return new PersistenceModel(stream);
            }
        }
        
        /// <summary>
        /// A declared instance field, public or not; null when the type declares none by that name.
        /// </summary>
        internal static FieldInfo GetDeclaredField(Type type, string name) {
            return type.GetField(name, PersistenceRuleHelper.bindingFlagsForDeclaredDataMember);
        }
        
        internal static PropertyInfo GetDeclaredProperty(Type type, string name) {
            return type.GetProperty(name, PersistenceRuleHelper.bindingFlagsForDeclaredDataMember);
        }
        
        /// <summary>
        /// The parameterless instance constructor, public or not. Value types and arrays have none
        /// and give null.
        /// </summary>
        internal static ConstructorInfo GetDefaultConstructor(Type type) {
            return type.GetConstructor((BindingFlags.Instance | (BindingFlags.Public | BindingFlags.NonPublic)), null, Type.EmptyTypes, null);
        }
        
        /// <summary>
        /// The closed interface of openGenericInterface that the type implements, such as
        /// IDictionary&lt;string, int&gt; for IDictionary&lt;,&gt;; null when it implements none.
        /// </summary>
        internal static Type GetInterface(Type type, Type openGenericInterface) {
            Type[] interfaces = type.GetInterfaces();
            for (int i = 0; (i < interfaces.Length); i = (i + 1)) {
                if ((interfaces[i].IsGenericType 
                            && (interfaces[i].GetGenericTypeDefinition() == openGenericInterface))) {
                    return interfaces[i];
                }
            }
            return null;
        }
    }
}
