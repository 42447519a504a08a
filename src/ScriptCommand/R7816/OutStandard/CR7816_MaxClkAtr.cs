/*
 * Script command that sets the maximum number of clock cycles the R7816 interface waits for the
 * ATR, or makes that wait unlimited. The user edits Param and InfiniteTimeout through the two
 * fields that GetProperties builds. Those fields are kept so that flipping InfiniteTimeout can
 * grey out the cycle count. On execution, either 0xFFFFFFFF (when InfiniteTimeout is set) or the
 * converted Param is written to the R7816_ATR_FIRST_ETU_TIMEOUT protocol parameter. Both setters
 * raise OnUserInterfaceDescriptionChanged, so the InParameter text follows the edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816.OutStandard
{
  public class CR7816_MaxClkAtr : CAbstractCommand, IScriptCommand
  {

    [XmlElement]
    private long m_param = 40000;
    /// <summary>
    /// Upper bound of the cycle field. It stops one below 0xFFFFFFFF, which is the value
    /// ExecuteNative sends for an infinite timeout.
    /// </summary>
    private const long MaxValue = 0xFFFFFFFE;
    private bool _infiniteTimeout = false;

    public long Param
    {
      get { return m_param; }
      set
      {
        m_param = value;
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    public bool InfiniteTimeout
    {
      get { return _infiniteTimeout; }
      set
      {
        // Returning early on an unchanged value skips both the control update and the
        // description-changed event.
        if (_infiniteTimeout == value)
        {
          return;
        }
        _infiniteTimeout = value;
        UpdateControl();
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    #region ICommand implementations

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Max Clock ATR"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      get
      {
        // For example, Param 40000 shows as "Max Clock ATR: 40,000" followed by the clock-cycle
        // unit. The invariant culture keeps the comma separator whatever the machine locale is.
        return "Max Clock ATR: " + (InfiniteTimeout ? "Infinite timeout" : Param.ToString("N0",
                                    CultureInfo.InvariantCulture)
                                    + CMeasureUnitValues.ClockCycles);
      }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      LongNumericUpDownField etuWidthField
  = new LongNumericUpDownField("ATR Waiting Time",
           "Value of the maximum number of clock cycles.\nThe default value is 40000.",
           PropertyHelper<CR7816_MaxClkAtr>.GetProperty(t => t.Param), FieldType.LongNumericUpDown, 0, MaxValue, this)

        {
          Unit = "clock cycles",
          Enable = !InfiniteTimeout
        };
      // Kept so UpdateControl can toggle the field's Enable flag later. The flag reflects
      // InfiniteTimeout from the moment the fields are built.
      _etuWidthField = etuWidthField;

      var infiniteField = new CheckBoxPropertyField("Infinite timeout",
                                                    "If checked, the timeout will be infinite",
                                                    PropertyHelper<CR7816_MaxClkAtr>.GetProperty(t => t.InfiniteTimeout),
                                                    FieldType.CheckBox,
                                                    true,
                                                    this,
                                                    this);
      _infiniteField = infiniteField;
      return new List<PropertyField> { etuWidthField, infiniteField };
    }

    private readonly string[] m_arborescence = new string[] { "ISO7816", "Configure", "Max Clock ATR" };

    private LongNumericUpDownField _etuWidthField;
    private CheckBoxPropertyField _infiniteField;

    private void UpdateControl()
    {
      // Before GetProperties has run there is no field to update, so toggling InfiniteTimeout is
      // then only a state change.
      if (_etuWidthField == null)
      {
        return;
      }
      _etuWidthField.Enable = !InfiniteTimeout;
    }

    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "Max Clock ATR"; }
    }

    public override string DescriptionText
    {
      get { return "Defines the maximum number of clock cycles after the rising edge of " +
                    "reset before the card is seen as mute."; }
    }

    public override string[] Arborescence
    {
      get { return m_arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_MaxClkAtr();

      cmd.Name = Name;
      // Values are copied through the public setters, so the clone raises its own
      // description-changed events. Any UpdateControl call on the clone returns at once, because
      // the clone has built no fields.
      cmd.ExpectedReturnCode = ExpectedReturnCode;

      (cmd as CR7816_MaxClkAtr).Param = m_param;
      (cmd as CR7816_MaxClkAtr).InfiniteTimeout = _infiniteTimeout;

      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      // The infinite flag takes precedence over Param. Otherwise Param goes through
      // CConvert.ToInfinity, with 0xFFFFFFFF as its second argument, to become the uint sent to
      // the device.
      uint timeout = InfiniteTimeout ? 0xFFFFFFFF : CConvert.ToInfinity(m_param, 0xFFFFFFFF);

      // A direct cast, which throws if the coupler's R7816 interface is not an IR7816. That is the
      // same case Exists reports as false.
      IR7816 r7816Interf = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.R7816);
      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_ATR_FIRST_ETU_TIMEOUT, timeout);
    }

    #endregion
  }



}
