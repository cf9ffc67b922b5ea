/*
 * Declares the WCF REST contract for managing Teams channel records. It provides list,
 * single-item, create, update and delete operations on /TeamsChannels, with the verb selecting the
 * action.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IExternalService
    {
        /// <summary>
        /// /TeamsChannels and /TeamsChannels/NoError return the same element type. The literal
        /// NoError segment is matched ahead of the {p_teamsChannelId} template.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/TeamsChannels")]
        List<TeamsChannel> GetTeamsChannels();

        [OperationContract]
        [WebGet(UriTemplate = "/TeamsChannels/NoError")]
        List<TeamsChannel> GetTeamsChannelsNoError();

        [OperationContract]
        [WebGet(UriTemplate = "/TeamsChannels/{p_teamsChannelId}")]
        TeamsChannel GetTeamsChannelById(string p_teamsChannelId);

        /// <summary>
        /// These operations fix JSON for both request and response. Operations without these
        /// settings use the endpoint's default format.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TeamsChannels", Method = "POST",
          RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool CreateTeamsChannel(TeamsChannel p_channel);

        [OperationContract]
        [WebInvoke(UriTemplate = "/TeamsChannels", Method = "PUT",
        RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateTeamsChannel(TeamsChannel p_channel);

        /// <summary>
        /// WrappedRequest means the body must be an object with a p_channel member, while the id
        /// comes from the path. The bool response is sent unwrapped.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TeamsChannels/{p_teamsChannelId}", BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "PUT",
        RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateTeamsChannelById(TeamsChannel p_channel, string p_teamsChannelId);

        /// <summary>
        /// DELETE here expects the channel in the request body rather than an id in the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TeamsChannels", Method = "DELETE")]
        bool DeleteTeamsChannel(TeamsChannel p_channel);


    }
}
