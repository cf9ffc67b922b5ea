using Elleza.IXRORIO.Core.DataContracts.Main;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IOnPremisesService {


        /// <summary>
        /// GET returning bool, usable as a reachability check.
        /// </summary>
        [WebGet(UriTemplate = "/ping")]
        bool Ping();

        /// <summary>
        /// Takes a batch of accounts and returns a collection of accounts, so one call can send and
        /// receive several.
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "/heartbeat")]
        IEnumerable<AccountOnPremises> UpdateHeartBeats(IEnumerable<AccountOnPremises> p_accounts);

        /// <summary>
        /// Empty template maps PUT on the root to a single account update; the batch form lives
        /// under "/updateAccounts".
        /// </summary>
        [WebInvoke(Method = "PUT", UriTemplate = "")]
        bool UpdateAccount(AccountOnPremises p_account);

        [WebInvoke(Method = "PUT", UriTemplate = "/updateAccounts")]
        bool UpdateAccounts(IEnumerable<AccountOnPremises> p_accounts);
    }
}
