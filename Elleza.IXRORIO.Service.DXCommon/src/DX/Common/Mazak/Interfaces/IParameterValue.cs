/*
 * One parameter read: its data type, input type, short address and an untyped Value, plus get-only
 * nullable byte, sbyte, ushort, short, int and uint accessors.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IParameterValue
    {
        MazakParameterDataType DataType {get;set;}

        MazakParameterInputType InputType {get;set;}

        short Address {get;set;}

        object Value {get;set;}

        byte? ByteValue {get;}

        sbyte? SByteValue {get;}

        ushort? UShortValue {get;}

        short? ShortValue {get;}

        int? IntValue {get;}

        uint? UIntValue {get;}
    }
}
