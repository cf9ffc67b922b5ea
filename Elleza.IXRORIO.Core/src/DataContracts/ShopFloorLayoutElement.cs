/*
 * Describes one item of ShopFloorLayoutSetting.ShopFloorLayoutItems: its kind, its placement by
 * Top, Left, Height, Width and Angle, its styling, a linked EquipmentId, text items and polygon
 * Points, each point a PolygonData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[DataContract(Namespace = "")]
	public class UIElementSetting
	{
		[DataMember(Order = 1)]
		public UIElementType UIElementType { get; set; }

		/// <summary>
		/// As a byte this holds only 0 to 255, and ThicknessValue and FontSize share that range.
		/// </summary>
		[DataMember(Order = 2)]
		public byte TransparencyValue { get; set; }

		[DataMember(Order = 3)]
		public byte ThicknessValue { get; set; }

		[DataMember(Order = 4)]
		public bool IsSolid { get; set; }

		[DataMember(Order = 5)]
		public double Top { get; set; }

		[DataMember(Order = 6)]
		public double Left { get; set; }

		[DataMember(Order = 7)]
		public double Height { get; set; }

		[DataMember(Order = 8)]
		public double Width { get; set; }

		[DataMember(Order = 9)]
		public int EquipmentId { get; set; }

		[DataMember(Order = 10)]
		public byte FontSize { get; set; }

		[DataMember(Order = 11)]
		public List<RTVColumns> TextItems { get; set; }

		/// <summary>
		/// Order 18 makes the serializer write this after Points (Order 17), even though it is
		/// declared here between Order 11 and 12.
		/// </summary>
		[DataMember(Order = 18)]
		public List<string> CustomVariables { get; set; }

		[DataMember(Order = 12)]
		public ColorType ColorType { get; set; }

		[DataMember(Order = 13)]
		public ShapeType ShapeType { get; set; }

		[DataMember(Order = 14)]
		public List<double> StrokeDash { get; set; }

		[DataMember(Order = 15)]
		public BackgroundType BackgroundType { get; set; }

		[DataMember(Order = 16)]
		public double Angle { get; set; }

		[DataMember(Order = 17)]
		public List<PolygonData> Points { get; set; }
	}

	public class PolygonData : System.ICloneable
	{
		public double X { get; set; }
		public double Y { get; set; }

		/// <summary>
		/// X and Y are both doubles, so MemberwiseClone yields a copy that is fully independent of
		/// the original.
		/// </summary>
		public object Clone() => this.MemberwiseClone();
	}
}
