/*
 * Reply handler of the Dornier manager. It filters messages to this loom, copies the carried
 * values into the locked variable entries, and raises the provider's change event when the
 * changed-variable list is non-empty afterwards.
 */
using System.Linq;
using Elleza.DX.Common.Dornier.Communication;
using Elleza.DX.Service.Communication;

namespace Elleza.IXRORIO.Service.DXService.Communication.Dornier
{
    public partial class DornierManager
    {
        /// <summary>
        /// Takes the values of a usable reply from this loom (its host and machine number) into
        /// the locked variables the message carries, and reports the changes.
        /// </summary>
        private void onMessageReceived(object p_oSender, IDornierMessage p_oMessage)
        {
            // Null, unusable or foreign replies change nothing, not even the last connected time.
            if (p_oMessage == null || !p_oMessage.IsUsable || p_oMessage.SourceIPAddress != m_sHost || p_oMessage.MachineNumber != m_machineNumber)
            {
                return;
            }

            lock (m_oChangedVariables.Variables)
            {
                // The list is cleared first, so the check at the end sees only entries added while
                // this message is applied.
                m_oChangedVariables.Variables.Clear();
            }

            CLockedVariableData[] arrLockedData;
            lock (m_lstLockedData)
            {
                // The snapshot is taken under the lock, and each assignment below takes the lock
                // again briefly; variables the message lacks keep their value.
                arrLockedData = m_lstLockedData.ToArray();
            }

            foreach (CLockedVariableData lockedData in arrLockedData)
            {
                string sValue;
                if (p_oMessage.TryGetValue(lockedData.VariableName, out sValue))
                {
                    lock (m_lstLockedData)
                    {
                        lockedData.CurrentValue = sValue;
                    }
                }
            }

            UpdateLastConnectedTime();
            lock (m_oChangedVariables)
            {
                if (m_oChangedVariables.Variables.Any())
                {
                    RaiseProviderVariableChangedEvent();
                }
            }
        }
    }
}
