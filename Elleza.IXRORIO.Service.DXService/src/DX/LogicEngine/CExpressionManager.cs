/*
 * Ties one command's expressions to its sources and targets. Start subscribes to each source's
 * variable-change event; on a change, only the expressions whose formula or send strings name a
 * changed variable are re-evaluated, while Run evaluates all of them. Each evaluation checks the
 * licence, computes the formula through CExpression with values pulled from the sources, then
 * sends the true or false return to the targets of the matching provider. One lock serializes
 * Start, Stop, Run and change handling, so two evaluations of this manager never overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.LogicEngine;
using Elleza.DX.Service.Communication.Messaging;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Service.DXService.Communication;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DX.Service.Communication
{
    /// <summary>
    /// Runs one command's expressions. When a source reports changed variables, every expression
    /// that uses one of them (and that the equipment licence allows) is evaluated with the
    /// sources' values; when true, its TrueReturn (the send string, e.g.
    /// [PCSDB.CycleStart]{[Focas.program_name]}, with the variables in its parameters replaced by
    /// their values) is sent to the targets named by TrueTarget, or when TrueTarget is empty to
    /// the targets of the send string's provider; FalseReturn and FalseTarget likewise when
    /// false. An expression with a messaging template queues that template through the messaging
    /// targets.
    /// </summary>
    public class CExpressionManager : IPacedTaskThread, ICommunicationThreadSubject
    {
        /// <summary>
        /// A null list passed to the constructor becomes an empty one, so Run and the change
        /// handler simply do nothing.
        /// </summary>
        private readonly List<CExpressionWDC> m_lstExpressions;
        /// <summary>
        /// Sources both trigger evaluations through their change event and supply the values of
        /// variables.
        /// </summary>
        private readonly List<ACommObjectManager> m_lstSources;
        private readonly List<ACommObjectManager> m_lstTargets;
        private readonly string m_sCommandName;
        private readonly string m_sCommandGuid;
        /// <summary>
        /// Guards the subscription state and every evaluation; change events from different sources
        /// queue behind it.
        /// </summary>
        private readonly object m_oLock = new object();
        /// <summary>
        /// Prevents a second Start from subscribing the handler twice, which would evaluate each
        /// change twice.
        /// </summary>
        private bool m_bStarted;

        public CExpressionManager(List<CExpressionWDC> p_lstExpressions, List<ACommObjectManager> p_lstSources, List<ACommObjectManager> p_lstTargets, string p_sCommandName, string p_sCommandGuid)
        {
            m_lstExpressions = p_lstExpressions ?? new List<CExpressionWDC>();
            m_lstSources = p_lstSources;
            m_lstTargets = p_lstTargets;
            m_sCommandName = p_sCommandName;
            m_sCommandGuid = p_sCommandGuid;
        }

        /// <summary>
        /// Read at each evaluation, so a change applies from the next evaluation on.
        /// </summary>
        public LicenseType EquipmentLicense { get; set; }

        public event ThreadStateChangeEventHandler<ICommunicationThreadSubject, CThreadStateChangeArgs> StateChange;

        public void Start()
        {
            lock (m_oLock)
            {
                if (m_bStarted) { return; }
                foreach (ACommObjectManager oSource in m_lstSources)
                {
                    oSource.ProviderVariablesChanged += onProviderVariablesChanged;
                }
                m_bStarted = true;
            }
        }

        public void Stop()
        {
            lock (m_oLock)
            {
                // Runs even when not started; removing a handler that is not attached leaves a C#
                // event unchanged.
                foreach (ACommObjectManager oSource in m_lstSources)
                {
                    oSource.ProviderVariablesChanged -= onProviderVariablesChanged;
                }
                m_bStarted = false;
            }
        }

        /// <summary>
        /// Evaluates every expression once with the values the sources hold now.
        /// </summary>
        public void Run()
        {
            lock (m_oLock)
            {
                foreach (CExpressionWDC oExpression in m_lstExpressions)
                {
                    evaluate(oExpression);
                }
            }
        }

        public void Attach(ICommunicationThreadObserver p_oObserver)
        {
            StateChange += p_oObserver.StateChanged;
        }

        public void Detach(ICommunicationThreadObserver p_oObserver)
        {
            StateChange -= p_oObserver.StateChanged;
        }

        public void OnStateChange(CThreadStateChangeArgs p_e)
        {
            // Raises the event to every attached observer; with none attached nothing happens.
            StateChange?.Invoke(this, p_e);
        }

        private void onProviderVariablesChanged(object p_oSender, CProviderVariablesChangedArgs e)
        {
            // Built before taking the lock; names are trimmed and lower-cased so they match the
            // names variableNames gives, e.g. " Program_Name" matches "program_name".
            HashSet<string> hsChanged = new HashSet<string>(e.Variables.Variables.Select(v => formatName(v.VariableName)));
            lock (m_oLock)
            {
                foreach (CExpressionWDC oExpression in m_lstExpressions)
                {
                    // The names are re-derived from the expression texts on every event.
                    if (variableNames(oExpression).Overlaps(hsChanged))
                    {
                        evaluate(oExpression);
                    }
                }
            }
        }

        private void evaluate(CExpressionWDC p_oExpression)
        {
            try
            {
                // A refused expression is logged and skipped, with no send, template or alert.
                if (!SLicenseBroker.ValidateEquipmentExpressionLicense(p_oExpression, EquipmentLicense))
                {
                    DXLogger.Equipment($"Expression [{p_oExpression.ExpressionName}] is not allowed by the equipment licence [{EquipmentLicense}]", m_sCommandName, LogHelper.EquipmentAppenderType.Expression, m_sCommandGuid);
                    return;
                }

                // Captures the expression's listener name; the same function feeds the formula and
                // the send string parameters, so both see current source values.
                Func<CVPLCVariable, string> fnValue = v => valueOf(v, p_oExpression.DataListenerName);
                bool bResult = CExpression.Evaluate(p_oExpression.Formula, fnValue).ToBoolean();
                DXLogger.Equipment($"Expression [{p_oExpression.ExpressionName}] is {bResult}", m_sCommandName, LogHelper.EquipmentAppenderType.Expression, m_sCommandGuid);

                if (bResult)
                {
                    // The true branch sends first, then queues the template, then posts the alert;
                    // an exception in an earlier step skips the later ones.
                    send(p_oExpression.TrueReturn, p_oExpression.TrueTarget, fnValue);
                    if (!string.IsNullOrWhiteSpace(p_oExpression.MessagingTemplateName))
                    {
                        sendMessagingTemplate(p_oExpression);
                    }
                    AlertsPublisher.Instance.PostAlert(VPLCSubscriptionEvent.Expression, $"{m_sCommandName}: {p_oExpression.ExpressionName}", m_sCommandGuid);
                }
                else
                {
                    send(p_oExpression.FalseReturn, p_oExpression.FalseTarget, fnValue);
                }
            }
            catch (Exception ex)
            {
                // Logged to the error appender and swallowed, so one failing expression does not
                // stop Run or the change handler from reaching the next.
                DXLogger.Equipment($"Expression [{p_oExpression.ExpressionName}]: {ex.Message}", m_sCommandName, LogHelper.EquipmentAppenderType.Error, m_sCommandGuid);
            }
        }

        private void send(string p_sReturn, string p_sTarget, Func<CVPLCVariable, string> p_fnValue)
        {
            if (string.IsNullOrWhiteSpace(p_sReturn)) { return; }

            string sSend = CExpression.ResolveParameters(p_sReturn, p_fnValue);
            // The target text, or the resolved send string when no target is given, is parsed only
            // for its provider. With no matching target nothing is sent and nothing is logged.
            VPLCCommunicationProvider enumTarget = new CVPLCVariable(string.IsNullOrWhiteSpace(p_sTarget) ? sSend : p_sTarget).Provider;
            foreach (ACommObjectManager oTarget in m_lstTargets.Where(t => t.Provider == enumTarget || t.CommunicationProvider == enumTarget))
            {
                oTarget.Send(sSend);
            }
        }

        private void sendMessagingTemplate(CExpressionWDC p_oExpression)
        {
            // Snapshots every source's current data, locking one source at a time; each DataItem
            // takes the name, current value and parameters.
            List<DataItem> lstData = new List<DataItem>();
            foreach (ACommObjectManager oSource in m_lstSources)
            {
                lock (oSource.m_lstLockedData)
                {
                    lstData.AddRange(oSource.m_lstLockedData.Select(v => new DataItem(v.VariableName, v.CurrentValue, v.Parameters)));
                }
            }
            // Every messaging target gets the template, whatever the provider of the expression.
            foreach (MessagingTargetManager oTarget in m_lstTargets.OfType<MessagingTargetManager>())
            {
                oTarget.ProcessMessagingTemplatesData(p_oExpression.MessagingTemplateName, p_oExpression.MessagingTemplateAliasName, lstData);
            }
        }

        /// <summary>
        /// The first source that collects the variable (as its CreateSource decided, e.g. a
        /// [Listener.data] of the "Data Entry" listener is the DataEntry source's) and holds a value
        /// for it gives its value; "" when none does.
        /// </summary>
        private string valueOf(CVPLCVariable p_oVariable, string p_sDataListenerName)
        {
            foreach (ACommObjectManager oSource in m_lstSources)
            {
                // DCI sources decide whether they support a variable with their own comparer; all
                // other sources use the default one.
                IEqualityComparer oComparer = oSource.Provider == VPLCCommunicationProvider.DCI ? new DCIProviderComparer() : new DefaultProviderComparer();
                if (!oSource.IsVariableSupported(p_oVariable, oSource.CommunicationProvider, p_sDataListenerName, oComparer)) { continue; }
                // Writes into p_oVariable.Value. A supported source that leaves it empty does not
                // end the search, so the next supported source is tried.
                oSource.AssignVariableValue(p_oVariable, p_oVariable.Parameters, oSource.Provider);
                if (!string.IsNullOrEmpty(p_oVariable.Value)) { break; }
            }
            return p_oVariable.Value;
        }

        private static HashSet<string> variableNames(CExpressionWDC p_oExpression)
        {
            Dictionary<string, string> dicVars = new Dictionary<string, string>();
            // The send strings are scanned as well, so a change to a variable used only in a
            // TrueReturn or FalseReturn parameter also triggers evaluation.
            foreach (string sText in new[] { p_oExpression.Formula, p_oExpression.TrueReturn, p_oExpression.FalseReturn })
            {
                // Quoted texts are swapped for keys first, so a variable written inside |'…'| is
                // not counted.
                CVPLCVariable.ParseVars(dicVars, CExpression.TextQuoteParse(new Dictionary<string, string>(), CExpressionWDC.ReplaceSpecialSyntaxInFormula(sText)));
            }
            return new HashSet<string>(dicVars.Values.Select(s => formatName(new CVPLCVariable(s).VariableName)));
        }

        private static string formatName(string p_sName)
        {
            // Null becomes "", so a variable with no name never matches a named one.
            return (p_sName ?? string.Empty).Trim().ToLower();
        }
    }
}
