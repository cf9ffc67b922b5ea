/*
 * Declares steps to load, validate, check, convert and save filter data; all but loading return a
 * bool.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;


namespace Elleza.IXRORIO.Core.ServiceContracts.Web
{
    public interface IConvertFilterDataManager
    {
        void GetDataToConvert();

        bool IsValidFilter();

        bool HasDataToConvert();

        bool ConvertData();

        bool SaveFilter();

    }
}
