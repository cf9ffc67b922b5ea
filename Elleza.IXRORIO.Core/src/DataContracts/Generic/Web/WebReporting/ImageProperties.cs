/*
 * Holds optional image size and resolution values. Unset members stay null and are left out of the
 * serialized form.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    public class ImageProperties : System.ICloneable
    {
        [DataMember(EmitDefaultValue = false)]
        public double? Height { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? Width { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? PixelHeight { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? PixelWidth { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? DpiX { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? DpiY { get; set; }

        /// <summary>
        /// A shallow copy is enough here, since every member is a nullable value type.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
