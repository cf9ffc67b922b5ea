/*
 * Holds one timestamped sample for one equipmentId. The readings are nullable, so a missing
 * reading stays null rather than reading as zero, and [Serializable] lets runtime serializers copy
 * every field.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts
{
	[Serializable]
	public class TMACChartData
	{
		public int TMACDataId { get; set; }
		public Nullable<int> hp { get; set; }
		/// <summary>
		/// feedrate and approachOn are byte?, so a present value lies between 0 and 255.
		/// </summary>
		public Nullable<byte> feedrate { get; set; }
		public Nullable<int> rpm { get; set; }
		public Nullable<int> coolant1 { get; set; }
		public Nullable<int> coolant2 { get; set; }
		public Nullable<int> coolant3 { get; set; }
		public Nullable<int> coolant4 { get; set; }
		public Nullable<byte> approachOn { get; set; }
		public Nullable<int> extreme { get; set; }
		public Nullable<int> wear { get; set; }
		public Nullable<int> uCut { get; set; }
		public Nullable<int> slopeHP { get; set; }
		public Nullable<int> accumulatedWork { get; set; }
		public Nullable<int> cuttingHP { get; set; }
		public int equipmentId { get; set; }
		public string equipmentName { get; set; }
		public string measurementSystem { get; set; }
		/// <summary>
		/// DateTimeOffset keeps the sample time's original UTC offset.
		/// </summary>
		public DateTimeOffset eventDate { get; set; }
		public Nullable<int> gainHP { get; set; }
	}
}
