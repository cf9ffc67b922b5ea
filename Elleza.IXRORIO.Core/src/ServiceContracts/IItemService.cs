/*
 * Declares the WCF web contract for item formats and item identifiers. It lists them all or by
 * item type, creates and updates formats, updates identifiers, and lists formats by part group and
 * all identifier strings. Reads use HTTP GET, and writes use POST or PUT with the instance in the
 * body.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IItemService {

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllItemFormats/")]
        List<ItemFormat> GetAllItemFormats();

        /// <summary>
        /// The item type comes from the {p_iItemType} path segment, which is why it is declared as
        /// a string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetItemFormatsByType/{p_iItemType}")]
        List<ItemFormat> GetItemFormatsByType(string p_iItemType);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CreateItemFormat")]
        ItemFormat CreateItemFormat(ItemFormat instance);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "UpdateItemFormat")]
        bool UpdateItemFormat(ItemFormat instance);

        /// <summary>
        /// The part group id is taken from the last path segment of the route.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPartNumberFormatsWithAssignedPartGroup/{p_sPartGroupId}")]
        List<ItemFormat> GetAllPartNumberFormatsWithAssignedPartGroup(string p_sPartGroupId);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllItemIdentifiers/")]
        List<ItemIdentifier> GetAllItemIdentifiers();

        [OperationContract]
        [WebGet(UriTemplate = "/GetItemIdentifiersByType/{p_iItemType}")]
        List<ItemIdentifier> GetItemIdentifiersByType(string p_iItemType);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "UpdateItemIdentifier")]
        bool UpdateItemIdentifier(ItemIdentifier instance);

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllIdentifiers/")]
        List<string> GetAllIdentifiers();


    }

}
