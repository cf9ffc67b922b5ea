// Stand-in for the OPC UA SDK (Opc.Ua): node ids, values, attributes and nodes, with only the members the project calls.
using System;
using System.IO;
using System.Linq;

namespace Opc.Ua
{
    public enum IdType { Numeric, String, Guid, Opaque }

    public enum NodeClass { Unspecified = 0, Object = 1, Variable = 2, Method = 4 }

    /// <summary>
    /// A node id in the SDK's text form: "ns=2;s=/Channel/State", "i=85" (namespace 0 is left out).
    /// </summary>
    public class NodeId
    {
        private static readonly string[] s_arrPrefixes = { "i=", "s=", "g=", "b=" };

        public NodeId(object p_oIdentifier, ushort p_usNamespaceIndex = 0)
        {
            Identifier = p_oIdentifier;
            NamespaceIndex = p_usNamespaceIndex;
            IdType = p_oIdentifier is uint ? IdType.Numeric : p_oIdentifier is Guid ? IdType.Guid : p_oIdentifier is byte[] ? IdType.Opaque : IdType.String;
        }

        public ushort NamespaceIndex { get; }
        public IdType IdType { get; }
        public object Identifier { get; }

        public static NodeId Parse(string p_sText)
        {
            ushort usNamespace = 0;
            var sRest = p_sText ?? string.Empty;
            if (sRest.StartsWith("ns="))
            {
                int iEnd = sRest.IndexOf(';');
                usNamespace = ushort.Parse(sRest.Substring(3, iEnd - 3));
                sRest = sRest.Substring(iEnd + 1);
            }
            var sPrefix = sRest.Length < 2 ? sRest : sRest.Substring(0, 2);
            var sValue = sRest.Substring(sPrefix.Length);
            switch (Array.IndexOf(s_arrPrefixes, sPrefix))
            {
                case 0: return new NodeId(uint.Parse(sValue), usNamespace);
                case 1: return new NodeId(sValue, usNamespace);
                case 2: return new NodeId(Guid.Parse(sValue), usNamespace);
                case 3: return new NodeId(Convert.FromBase64String(sValue), usNamespace);
            }
            throw new ServiceResultException(StatusCodes.BadNodeIdInvalid, "Invalid node id: " + p_sText);
        }

        public override string ToString()
            => (NamespaceIndex == 0 ? string.Empty : "ns=" + NamespaceIndex + ";") + s_arrPrefixes[(int)IdType]
               + (Identifier is byte[] arrBytes ? Convert.ToBase64String(arrBytes) : Identifier.ToString());

        public override bool Equals(object p_oOther) => p_oOther is NodeId oOther && oOther.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();
    }

    public static class ObjectIds
    {
        public static readonly NodeId ObjectsFolder = new NodeId(85u);
    }

    public class LocalizedText
    {
        public LocalizedText(string p_sText) { Text = p_sText; }

        public string Text { get; }

        public static implicit operator LocalizedText(string p_sText) => new LocalizedText(p_sText);

        public override string ToString() => Text;
    }

    public struct StatusCode
    {
        public StatusCode(uint p_uiCode) { Code = p_uiCode; }

        public uint Code { get; }

        /// <summary>
        /// Any code but Good prints as hex in the stub: BadNodeIdUnknown gives "0x80340000". The
        /// SDK's StatusCode prints the symbolic name for a known code.
        /// </summary>
        public override string ToString() => Code == StatusCodes.Good ? "Good" : string.Format("0x{0:X8}", Code);
    }

    public static class StatusCodes
    {
        public const uint Good = 0;
        public const uint BadCertificateUntrusted = 0x801A0000;
        public const uint BadNodeIdInvalid = 0x80330000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadMethodInvalid = 0x80750000;
        public const uint BadNotConnected = 0x808A0000;
    }

    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint p_uiStatusCode, string p_sMessage) : base(p_sMessage)
        {
            StatusCode = p_uiStatusCode;
        }

        public uint StatusCode { get; }
    }

    /// <summary>
    /// Attribute ids; GetBrowseName gives a constant's name ("Value" for 13).
    /// </summary>
    public static class Attributes
    {
        public const uint NodeId = 1;
        public const uint NodeClass = 2;
        public const uint BrowseName = 3;
        public const uint DisplayName = 4;
        public const uint Value = 13;
        public const uint DataType = 14;

        public static string GetBrowseName(uint p_uiAttributeId)
            => typeof(Attributes).GetFields().FirstOrDefault(x => (uint)x.GetValue(null) == p_uiAttributeId)?.Name;
    }

    public class DataValue
    {
        public DataValue()
        {
        }

        public DataValue(object p_oValue)
        {
            Value = p_oValue;
            SourceTimestamp = ServerTimestamp = DateTime.UtcNow;
        }

        public object Value { get; set; }
        public StatusCode StatusCode { get; set; }
        public DateTime SourceTimestamp { get; set; }
        public ushort SourcePicoseconds { get; set; }
        public DateTime ServerTimestamp { get; set; }
        public ushort ServerPicoseconds { get; set; }

        /// <summary>
        /// The value as text; arrays read "{a|b|c}" as the SDK writes them.
        /// </summary>
        public override string ToString()
            => Value is Array arrValues ? "{" + string.Join("|", arrValues.Cast<object>()) + "}" : Value?.ToString();
    }

    public class ExtensionObject
    {
        public ExtensionObject(object p_oBody) { Body = p_oBody; }

        public object Body { get; }
    }

    public class MonitoredItemNotification
    {
        public DataValue Value { get; set; }
    }

    public interface INode
    {
        NodeId NodeId { get; }
        NodeClass NodeClass { get; }
        LocalizedText DisplayName { get; }
    }

    /// <summary>
    /// A node of an in-process server: variables hold a value, methods a delegate.
    /// </summary>
    public class Node : INode
    {
        public NodeId NodeId { get; internal set; }
        public NodeClass NodeClass { get; internal set; }
        public LocalizedText DisplayName { get; internal set; }

        internal NodeId m_oParent;
        internal DataValue m_oValue;
        internal Func<object[], object> m_fMethod;
    }

    public class ObjectNode : Node
    {
    }

    public static class Utils
    {
        private static string s_sTraceFile;

        /// <summary>
        /// Client trace lines (connects, disconnects) go to this file from now on.
        /// </summary>
        public static void SetTraceLog(string p_sFilePath, bool p_bDeleteExisting)
        {
            s_sTraceFile = p_sFilePath;
            if (p_bDeleteExisting && File.Exists(p_sFilePath))
                File.Delete(p_sFilePath);
        }

        internal static void Trace(string p_sMessage)
        {
            try
            {
                if (s_sTraceFile == null)
                    return;
                var sFolder = Path.GetDirectoryName(Path.GetFullPath(s_sTraceFile));
                Directory.CreateDirectory(sFolder);
                File.AppendAllText(s_sTraceFile, DateTime.Now.ToString("s") + " " + p_sMessage + Environment.NewLine);
            }
            catch (IOException)
            {
                // tracing never stops the client
            }
        }
    }
}
