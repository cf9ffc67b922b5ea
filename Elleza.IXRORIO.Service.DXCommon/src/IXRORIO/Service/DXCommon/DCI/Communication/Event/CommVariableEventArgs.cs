/*
 * Immutable event arguments naming an equipment, the communication provider, a variable identified
 * by an enum of any type, and that variable's value as a string. All four are set once in the
 * constructor and exposed read-only.
 */
using System;
using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event
{
  public class CommVariableEventArgs : EventArgs
  {
    private string m_sEquipmentName;
    public string EquipmentName
    {
      get { return m_sEquipmentName; }
    }


    private VPLCCommunicationProvider m_provider;
    public VPLCCommunicationProvider Provider
    {
      get { return m_provider; }
    }


    private Enum m_enum;
    public Enum VariableEnum
    {
      get { return m_enum; }
    }


    private string m_sValue;
    public string Value
    {
      get { return m_sValue; }
    }

    public CommVariableEventArgs(
      string  p_sEquipmentName,
      VPLCCommunicationProvider p_provider,
      Enum p_enum,
      string p_sValue)
    {
      m_sEquipmentName = p_sEquipmentName;
      m_provider = p_provider;
      m_enum = p_enum;
      m_sValue = p_sValue;
    }

  }
}
