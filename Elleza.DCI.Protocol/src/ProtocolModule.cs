/*
 * Registers ProtocolHelper with Ninject as the one shared IProtocolHelper instance.
 */
using Ninject.Modules;

namespace Elleza.DCI.Protocol
{
    public class ProtocolModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IProtocolHelper>().To<ProtocolHelper>().InSingletonScope();
        }
    }
}
