/*
 * Declares lookups for availability, from a URL or from XML text, for a named element's result,
 * and a check whether a URL is an availability query.
 */
namespace Elleza.DX.Common.MTConnect
{
    public interface IMTConnectUtil
    {
        string GetAvailabilityValue(string p_sURL);

        string GetAvailabilityValueFromXml(string p_sXml );

        string GetResult(string p_URL, string p_ElementItem);

        bool IsAvailabilityQuery(string p_sURL);
    }
}
