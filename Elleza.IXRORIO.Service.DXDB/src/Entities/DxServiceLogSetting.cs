/*
 * Holds one equipment's log settings row: an equipment id and name, nine further integer settings,
 * and an MTC host name. Equals, GetHashCode and ToString each cover all twelve fields, and Clone
 * copies them shallowly.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("DxServiceLogSetting")]
    public class DxServiceLogSetting : ICloneable
    {
        public int equipmentId { get; set; }
        public string equipmentName { get; set; }
        public int expression { get; set; }
        public int info { get; set; }
        public int polling { get; set; }
        public int messaging { get; set; }
        public int script { get; set; }
        public int error { get; set; }
        public int verbose { get; set; }
        public int requestLogs { get; set; }
        public string MTCHost { get; set; }
        public int requestMTCFiles { get; set; }

        /// <summary>
        /// Every one of the twelve fields must match, strings by ordinal comparison; a null
        /// argument or another type yields false. A copy made by Clone and left unchanged therefore
        /// compares equal to its source.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as DxServiceLogSetting;
            if ( a != null )
            {
                return (a.equipmentId == this.equipmentId &&
                    a.equipmentName == this.equipmentName &&
                    a.expression == this.expression &&
                    a.info == this.info &&
                    a.polling == this.polling &&
                    a.messaging == this.messaging &&
                    a.script == this.script &&
                    a.error == this.error &&
                    a.verbose == this.verbose &&
                    a.requestLogs == this.requestLogs &&
                    a.MTCHost == this.MTCHost &&
                    a.requestMTCFiles == this.requestMTCFiles);                    
            }
            return false;            
        }

        /// <summary>
        /// Since int.GetHashCode returns the value itself, the int part is a plain XOR: equipmentId
        /// 7 with every other int 0 gives 7, while info 1 and polling 1 cancel to 0, the same as
        /// both being 0.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the int fields means two settings that swap equal values between, say, info
            // and polling hash alike; a null equipmentName or MTCHost adds 0.
            return (equipmentId.GetHashCode() ^
                    (equipmentName != null ? equipmentName.GetHashCode() : 0) ^
                    expression.GetHashCode() ^
                    info.GetHashCode() ^
                    polling.GetHashCode() ^
                    messaging.GetHashCode() ^
                    script.GetHashCode() ^
                    error.GetHashCode() ^
                    verbose.GetHashCode() ^
                    requestLogs.GetHashCode() ^
                    (MTCHost != null ? MTCHost.GetHashCode() : 0) ^ 
                    requestMTCFiles.GetHashCode());
        }

        /// <summary>
        /// Builds a single line listing all twelve fields; a null equipmentName or MTCHost appears
        /// as empty text, since string concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return "EquipmentId:" + equipmentId.ToString() +
                " EquipmentName:" + equipmentName +
                " Expression:" + expression.ToString() +
                " Info:" + info.ToString() +
                " Polling:" + polling.ToString() +
                " Messaging:" + messaging.ToString() +
                " Script:" + script.ToString() +
                " Error:" + error.ToString() +
                " Verbose: " + verbose.ToString() +
                " RequestLogs:" + requestLogs.ToString() +
                " MTCHost: " + MTCHost + 
                " RequestMTCFiles: " + requestMTCFiles.ToString();
        }

        /// <summary>
        /// Shallow copy; every field is an int or an immutable string, so the clone is independent
        /// of the original.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
