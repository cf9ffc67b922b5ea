/*
 * Parameter value with an address, input type and boxed Value; each typed accessor returns null
 * unless DataType names its type.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakParameterValue : IParameterValue
	{
		public MazakParameterDataType DataType { get; set; }

		public MazakParameterInputType InputType { get; set; }

		public short Address { get; set; }

		public object Value { get; set; }

		/// <summary>
		/// A matching DataType unboxes Value directly, so the boxed object must be exactly that
		/// type; DataType TwoByteWithCode with a boxed short 5 gives ShortValue 5 and null from the
		/// other accessors.
		/// </summary>
		public byte? ByteValue => DataType == MazakParameterDataType.OneByteWithoutCode ? ((byte?)((byte)Value)) : null;

		public sbyte? SByteValue => DataType == MazakParameterDataType.OneByteWithCode ? ((sbyte?)((sbyte)Value)) : null;

		public ushort? UShortValue => DataType == MazakParameterDataType.TwoByteWithoutCode ? ((ushort?)((ushort)Value)) : null;

		public short? ShortValue => DataType == MazakParameterDataType.TwoByteWithCode ? ((short?)((short)Value)) : null;

		public int? IntValue => DataType == MazakParameterDataType.FourByteWithoutCode ? ((int?)((int)Value)) : null;

		public uint? UIntValue => DataType == MazakParameterDataType.FourByteWithCode ? ((uint?)((uint)Value)) : null;
	}
}
