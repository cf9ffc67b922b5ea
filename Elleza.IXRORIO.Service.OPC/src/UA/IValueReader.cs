/*
 * Declares two generic methods mapping a value and index, optionally with extra info, to a string.
 */
namespace Elleza.IXRORIO.Service.OPC.UA {
    public interface IValueReader {
        string ReadValueAsString<T>(T p_Value, int p_nIndex);
        string ReadValueAsString<T,U>(T p_Value,U p_Info, int p_nIndex);
    }

}
