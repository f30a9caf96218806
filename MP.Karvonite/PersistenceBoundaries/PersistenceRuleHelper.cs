/*
 * Uses reflection to decide whether a type, field or property can be persisted, and returns a
 * reject-reason enum in which None means accepted. The field and property checks reduce arrays,
 * generic dictionaries and list-like generic collections to their element, key, value or item
 * types, and judge those with IsTypeSupported in the DataMember context; any other member type is
 * judged directly. CanBePersistentType uses the Type context instead, which also rejects enums and
 * predefined types. System types are recognized by their assembly's file name or company
 * attribute. The only state is two static read-only generic type definitions, which the interface
 * matching compares against.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    
    internal static class PersistenceRuleHelper {
        
        /// <summary>
        /// Selects instance members of any visibility that are declared on the type itself, so
        /// inherited and static members are left out.
        /// </summary>
        internal const BindingFlags bindingFlagsForDeclaredDataMember = (BindingFlags.DeclaredOnly | 
                (BindingFlags.Instance | 
                (BindingFlags.Public | BindingFlags.NonPublic)));
        
        private static readonly Type genericCollectionType = typeof(ICollection<>);

        /// <summary>
        /// Its FullName ends in "`2" and is matched by the same namespace-plus-name comparison as
        /// the collection definition.
        /// </summary>
        private static readonly Type genericDictionaryType = typeof(IDictionary<,>);

        /// <summary>
        /// Only types that implement the non-generic IList are checked, so a collection that
        /// implements only ICollection&lt;T&gt; returns false.
        /// </summary>
        private static bool IsCollection(Type type, out Type itemType) {
            // Stays null unless a matching interface is found, and that null is what makes the
            // method return false.
            Type collectionInterface = null;
            itemType = null;
            Type[] interfaces = type.GetInterfaces();
            if ((Array.IndexOf(interfaces, typeof(global::System.Collections.IList)) >= 0)) {
                // The first match in GetInterfaces order wins, so a type implementing
                // ICollection<T> for more than one T gets whichever one reflection lists first.
                for (int i = 0; (i < interfaces.Length); i = (i + 1)) {
                    Type interfaceType = interfaces[i];
                    // Compares the open generic name, such as
                    // "System.Collections.Generic.ICollection`1", because a closed interface type
                    // never equals typeof(ICollection<>).
                    if (((interfaceType.Assembly == PersistenceRuleHelper.genericCollectionType.Assembly) 
                                && ((((interfaceType.Namespace + ".") + interfaceType.Name)) == PersistenceRuleHelper.genericCollectionType.FullName)))
                    {
                        collectionInterface = interfaceType;
                        break;
                    }
                }
            }
            if ((collectionInterface != null)) {
                Type[] genericArguments = collectionInterface.GetGenericArguments();
                // The interface has one generic argument, so for List<int> the item type is int.
                itemType = genericArguments[0];
            }
            return (collectionInterface != null);
        }
        
        /// <summary>
        /// Unlike IsCollection there is no IList gate. A member declared as the
        /// IDictionary&lt;,&gt; interface itself does not match, because GetInterfaces does not
        /// return the type itself; such a member is later rejected as an interface.
        /// </summary>
        private static bool IsDictionary(Type type, out Type keyType, out Type valueType) {
            Type dictionaryInterface = null;
            keyType = null;
            valueType = null;
            Type[] interfaces = type.GetInterfaces();
            for (int i = 0; (i < interfaces.Length); i = (i + 1)) {
                Type interfaceType = interfaces[i];
                if (((interfaceType.Assembly == PersistenceRuleHelper.genericDictionaryType.Assembly) 
                            && ((((interfaceType.Namespace + ".") + interfaceType.Name)) == PersistenceRuleHelper.genericDictionaryType.FullName)))
                {
                    dictionaryInterface = interfaceType;
                    break;
                }
            }
            if ((dictionaryInterface != null)) {
                Type[] genericArguments = dictionaryInterface.GetGenericArguments();
                // For Dictionary<string, int> the key type is string and the value type is int.
                keyType = genericArguments[0];
                valueType = genericArguments[1];
            }
            return (dictionaryInterface != null);
        }
        
        /// <summary>
        /// The caller must pass an array type; GetElementType returns null for other types, and
        /// then this line throws.
        /// </summary>
        private static bool IsJaggedArray(Type type) {
            return type.GetElementType().IsArray;
        }
        
        private static bool IsMultidimensionalArray(Type type) {
            // int[,] has rank 2 and is rejected; int[] has rank 1 and passes.
            return (type.GetArrayRank() > 1);
        }
        
        /// <summary>
        /// The checks run in order and the first failure wins. Arrays must be one-dimensional with
        /// a supported element type. Generic dictionaries and collections are judged only by their
        /// key, value or item types.
        /// </summary>
        internal static PersistentFieldRejectReason CanBePersistentField(FieldInfo fieldInfo, out Type itemType) {
            // Set only when the rejection comes from an element, key, value or item type, so the
            // caller can report which inner type failed.
            itemType = null;
            if (fieldInfo.IsLiteral)
            {
                return PersistentFieldRejectReason.Literal;
            }
            if (fieldInfo.IsStatic)
            {
                return PersistentFieldRejectReason.Static;
            }
            // An array that passes these checks is not generic, so it falls through to the final
            // IsTypeSupported call with the array type itself, where the IsArray clause stands in
            // for a default constructor.
            if (fieldInfo.FieldType.IsArray)
            {
                if (IsMultidimensionalArray(fieldInfo.FieldType))
                {
                    return PersistentFieldRejectReason.MultidimensionalArray;
                }
                if (IsJaggedArray(fieldInfo.FieldType))
                {
                    return PersistentFieldRejectReason.JaggedArray;
                }
                if ((IsTypeSupported(fieldInfo.FieldType.GetElementType(), PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                {
                    itemType = fieldInfo.FieldType.GetElementType();
                    return PersistentFieldRejectReason.UnsupportedCollectionItemType;
                }
            }
            // A generic type that is neither a dictionary nor a list-like collection falls through
            // to IsTypeSupported, which rejects generic types.
            if (fieldInfo.FieldType.IsGenericType)
            {
                Type keyType;
                Type valueType;
                // The dictionary test runs first, so a type that implements both interfaces is
                // judged as a dictionary.
                if (IsDictionary(fieldInfo.FieldType, out keyType, out valueType))
                {
                    // The key is checked before the value, so when both are unsupported only the
                    // key is reported.
                    if ((IsTypeSupported(keyType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = keyType;
                        return PersistentFieldRejectReason.UnsupportedDictionaryKeyType;
                    }
                    if ((IsTypeSupported(valueType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = valueType;
                        return PersistentFieldRejectReason.UnsupportedDictionaryValueType;
                    }
                    // Returns without judging the generic type itself, so Dictionary<string, int>
                    // can be accepted even though IsTypeSupported rejects generic types.
                    return PersistentFieldRejectReason.None;
                }
                Type collectionItemType;
                if (IsCollection(fieldInfo.FieldType, out collectionItemType))
                {
                    if ((IsTypeSupported(collectionItemType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = collectionItemType;
                        return PersistentFieldRejectReason.UnsupportedCollectionItemType;
                    }
                    return PersistentFieldRejectReason.None;
                }
            }
            // Example: a public, non-nested class with a namespace and a parameterless constructor
            // passes every earlier step and returns None here.
            if ((IsTypeSupported(fieldInfo.FieldType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
            {
                return PersistentFieldRejectReason.UnsupportedType;
            }
            return PersistentFieldRejectReason.None;
        }
        
        /// <summary>
        /// Applies the same element, key, value and item rules as CanBePersistentField, after
        /// property-only checks for accessors and explicit interface names.
        /// </summary>
        internal static PersistentPropertyRejectReason CanBePersistentProperty(PropertyInfo propertyInfo, out Type itemType) {
            itemType = null;
            // Both a getter and a setter are required; either one may be non-public.
            if ((propertyInfo.CanWrite == false) 
                        || (propertyInfo.CanRead == false))
            {
                return PersistentPropertyRejectReason.ReadOnly;
            }
            // GetGetMethod(true) and GetSetMethod(true) include non-public accessors, and the
            // property counts as static if either accessor is static.
            if ((((propertyInfo.CanRead && propertyInfo.GetGetMethod(true).IsStatic)) 
                        || ((propertyInfo.CanWrite && propertyInfo.GetSetMethod(true).IsStatic))))
            {
                return PersistentPropertyRejectReason.Static;
            }
            // Explicit interface implementations have dotted names, such as "IFoo.Bar".
            if (propertyInfo.Name.Contains("."))
            {
                return PersistentPropertyRejectReason.ExplicitInterfaceMember;
            }
            // The same array rules as fields apply, and an array that passes them falls through to
            // the final type check.
            if (propertyInfo.PropertyType.IsArray)
            {
                if (IsMultidimensionalArray(propertyInfo.PropertyType))
                {
                    return PersistentPropertyRejectReason.MultidimensionalArray;
                }
                if (IsJaggedArray(propertyInfo.PropertyType))
                {
                    return PersistentPropertyRejectReason.JaggedArray;
                }
                if ((IsTypeSupported(propertyInfo.PropertyType.GetElementType(), PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                {
                    itemType = propertyInfo.PropertyType.GetElementType();
                    return PersistentPropertyRejectReason.UnsupportedCollectionItemType;
                }
            }
            if (propertyInfo.PropertyType.IsGenericType) {
                Type keyType;
                Type valueType;
                // The dictionary and collection branches mirror the field version, including
                // returning None without judging the generic container type.
                if (IsDictionary(propertyInfo.PropertyType, out keyType, out valueType))
                {
                    if ((IsTypeSupported(keyType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = keyType;
                        return PersistentPropertyRejectReason.UnsupportedDictionaryKeyType;
                    }
                    if ((IsTypeSupported(valueType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = valueType;
                        return PersistentPropertyRejectReason.UnsupportedDictionaryValueType;
                    }
                    return PersistentPropertyRejectReason.None;
                }
                Type collectionItemType;
                if (IsCollection(propertyInfo.PropertyType, out collectionItemType)) {
                    if ((IsTypeSupported(collectionItemType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None))
                    {
                        itemType = collectionItemType;
                        return PersistentPropertyRejectReason.UnsupportedCollectionItemType;
                    }
                    return PersistentPropertyRejectReason.None;
                }
            }
            // Reached for non-generic types and for generic types that are neither dictionaries
            // nor collections; the latter are rejected as GenericType.
            if ((IsTypeSupported(propertyInfo.PropertyType, PersistenceRuleContext.DataMember) 
                        != PersistentTypeRejectReason.None)) {
                return PersistentPropertyRejectReason.UnsupportedType;
            }
            return PersistentPropertyRejectReason.None;
        }
        
        internal static PersistentTypeRejectReason CanBePersistentType(Type type) {
            // In the Type context enums and predefined types are rejected, although both are
            // accepted as member types.
            return IsTypeSupported(type, PersistenceRuleContext.Type);
        }
        
        internal static bool IsDelegate(Type type) {
            // True for Delegate itself and for every delegate type derived from it.
            return typeof(Delegate).IsAssignableFrom(type);
        }
        
        /// <summary>
        /// For reflection-only assemblies the attributes cannot be instantiated, so the company is
        /// matched against the attribute text instead.
        /// </summary>
        internal static bool IsSystemAssembly(Assembly assembly) {
            if (assembly.ReflectionOnly) {
                // The file name is compared case-insensitively, so "MSCORLIB.DLL" also matches.
                if ((string.Compare(System.IO.Path.GetFileName(assembly.Location), "mscorlib.dll", System.StringComparison.OrdinalIgnoreCase) == 0)) {
                    return true;
                }
                // Matches the attribute's text form, in which the company string follows the
                // opening parenthesis and quote.
                return ContainsCustomAttributeString(assembly, "AssemblyCompanyAttribute(\"Microsoft");
            }
            else {
                // Only the first AssemblyCompanyAttribute is checked. An assembly without one is
                // not a system assembly.
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // string.Contains is an ordinal, case-sensitive search, so the company text must
                // match exactly in case.
                return ((attributes.Length > 0)
                            && ((attributes[0] as AssemblyCompanyAttribute).Company.Contains("Microsoft")));
            }
        }
        
        internal static bool IsSystemType(Type type) {
            return IsSystemAssembly(type.Assembly);
        }
        
        /// <summary>
        /// The order matters. Predefined types return before the generic and nested checks, so a
        /// predefined type is accepted as a member even if it is generic. Enums are rejected only
        /// as top-level persistent types.
        /// </summary>
        internal static PersistentTypeRejectReason IsTypeSupported(Type type, PersistenceRuleContext context) {
            // Runs first, so interface types are rejected in both contexts, before any other rule
            // applies.
            if (type.IsInterface)
            {
                return PersistentTypeRejectReason.Interface;
            }
            // In the DataMember context enums continue to the later checks instead of being
            // rejected here.
            if ((type.IsEnum && (context == PersistenceRuleContext.Type)))
            {
                return PersistentTypeRejectReason.Enumeration;
            }
            if (IsDelegate(type))
            {
                return PersistentTypeRejectReason.Delegate;
            }
            if ((!(IsValidNamespace(type))))
            {
                return PersistentTypeRejectReason.InvalidNamespace;
            }
            // Non-public types from assemblies outside the system set are not rejected here and
            // continue to the later checks.
            if (((type.IsPublic == false) 
                        && IsSystemType(type)))
            {
                return PersistentTypeRejectReason.NonPublicSystemType;
            }
            // Runs before the generic, nested and constructor checks, so a predefined type never
            // reaches them.
            if (PredefinedTypes.IsPredefinedType(type))
            {
                if ((context == PersistenceRuleContext.Type))
                {
                    return PersistentTypeRejectReason.PredefinedType;
                }
                return PersistentTypeRejectReason.None;
            }
            // Checked before IsGenericType, so an open definition such as List<T> gets this more
            // specific reason instead of GenericType.
            if (type.ContainsGenericParameters)
            {
                return PersistentTypeRejectReason.ContainsGenericParameters;
            }
            if (type.IsGenericType)
            {
                return PersistentTypeRejectReason.GenericType;
            }
            // Any nested type is rejected, whether or not it is public.
            if (type.IsNested)
            {
                return PersistentTypeRejectReason.NestedType;
            }
            // C# static classes compile as abstract and sealed.
            if ((type.IsAbstract && type.IsSealed))
            {
                return PersistentTypeRejectReason.Static;
            }
            // Value types and arrays can be created without a parameterless constructor.
            bool hasDefaultConstructor = ((type.IsValueType 
                        || type.IsArray) 
                        || (PersistenceModelHelper.GetDefaultConstructor(type) != null));
            if ((hasDefaultConstructor == false))
            {
                return PersistentTypeRejectReason.NoDefaultConstructor;
            }
            return PersistentTypeRejectReason.None;
        }
        
        internal static bool IsValidNamespace(Type type) {
            // Excludes types with no namespace, and types whose namespace starts with "<".
            return (type.Namespace != null) 
                        && ((type.Namespace.StartsWith("<", StringComparison.OrdinalIgnoreCase) == false));
        }
        
        internal static bool ContainsCustomAttributeString(Assembly assembly, string text) {
            IList<CustomAttributeData> customAttributes = CustomAttributeData.GetCustomAttributes(assembly);
            // Null entries are skipped, and the first attribute whose text contains the search
            // string returns true.
            for (int i = 0; (i < customAttributes.Count); i++)
            {
                if ((customAttributes[i] != null))
                {
                    // CustomAttributeData.ToString gives the attribute name followed by its
                    // constructor arguments in brackets, and the substring match is
                    // case-sensitive.
                    if (customAttributes[i].ToString().Contains(text))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
