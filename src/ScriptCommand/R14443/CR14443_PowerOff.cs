namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol;
    using Resources.Collections;

    [Serializable]
    public class CR14443_PowerOff : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// This is int.MaxValue, the largest delay the numeric field allows.
        /// </summary>
        private const int MaxTimeout = 2147483647;
        private readonly string[] _arborescence = {"Contactless Common", "Power Off"};
        private const int DefaultTempo = 20;
        /// <summary>
        /// The step timeout must stay at least this much above the delay. For example, a Tempo of
        /// 1000 pushes Timeout up to 1500 if it was lower.
        /// </summary>
        private const int AdditionalTimeout = 500;
        private int _tempo = DefaultTempo;

        #region ICScriptCommand Members

        /// <summary>
        /// Returns a value indicating the script command type, wich is one of the values defined in the enumerartion
        /// </summary>
        /// <seealso cref="EScriptCommandType">Enumerator of script command type</seealso>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        /// <summary>
        /// Name of Power Off just for display.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Contactless Common".Trim() + ":" + "Power Off".Trim();
            }
        }

        /// <summary>
        /// Returns the IN parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the OUT parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Delay in ms to wait after the field is switched off.
        /// </summary>
        [XmlElement]
        public int Tempo
        {
            get
            {
                return _tempo;
            }
            set
            {
                if (_tempo != value)
                {
                    // Timeout is only raised, never lowered, so a shorter delay keeps the earlier
                    // timeout.
                    if (value + AdditionalTimeout > Timeout)
                    {
                        Timeout = value + AdditionalTimeout;
                    }
                    _tempo = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Get the properties of Power Off command.
        /// </summary>
        /// <returns>
        /// The field setting the waiting delay.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field's range is 0 to MaxTimeout in milliseconds and it is bound to Tempo, so an
            // edit runs the Tempo setter and its timeout rule.
            return new List<PropertyField>
                        {
                            new NumericUpDownField("Delay", "Set a waiting delay in ms",
                    PropertyHelper<CR14443_PowerOff>.GetProperty(t => t.Tempo), FieldType.NumericUpDown, 0, MaxTimeout, 
                    this)
                    {Unit = CMeasureUnitValues.Millisecond}
                        };
        }
        /// <summary>
        /// Check whether protocol exists for selection.
        /// </summary>
        /// <param name="coupler">Reference,especially to link to MP500 </param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A) as IR14443_TypeA;

            if (protocol == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Return the ToolTipText of this command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Power Off";
            }
        }

        /// <summary>
        /// Return the text description of this command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Set field strength to 0";
            }
        }

        /// <summary>
        /// Return the arborescence of this command
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }
        [XmlIgnore]
        public override int ImageIndex
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Clone this instance exactly the same
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Tempo is passed to the clone, so the copy keeps the same delay.
            var scriptCommand = new CR14443_PowerOff
                         {
                             Name = Name,
                             ExpectedReturnCode = ExpectedReturnCode,
                             Tempo = Tempo,
                         };

            return scriptCommand;
        }

        /// <summary>
        /// Execute the native function.
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var rfatypeA = (IR14443_TypeA) coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A);

            // The field is switched off before the stored AID is cleared, so later EMV steps do
            // not reuse the old NativeEmvAid after the power loss.
            rfatypeA.SetPowerOff();
            CPersistentContext.NativeEmvAid = string.Empty;

            // This blocks the thread for _tempo milliseconds so the card can power down before the
            // next step; a Tempo of 0 returns at once.
            System.Threading.Thread.Sleep(_tempo);
        }

        #endregion
    }
}
