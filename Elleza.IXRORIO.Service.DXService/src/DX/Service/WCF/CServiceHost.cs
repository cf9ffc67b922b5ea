using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Elleza.DX.Service.WCF
{
    /// <summary>
    /// A ServiceHost for the service type T on one base address.
    /// </summary>
    public class CServiceHost<T> : ServiceHost
    {
        public CServiceHost(string p_sBaseAddress)
            : base(typeof(T), new Uri(p_sBaseAddress))
        {
        }

        /// <summary>
        /// When true, the host publishes its metadata on its base address (HTTP GET and a "mex" endpoint).
        /// </summary>
        public bool EnableMetadataExchange
        {
            get { return Description.Behaviors.Find<ServiceMetadataBehavior>() != null; }
            set
            {
                var oBehavior = Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (!value)
                {
                    if (oBehavior != null) Description.Behaviors.Remove(oBehavior);
                    return;
                }

                if (oBehavior == null)
                {
                    oBehavior = new ServiceMetadataBehavior();
                    Description.Behaviors.Add(oBehavior);
                }
                oBehavior.HttpGetEnabled = true;

                if (!Description.Endpoints.Any(e => e.Contract.ContractType == typeof(IMetadataExchange)))
                {
                    AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexHttpBinding(), "mex");
                }
            }
        }
    }
}
