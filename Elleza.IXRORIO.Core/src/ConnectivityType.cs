/*
 * Description attributes give display text, which differs from the member name for Source, Rest
 * and ConnectivityLoss.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    public enum ConnectivityType
    {
        [Description("Equipment")]
        Source = 1,
        [Description("Command")]
        Command = 2,
        [Description("Cloud")]
        Rest = 3,
        [Description("Connectivity Loss")]
        ConnectivityLoss = 4,
        [Description("Automation")]
        Automation = 5
    }
}
