using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.Serialization
{
    /// <summary>
    /// Binds only the types a server payload may hold: this assembly's data contracts and the
    /// plain framework types and collections they are made of. Any other type is refused, so a
    /// tampered payload cannot make the binary formatter build an arbitrary type.
    /// </summary>
    public sealed class PayloadBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in server payload: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed))
            {
                return false;
            }
            if (type.Assembly == typeof(PayloadBinder).Assembly)
            {
                return true;
            }
            if (type.Assembly != typeof(object).Assembly)
            {
                return false;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid)
                || (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                || typeof(StringComparer).IsAssignableFrom(type) || type == typeof(System.Globalization.CompareInfo);
        }
    }
}
