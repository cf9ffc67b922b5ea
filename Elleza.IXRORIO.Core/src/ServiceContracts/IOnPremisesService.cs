/*
 * Declares the WCF web contract for on-premises accounts: a ping check, heartbeat updates that
 * return a collection of accounts, and single or bulk account updates.
 */
using Elleza.IXRORIO.Core.DataContracts.Main;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IOnPremisesService {


        [OperationContract]
        [WebGet(UriTemplate = "/ping")]
        bool Ping();

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/heartbeat")]
        IEnumerable<AccountOnPremises> UpdateHeartBeats(IEnumerable<AccountOnPremises> p_accounts);

        /// <summary>
        /// The empty template binds this operation to the service base address itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "")]
        bool UpdateAccount(AccountOnPremises p_account);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/updateAccounts")]
        bool UpdateAccounts(IEnumerable<AccountOnPremises> p_accounts);
    }
}
