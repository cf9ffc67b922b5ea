using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Model to hold web reporting UI Elemetn setting from client
    /// </summary>
    [DataContract(Namespace = "")]
    public class WebReportingUIElementSetting : ICloneable
    {
        /// <summary>
        /// Gets or sets the type of the UI element.
        /// </summary>
        /// <value>
        /// The type of the UI element.
        /// </value>
        [DataMember(Order = 1)]
        public string UIElementType { get; set; }

        /// <summary>
        /// Gets or sets the transparency value.
        /// </summary>
        /// <value>
        /// The transparency value.
        /// </value>
        [DataMember(Order = 2)]
        public Byte? TransparencyValue { get; set; }

        /// <summary>
        /// Gets or sets the thickness value.
        /// </summary>
        /// <value>
        /// The thickness value.
        /// </value>
        [DataMember(Order = 3)]
        public Byte? ThicknessValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is solid; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Order = 4)]
        public Boolean? IsSolid { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        [DataMember(Order = 5)]
        public Double? Top { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        [DataMember(Order = 6)]
        public Double? Left { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DataMember(Order = 7)]
        public Double? Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DataMember(Order = 8)]
        public Double? Width { get; set; }

        /// <summary>
        /// Gets or sets the equipment identifier.
        /// </summary>
        /// <value>
        /// The equipment identifier.
        /// </value>
        [DataMember(Order = 9)]
        public Int32? EquipmentId { get; set; }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>
        /// The size of the font.
        /// </value>
        [DataMember(Order = 10)]
        public Byte? FontSize { get; set; }

        /// <summary>
        /// Gets or sets the text items.
        /// </summary>
        /// <value>
        /// The text items.
        /// </value>
        [DataMember(Order = 11)]
        public List<string> TextItems { get; set; }


        /// <summary>
        /// Gets or sets the custom variables.
        /// </summary>
        /// <value>
        /// The custom variables.
        /// </value>
        [DataMember(Order = 18)]
        public List<string> CustomVariables { get; set; }

        /// <summary>
        /// Gets or sets the type of the color.
        /// </summary>
        /// <value>
        /// The type of the color.
        /// </value>
        [DataMember(Order = 12)]
        public string ColorType { get; set; }

        /// <summary>
        /// Gets or sets the type of the shape.
        /// </summary>
        /// <value>
        /// The type of the shape.
        /// </value>
        [DataMember(Order = 13)]
        public string ShapeType { get; set; }

        /// <summary>
        /// Gets or sets the stroke dash.
        /// </summary>
        /// <value>
        /// The stroke dash.
        /// </value>
        [DataMember(Order = 14)]
        public List<double> StrokeDash { get; set; }

        /// <summary>
        /// Gets or sets the type of the background.
        /// </summary>
        /// <value>
        /// The type of the background.
        /// </value>
        [DataMember(Order = 15)]
        public string BackgroundType { get; set; }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        [DataMember(Order = 16)]
        public Double Angle { get; set; }

        /// <summary>
        /// Gets the points.
        /// </summary>
        /// <value>
        /// The points.
        /// </value>
        [DataMember(Order = 17)]
        public List<PolygonData> Points { get; set; }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone copies references, so TextItems, CustomVariables and StrokeDash stay
            // shared with the source list objects; adding to one of those lists on the clone also
            // changes the original. Only Points gets its own copy below.
            var clone = this.MemberwiseClone() as WebReportingUIElementSetting;
            // A null Points stays null on the clone; calling ConvertAll on null would throw.
            if (this.Points != null)
            {
                // Each PolygonData is cloned so moving a point on the clone leaves the source
                // shape unchanged. If a point's Clone returns some other type, "as" stores null in
                // that slot instead of throwing.
                clone.Points = this.Points.ConvertAll(x => x.Clone() as PolygonData);
            }
            // The result is typed object to satisfy ICloneable, so callers must cast it back to
            // WebReportingUIElementSetting.
            return clone;
        }
    }
}
