/*
 * Script command that sends a simulated ATR to the R7816 interface. The frame is kept as a hex
 * string together with a byte count. Setting HexFrame recomputes that count as half the string
 * length, while Size can also be set on its own. InParameter and ExecuteNative both turn the
 * string into bytes and copy Size of them into a CFrame. That frame is either shown with a "-"
 * separator or written to the R7816_SIM_ATR protocol parameter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.R7816.OutStandard
{
  public class CR7816_SimAtr : CAbstractCommand, IScriptCommand
  {
    private string _hexFrame;
    private int _size;

    public CR7816_SimAtr()
    {
      // Default frame "3B00" is two bytes, so Size starts at 2.
      _hexFrame = "3B00";
      _size = 2;
    }

    private readonly string[] _arborescence = new string[] { "ISO7816", "Configure", "Sim ATR" };

    [XmlElement]
    public string HexFrame
    {
      get { return _hexFrame; }
      set
      {
        _hexFrame = value;
        if (_hexFrame != null)
        {
          // Two hex digits per byte: "3B00" gives 4 / 2 = 2. Integer division rounds an odd length
          // down, so "3B0" gives 1.
          _size = _hexFrame.Length / 2;
        }
        else
        {
          // A null frame gives a count of zero, and InParameter then shows an empty string.
          _size = 0;
        }
        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Serialized separately from HexFrame and settable without touching it. The count passed to
    /// WriteData can therefore differ from the string's length.
    /// </summary>
    [XmlElement]
    public int Size
    {
      get { return _size; }
      set { _size = value; }
    }

    #region ICommand implementations

    [XmlIgnore]
    public override string DefaultName
    {
      get { return ("ISO7816").Trim() + ":Sim ATR"; }
    }

    [XmlIgnore]
    public override string InParameter
    {
      get
      {
        if (_hexFrame != null)
        {
          CFrame frame = new CFrame();
          // Writes Size bytes starting at offset 0. The result is rendered by CFrame.ToString with
          // "-" as separator.
          frame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), Convert.ToInt32(_size));
          return frame.ToString("-");
        }

        return string.Empty;
      }
    }

    [XmlIgnore]
    public override string OutParameter
    {
      get { return string.Empty; }
    }

    public override IEnumerable<PropertyField> GetProperties()
    {
      return new List<PropertyField>
             {
                 new StringTextBoxPropertyField("Frame", "Hexadecimal data.",
                     PropertyHelper<CR7816_SimAtr>.GetProperty(t => t.HexFrame), FieldType.HexaStringTextBoxWithByteCount, 512, 0, this)
             };
    }

    public override bool Exists(ICoupler coupler)
    {
      if (coupler == null) return false;
      var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816) as IR7816;
      return p1 != null;
    }

    public override string ToolTipText
    {
      get { return "Sim ATR"; }
    }

    public override string DescriptionText
    {
      get { return "Used to force any parameters that can be defined with an ATR."; }
    }

    public override string[] Arborescence
    {
      get { return _arborescence; }
    }

    public override IScriptCommand CloneWithSameArgs()
    {
      IScriptCommand cmd = new CR7816_SimAtr();

      cmd.Name = Name;
      // The fields are copied directly, bypassing the HexFrame setter. Size is therefore kept as
      // it is rather than recomputed, and no change event fires.
      cmd.ExpectedReturnCode = ExpectedReturnCode;

      (cmd as CR7816_SimAtr)._hexFrame = _hexFrame;
      (cmd as CR7816_SimAtr)._size = _size;

      return cmd;
    }

    public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
    {
      base.ExecuteNative(coupler, args, parent);

      IR7816 r7816Interf = (IR7816)(coupler.GetProtocolInterface(EProtocolInterface.R7816));

      // Same conversion and byte count as InParameter, so the frame sent matches the one
      // displayed.
      byte[] bytes = CHexTools.ConvertHexStringToBytes(_hexFrame);
      CFrame frame = new CFrame();
      frame.WriteData(0, bytes, Convert.ToInt32(_size));

      r7816Interf.ChangeProtocolParameters((uint)R7816ParameterName.R7816_SIM_ATR, frame);
    }

    #endregion
  }
}
