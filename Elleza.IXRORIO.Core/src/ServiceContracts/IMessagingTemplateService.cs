/*
 * Declares the WCF web contract for messaging templates and their aliases. It fetches templates
 * and aliases in several filtered forms, lists the users and channels linked to aliases, creates,
 * updates and looks up templates, manages aliases, and sends a templated message to a user.
 * Several operations share the empty template, so the HTTP method alone separates listing (GET),
 * creating (POST) and updating (PUT).
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts {

    [ServiceContract]
    public interface IMessagingTemplateService {

        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<MessagingTemplate> GetAllMessagingTemplates();

        [OperationContract]
        [WebGet(UriTemplate = "GetAllMessagingTemplatesForAssignments")]
        List<MessagingTemplate> GetAllMessagingTemplatesForAssignments();

        [OperationContract]
        [WebGet(UriTemplate = "GetAliases")]
        IEnumerable<MessagingTemplateAlias> GetAliases();

        [OperationContract]
        [WebGet(UriTemplate = "GetAliasesForAssignments")]
        IEnumerable<MessagingTemplateAlias> GetAliasesForAssignments();


        [OperationContract]
        [WebGet(UriTemplate = "GetAliasesWithUsers")]
        IEnumerable<MessagingTemplateAlias> GetAliasesWithUsers();


        [OperationContract]
        [WebGet(UriTemplate = "GetAliasesWithTeamsChannels")]
        IEnumerable<MessagingTemplateAlias> GetAliasesWithTeamsChannels();

        [OperationContract]
        [WebGet(UriTemplate = "GetAllAliasUsers")]
        IEnumerable<MessagingTemplateAlias_User> GetAllAliasUsers();


        [OperationContract]
        [WebGet(UriTemplate = "GetAllAliasTeamsChannels")]
        IEnumerable<MessagingTemplateAlias_TeamsChannel> GetAllAliasTeamsChannels();

        [OperationContract]
        [WebInvoke(UriTemplate = "ManageMessagingAlias", Method = "PUT")]
        int ManageAlias(MessagingTemplateAlias p_alias);

        [OperationContract]
        [WebGet(UriTemplate = "GetAllMessagingTemplatesSync")]
        List<MessagingTemplate> GetAllMessagingTemplatesSync();

        [OperationContract]
        [WebGet(UriTemplate = "GetAllEmailTemplatesSync")]
        List<EmailTemplate> GetAllEmailTemplatesSync();

        /// <summary>
        /// {id} matches any single path segment. A GET to a literal route above, such as
        /// GetAliases, goes to that operation, and only other single-segment paths reach this one,
        /// with the segment passed as id.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        MessagingTemplate GetMessagingTemplate(string id);

        /// <summary>
        /// The alias name is a lone string with no path variable, so it is sent as the POST body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetMessagingTemplateByAliasName", Method = "POST")]
        MessagingTemplate GetMessagingTemplateByAliasName(string p_aliasName);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        MessagingTemplate CreateMessagingTemplate(MessagingTemplate instance);


        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateMessagingTemplate(MessagingTemplate instance);

        /// <summary>
        /// Wrapped body style is needed because this operation takes seven body parameters. WCF's
        /// default bare style allows only one, so each argument is sent as a named member of a
        /// single wrapping element.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "SendUserMessage", Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool SendUserMessage(User instance, string password, MessagingTemplateNames templateName, string accountNmber, string acctPassword, string weServerURL, bool p_sendMarketing);
    }
}
