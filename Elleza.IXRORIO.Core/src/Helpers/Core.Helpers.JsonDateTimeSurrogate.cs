/*
 * Customizes DataContractJsonSerializer through IDataContractSurrogate so that DateTime.MinValue
 * values inside a serialized collection are converted with ToUniversalTime before being written.
 * Types and deserialized objects pass through unchanged, and every import and custom-data hook
 * returns its input or null.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.Helpers
{
    public class JsonDateTimeSurrogate : IDataContractSurrogate
    {
        public Type GetDataContractType(Type type)
        {
            return type;
        }

        public object GetObjectToSerialize(object obj, Type targetType)
        {
            // Only a collection root is processed, and within it only the public DateTime
            // properties of its non-null elements. Nested collections and non-collection objects
            // are returned untouched.
            if (!(obj is IEnumerable))
            {
                return obj;
            }
            else
            {
                var enumerator = (obj as IEnumerable).GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        object value = enumerator.Current;

                        if (value == null)
                        {
                            continue;
                        }

                        foreach (PropertyInfo dateTimeProp in value.GetType().GetProperties().Where((PropertyInfo property) => property.PropertyType == typeof(DateTime) && (DateTime)property.GetValue(value, null) == DateTime.MinValue))
                        {
                            object item = value;
                            DateTime minValue = DateTime.MinValue;
                            // Replaces the MinValue in place on the element itself, which changes
                            // the caller's object. The new value has Utc kind, so the serializer
                            // writes it without a local offset.
                            dateTimeProp.SetValue(item, minValue.ToUniversalTime(), null);
                        }
                    }
                }
                finally
                {
                    // Disposes the enumerator even if a property read or write throws.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                return obj;
            }
        }

        public object GetDeserializedObject(object obj, Type targetType)
        {
            return obj;
        }

        public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
        {
            return null;
        }

        public object GetCustomDataToExport(Type clrType, Type dataContractType)
        {
            return null;
        }

        public void GetKnownCustomDataTypes(Collection<Type> customDataTypes)
        {
        }

        public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
        {
            return null;
        }

        public CodeTypeDeclaration ProcessImportedType(CodeTypeDeclaration typeDeclaration, CodeCompileUnit compileUnit)
        {
            return typeDeclaration;
        }
    }
}
