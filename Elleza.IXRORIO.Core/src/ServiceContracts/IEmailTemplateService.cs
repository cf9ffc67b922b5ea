/*
 * Declares the HTTP operations for email templates, their aliases and alias-user links, plus
 * sending a templated email to a user. Templates share the base address: GET lists them, POST
 * creates one and PUT updates one. Named literal paths cover aliases, synchronisation and lookup
 * by alias name.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Elleza.IXRORIO.Core.ServiceContracts
{
    [ServiceContract()]
    public interface IEmailTemplateService
    {
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<EmailTemplate> GetAllEmailTemplates();

        /// <summary>
        /// Literal templates such as GetAliases and GetAllAliasUsers take precedence over the {id}
        /// template, so GET GetAliases reaches this method instead of GetEmailTemplate.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetAliases")]
        IEnumerable<EmailTemplateAlias> GetAliases();

        [OperationContract]
        [WebGet(UriTemplate = "GetAllAliasUsers")]
        IEnumerable<EmailTemplateAlias_User> GetAllAliasUsers();

        /// <summary>
        /// The alias travels in the PUT body, and the method returns an int instead of the usual
        /// bool flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "ManageEmailAlias", Method = "PUT")]
        int ManageAlias(EmailTemplateAlias p_alias);

        [OperationContract]
        [WebGet(UriTemplate = "GetAllEmailTemplatesSync")]
        List<EmailTemplate> GetAllEmailTemplatesSync();

        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        EmailTemplate GetEmailTemplate(string id);

        /// <summary>
        /// POST is used for this lookup so that the alias name can be sent as the bare body rather
        /// than in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetEmailTemplateByAliasName", Method = "POST")]
        EmailTemplate GetEmailTemplateByAliasName(string p_aliasName);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        EmailTemplate CreateEmailTemplate(EmailTemplate instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateEmailTemplate(EmailTemplate instance);

        /// <summary>
        /// Wrapped style is required because all seven parameters come from the body, each as a
        /// named member of one request object; the template is chosen by a MessagingTemplateNames
        /// value.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "SendUserEmail", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool SendUserEmail(User instance, string password, MessagingTemplateNames templateName, string accountNmber, string acctPassword, string weServerURL, bool p_sendMarketing);
    }
}
