namespace Elleza.IXRORIO.Core.ServiceContracts
{
    using Elleza.IXRORIO.Core.DataContracts.Tenants;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface ITranslationService
    {
        [WebGet(UriTemplate = "")]
        List<Translation> GetAllTranslations();

        [WebGet(UriTemplate = "{id}")]
        Translation GetTranslation(string id);

        [WebInvoke(UriTemplate = "", Method = "POST")]
        Translation CreateTranslation(Translation instance);

        [WebInvoke(UriTemplate = "", Method = "PUT")]
        bool UpdateTranslation(Translation instance);

        /// <summary>
        /// "/rs/" returns one ResourceStringFile, whereas "/resourcestrings/" below returns the
        /// individual entries.
        /// </summary>
        [WebGet(UriTemplate = "/rs/")]
        ResourceStringFile GetResourceStrings();

        [WebGet(UriTemplate = "/resourcestrings/")]
        List<ResourceString> GetAllResourceStrings();

        /// <summary>
        /// Wrapped style means the body must be an object keyed "instance" around the definition.
        /// </summary>
        [WebInvoke(UriTemplate = "/TranslationDefinition/", Method = "PUT", 
            BodyStyle = WebMessageBodyStyle.Wrapped)]
        bool UpdateTranslationString(TranslationDefinition instance);
        
        /// <summary>
        /// The template spellings here and on the next operation are part of the public URL, and
        /// clients must use them exactly as written.
        /// </summary>
        [WebGet(UriTemplate = "/TrnaslationBase")]
        List<TranslationBase> GetAllTranslationBases();

        [WebGet(UriTemplate = "/TranslatonTarget")]
        List<TranslationTarget> GetAllTranslationTargets();

        [WebGet(UriTemplate = "/TranslationDefinition")]
        List<TranslationDefinition> GetAllTranslationDefinitions();

        [WebGet(UriTemplate = "/TranslationAssigned/{id}")]
        bool IsTranslationAssigned(string id);

        
        /// <summary>
        /// Takes no argument, so which user applies comes from the request context.
        /// </summary>
        [WebGet(UriTemplate = "/User")]
        Translation GetTranslationForUser();
    }
}
