/*
 * Declares the WCF REST contract for translations. It offers create, read and update of
 * Translation records at the base address, and read-only listings of resource strings, translation
 * bases, targets and definitions. It also updates a single definition, checks whether a
 * translation is assigned, and looks up the translation for the calling user. GET serves reads,
 * POST creates and PUT updates.
 */
namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface ITranslationService
    {
        [OperationContract]
        [WebGet(UriTemplate = "")]
        List<Translation> GetAllTranslations();

        [OperationContract]
        [WebGet(UriTemplate = "{id}")]
        Translation GetTranslation(string id);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "POST")]
        Translation CreateTranslation(Translation instance);

        [OperationContract]
        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateTranslation(Translation instance);

        [OperationContract]
        [WebGet(UriTemplate = "/rs/")]
        ResourceStringFile GetResourceStrings();

        [OperationContract]
        [WebGet(UriTemplate = "/resourcestrings/")]
        List<ResourceString> GetAllResourceStrings();

        /// <summary>
        /// The wrapped body style applies even with one parameter, so the TranslationDefinition
        /// must be sent nested under the parameter name instance rather than as the bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TranslationDefinition/", Method = "PUT", 
            BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateTranslationString(TranslationDefinition instance);
        
        /// <summary>
        /// WCF matches these route literals exactly as written here, independent of the method
        /// names.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/TrnaslationBase")]
        List<TranslationBase> GetAllTranslationBases();

        [OperationContract]
        [WebGet(UriTemplate = "/TranslatonTarget")]
        List<TranslationTarget> GetAllTranslationTargets();

        [OperationContract]
        [WebGet(UriTemplate = "/TranslationDefinition")]
        List<TranslationDefinition> GetAllTranslationDefinitions();

        [OperationContract]
        [WebGet(UriTemplate = "/TranslationAssigned/{id}")]
        bool IsTranslationAssigned(string id);

        
        /// <summary>
        /// This operation takes no id, so the URL does not choose the user; the implementation
        /// decides which translation is returned.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/User")]
        Translation GetTranslationForUser();
    }
}
