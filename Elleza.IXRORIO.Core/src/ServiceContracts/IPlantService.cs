/*
 * Declares the WCF REST contract for plants and for links between user groups and plants. The base
 * address serves GET, POST and PUT for plants, so those operations are told apart only by HTTP
 * method.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract]
    public interface IPlantService
    {

        #region Plants
        /// <summary>
        /// The empty template binds this GET to the service's base address.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<Plant> GetAllPlants();

        /// <summary>
        /// A single-segment GET; {id} arrives as a string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        Plant GetPlant(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        Plant CreatePlant(Plant instance);

        /// <summary>
        /// Shares the empty template with GetAllPlants and CreatePlant; only the PUT verb selects
        /// it.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdatePlant(Plant instance);

        #endregion

        #region Plants UserGroups
        /// <summary>
        /// A POST with a list of UserGroup_Plant as one bare body, answered with a single bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/UpdateUserGroupPlant/", Method = "POST")]
        bool UpdateUserGroupPlant(List<UserGroup_Plant> instance);


        [OperationContract]
        [WebGet(UriTemplate = "/GetAllUserGroupPlants")]
        List<UserGroup_Plant> GetAllUserGroupPlants();

        [OperationContract]
        [WebGet(UriTemplate = "/GetAllPlantsUser")]
        List<Plant> GetAllPlantsUser();






        #endregion
    }
}
