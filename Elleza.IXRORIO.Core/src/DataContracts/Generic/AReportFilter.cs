/*
 * Serves as the shared base for report filters. It holds the report, type and wizard-type byte
 * codes and the cache flag, and each subclass supplies its own validation, copying, clearing,
 * comparison and debug display. The KnownType list lets DataContractSerializer accept
 * CReportFilter, CReportTreeFilter or TMACReportFilter wherever an AReportFilter is declared, so a
 * new subclass has to be listed there to deserialize through the base type.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract]
    [KnownType(typeof(CReportFilter))]
    [KnownType(typeof(CReportTreeFilter))]
    [KnownType(typeof(TMACReportFilter))]
    public abstract class AReportFilter : ISerializedContainer
    {
        #region Members
        
            /// <summary>
            /// The backing fields carry no DataMember attribute, so serialization goes through the
            /// properties below. Report, Type and WizardType each travel as a byte, in the range 0
            /// to 255.
            /// </summary>
            byte m_bytReport;
        byte m_bytType;
        byte m_bytWizardType;
        bool m_bUseCache;


        [DataMember]
        public byte Report
        {
            set { m_bytReport = value; }
            get { return m_bytReport; }
        }

        [DataMember]
        public byte Type
        {
            set { m_bytType = value; }
            get { return m_bytType; }
        }

        [DataMember]
        public byte WizardType
        {
            set { m_bytWizardType = value; }
            get { return m_bytWizardType; }
        }

        [DataMember]
        public bool UseCache
        {
            set { m_bUseCache = value; }
            get { return m_bUseCache; }
        }

        #endregion


        #region IBaseContainer Members

        public abstract Boolean IsValid();
        public abstract IBaseContainer Copy();
        public abstract void Clear();
        public abstract Int32 CompareTo(Object obj);
        public abstract void DebugDisplay();

        #endregion
    }
}
