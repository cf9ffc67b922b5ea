/*
 * An item record: an int ID and ParentID, a data type, a Name, and a Number held as a string.
 */
namespace Elleza.DX.Common.WCF.DataContracts
{
    public interface IPredatorDataComposite
    {
        int ID { get; set; }

        int ParentID { get; set; }

        PredatorDataType DataType { get; set; }

        string Name { get; set; }

        string Number { get; set; }
    }
}
