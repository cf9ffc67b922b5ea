/*
 * Lets a service operation declare how it takes part in HTTP polling, and collects those
 * declarations for the polling binding. When WCF builds the binding it calls AddBindingParameters
 * on each operation that carries this attribute. Each call finds or adds one
 * DuplexHttpBindingParameter in the shared parameter collection and appends a PollingOperation
 * keyed by the operation's first message action. HttpPollingBindingElement later reads that
 * collection and hands it to the channel factory. When the action is CorrelatedStop, start actions
 * given as bare names are first qualified with the contract's namespace and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DuplexHttpPollingBehavior : Attribute, IOperationBehavior
    {
        private PollingAction pollingAction;
        /// <summary>
        /// Start actions in declared order. AddBindingParameters may rewrite entries in place to
        /// their qualified form.
        /// </summary>
        private List<String> startActions = new List<string>();
        /// <summary>
        /// Stays TimeSpan.MinValue until PollingInterval is set, and is passed on unchanged in that
        /// case.
        /// </summary>
        private TimeSpan pollingInterval = TimeSpan.MinValue;

        public DuplexHttpPollingBehavior(PollingAction pollingAction)
        {
            this.pollingAction = pollingAction;
        }

        public PollingAction PollingAction
        {
            get { return this.pollingAction; }
            set { this.pollingAction = value; }
        }

        /// <summary>
        /// Semicolon-separated view of the start actions. For example, "Start;Resume" becomes the
        /// list ["Start", "Resume"] and reads back as "Start;Resume".
        /// </summary>
        public string StartAction
        {
            get
            {
                StringBuilder ret = new StringBuilder();
                foreach (String a in this.startActions)
                {
                    ret.Append(a + ";");
                }
                String s = ret.ToString();
                // Removes the separator that the loop appends after the last entry.
                s = s.TrimEnd(';');
                return s;
            }
            set
            {
                // Setting replaces the whole list. A null value throws from Split, and an empty
                // string yields one empty entry.
                this.startActions.Clear();
                String[] split = value.Split(';');
                foreach (String a in split)
                {
                    this.startActions.Add(a);
                }
            }

        }

        /// <summary>
        /// Text form of the interval, parsed with TimeSpan.Parse, so an attribute can write a value
        /// such as "00:00:30". A malformed value throws a FormatException when the property is set.
        /// </summary>
        public String PollingInterval
        {
            get
            {
                return this.pollingInterval.ToString();
            }
            set
            {
                this.pollingInterval = TimeSpan.Parse(value);
            }
        }

        public void AddBindingParameters(OperationDescription description, BindingParameterCollection parameters)
        {
            // One parameter object is shared by all operations of the binding, so each operation
            // behavior adds to the same collection instead of replacing it.
            DuplexHttpBindingParameter op = parameters.Find<DuplexHttpBindingParameter>();
            if (op == null)
            {
                op = new DuplexHttpBindingParameter();
                parameters.Add(op);
            }

            if (this.pollingAction == PollingAction.CorrelatedStop)
            {
                for (int i = 0; i < this.startActions.Count; i++)
                {
                    String a = startActions[i];
                    // Entries that already contain the namespace are treated as qualified and left
                    // alone, so a second call does not prefix them again.
                    if (a.Contains(description.DeclaringContract.Namespace))
                    {
                        continue;
                    }

                    StringBuilder sa = new StringBuilder();
                    // A slash is added only when the namespace lacks one. With namespace "urn:ns"
                    // or "urn:ns/", contract "Svc" and action "Start", both branches give
                    // "urn:ns/Svc/Start".
                    if (description.DeclaringContract.Namespace.EndsWith("/"))
                    {
                        sa.Append(description.DeclaringContract.Namespace);
                        sa.Append(description.DeclaringContract.Name);
                        sa.Append("/");
                        sa.Append(a);
                        this.startActions[i] = sa.ToString();
                    }
                    else
                    {
                        sa.Append(description.DeclaringContract.Namespace);
                        sa.Append("/");
                        sa.Append(description.DeclaringContract.Name);
                        sa.Append("/");
                        sa.Append(a);
                        this.startActions[i] = sa.ToString();
                    }
                }
            }

            // Messages[0] is the operation's request message. The list is passed by reference, so
            // the PollingOperation holds the attribute's own start-action list.
            PollingOperation po = 
                new PollingOperation(description.Messages[0].Action, this.pollingAction, this.startActions, this.pollingInterval);
            op.AddPollingOperation(po);
        }

        public void ApplyClientBehavior(OperationDescription description, ClientOperation proxy)
        {
              
        }

        public void ApplyDispatchBehavior(OperationDescription description, DispatchOperation dispatch)
        {
           
        }

        public void Validate(OperationDescription description)
        {
           
        }
    }

    /// <summary>
    /// Binding parameter that carries PollingOperation entries from the operation behaviors to
    /// HttpPollingBindingElement, which finds it by type in the BindingContext.
    /// </summary>
    class DuplexHttpBindingParameter
    {
        private ICollection<PollingOperation> operationParams;
        
        internal DuplexHttpBindingParameter()
        {
            this.operationParams = new List<PollingOperation>();
        }

        internal void AddPollingOperation(PollingOperation po)
        {
            this.operationParams.Add(po);
        }

        internal ICollection<PollingOperation> OperationParams
        {
            get { return this.operationParams; }
        }
    }

    /// <summary>
    /// Polling settings of one operation, identified by its message action. Only PollingInterval
    /// can change after construction.
    /// </summary>
    class PollingOperation
    {
        private String messageAction;
        private List<String> startActions;
        private TimeSpan pollingInterval;
        private PollingAction pollingAction;

        internal PollingOperation(String messageAction, PollingAction pollingAction, List<String> startActions, TimeSpan pollingInterval)
        {
            this.messageAction = messageAction;
            this.pollingAction = pollingAction;
            this.pollingInterval = pollingInterval;
            this.startActions = startActions;
        }

        public String MessageAction
        {
            get { return this.messageAction; }
        }

        public List<String> StartActions
        {
            get { return this.startActions; }
        }

        public TimeSpan PollingInterval
        {
            get { return this.pollingInterval; }
            set { this.pollingInterval = value; }
        }

        public PollingAction PollingAction
        {
            get { return this.pollingAction; }
        }
    }
}
