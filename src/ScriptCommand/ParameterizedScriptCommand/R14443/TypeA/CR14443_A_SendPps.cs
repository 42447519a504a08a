/*
 * Sends an ISO 14443 Type A PPS request that carries a CID and two data-rate choices, then
 * switches the coupler to the chosen rates. The DRI and DSI rate objects and the CID are kept in
 * private fields and serialized as XML elements. The combo boxes built by GetProperties bind to
 * the enum-valued DRIDataRate and DSIDataRate wrappers instead. Every setter raises
 * OnUserInterfaceDescriptionChanged only when the value differs. Exists makes the command
 * available only on a coupler with a Type A protocol interface, and ExecuteNative casts to that
 * same interface.
 */
namespace LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.TypeA
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Serialization;

  using MPModel.Tools.Enums;

  using MPSDK;
  using MPSDK.MPCom.Enumeration.ContactLess;
  using MPSDK.Protocol;

  using LanraRa.ScriptCommand.Bases;
  using LanraRa.ScriptCommand.Interfaces;
  using LanraRa.ScriptCommand.PropertyParameters;

  public class CR14443_A_SendPps : CAbstractCommand, IScriptCommand
  {
    #region Fields

    /// <summary>
    /// Tree path for the command; the first entry keeps its padding spaces, while DefaultName trims
    /// the same literal.
    /// </summary>
    private readonly string[] _arborescence = { "ISO14443    ", "Type A", "Send PPS" };
    private int _cid;
    /// <summary>
    /// Both rates start at the first entry of their shared lists, so a new command selects
    /// whichever rate those lists put first.
    /// </summary>
    private CClDataRateTx _dri = CClDataRateTxList.ListClDataRateTx[0];
    private CClDataRateRx _dsi = CClDataRateRxList.ListClDataRateRx[0];

    /// <summary>
    /// Only these four rates are offered in the combo boxes, in this order, and their display names
    /// become the dictionary keys in GetProperties.
    /// </summary>
    private static readonly List<EClDataRateTx> AvailableDataRateTx = new List<EClDataRateTx> { EClDataRateTx.EClTx106kbps, EClDataRateTx.EClTx212kbps, EClDataRateTx.EClTx424kbps, EClDataRateTx.EClTx848kbps };
    private static readonly List<EClDataRateRx> AvailableDataRateRx = new List<EClDataRateRx> { EClDataRateRx.EClRx106kbps, EClDataRateRx.EClRx212kbps, EClDataRateRx.EClRx424kbps, EClDataRateRx.EClRx848kbps };


    #endregion

    #region Properties

    [XmlElement]
    public CClDataRateTx DRI
    {
      get
      {
        return _dri;
      }

      set
      {
        if (_dri != value)
        {
          _dri = value;
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    public EClDataRateTx DRIDataRate
    {
      get
      {
        return DRI.DataRate;
      }
      set
      {
        if (DRI.DataRate != value)
        {
          // Maps the enum back to a rate object by searching the shared list; First throws
          // InvalidOperationException when no entry carries that rate.
          DRI = CClDataRateTxList.ListClDataRateTx.First(t => (t.DataRate == value));
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    [XmlElement]
    public CClDataRateRx DSI
    {
      get
      {
        return _dsi;
      }

      set
      {
        if (_dsi != value)
        {
          _dsi = value;
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    public EClDataRateRx DSIDataRate
    {
      get
      {
        return DSI.DataRate;
      }
      set
      {
        if (DSI.DataRate != value)
        {
          DSI = CClDataRateRxList.ListClDataRateRx.First(t => (t.DataRate == value));
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    [XmlElement]
    public int CID
    {
      get
      {
        return _cid;
      }

      set
      {
        if (_cid != value)
        {
          _cid = value;
          OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
      }
    }

    [XmlIgnore]
    public override EScriptCommandType ScriptCommandType
    {
      get
      {
        return EScriptCommandType.ScriptContactLessTypeACommand;
      }
    }

    #endregion

    #region IScriptCommand members

    public override IEnumerable<PropertyField> GetProperties()
    {
      // The editor limits CID to 0..15, which fits a four-bit field. Each combo box maps display
      // names to enum values, so ToDictionary throws if two offered rates share a display name.
      // DefaultValue is the display name of the current selection.
      var temp = new List<PropertyField>
      {
        new NumericUpDownField(
          "CID",
          "CID Value",
          PropertyHelper<CR14443_A_SendPps>.GetProperty(t => t.CID),
          FieldType.NumericUpDown,
          minValue: 0, 
          maxValue: 15, 
          command: this),
        new ComboBoxPropertyField(
          "DRI Parameter",
          "DRI (Divisor Receive Integer: PCD to PICC) parameter : 0, 1, 2 or 3",
          PropertyHelper<CR14443_A_SendPps>.GetProperty(t => t.DRIDataRate), this)
        {
          PossibleValues = AvailableDataRateTx.ToDictionary(t => t.GetDisplayName(), t => (object)t),
          DefaultValue = DRIDataRate.GetDisplayName()
        },
        new ComboBoxPropertyField(
          "DSI Parameter",
          "DSI (Divisor Send Integer: PICC to PCD) parameter : 0, 1, 2 or 3",
          PropertyHelper<CR14443_A_SendPps>.GetProperty(t => t.DSIDataRate), this)
        {
          PossibleValues = AvailableDataRateRx.ToDictionary(t => t.GetDisplayName(), t => (object)t),
          DefaultValue = DSIDataRate.GetDisplayName()
        }
      };
      return temp;
    }

    #endregion

    #region IScriptNote Members

    [XmlIgnore]
    public override string DefaultName
    {
      get
      {
        // Trimming the padded literal gives "ISO14443 Type A:Send PPS".
        return "ISO14443    ".Trim() + " Type A:Send PPS";
      }
    }

    [XmlIgnore]
    public override string InParameter
    {
      get
      {
        // The summary shows both directions on two lines; the CID is not part of it.
        var parameter = "PCD->PICC: " + _dri.DataRate.GetDisplayName() + "\r\n";
        parameter += "PICC->PCD: " + _dsi.DataRate.GetDisplayName();
        return parameter;
      }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get
      {
        return string.Empty;
      }
    }

    #endregion
    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null)
      {
        return false;
      }
      // The is test is also false when GetProtocolInterface returns null, so a coupler without a
      // Type A interface reports the command as unavailable.
      if (!(coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLessTypeA) is IR14443_TypeA))
      {
        return false;
      }

      return true;
    }

    public override string ToolTipText
    {
      get
      {
        return "Send PPS";
      }
    }

    public override string DescriptionText
    {
      get
      {
        return "This API allows to send the PPS command. It must be called after reception of the ATS obtained with API\nMPC_SendRATS or MPC_SendRATSFree.";
      }
    }

    public override string[] Arborescence
    {
      get
      {
        return _arborescence;
      }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      // The initializer assigns through the public setters, so the new object raises change events
      // for each value that differs from its defaults.
      var clone = new CR14443_A_SendPps
                    {
                      Name = Name,
                      ExpectedReturnCode = ExpectedReturnCode,
                      CID = _cid,
                      DRI = _dri,
                      DSI = _dsi
                    };
      return clone;
    }

    public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      // The direct cast throws InvalidCastException if the interface is not IR14443_TypeA; Exists
      // makes the matching check.
      IR14443_TypeA device = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.EProtocolIsoContactLessTypeA);
      // The PPS frame carries the DataCode values. The coupler is switched to the enum rates only
      // afterwards, because the PPS exchange takes place at the current rate before the new one
      // applies.
      device.SendPps(_cid, _dri.DataCode, _dsi.DataCode);
      device.SelectDataRate(_dri.DataRate, _dsi.DataRate);

      return;
    }
  }
}
