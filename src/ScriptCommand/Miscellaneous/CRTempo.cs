using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Linq.Expressions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// Blocks the executing thread for Tempo milliseconds.
    /// </summary>
    public class CRTempo : CAbstractCommand, IScriptCommand
    {
        #region Fields


        private readonly string[] _arborescence = { "Miscellaneous", "Delay" };

        const int DefaultTempo = 1000;
        private int _tempo = DefaultTempo;

        private const int AdditionalTimeout = 500;

        private const Int32 MaxTimeout = Int32.MaxValue;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Waiting time in ms
        /// </summary>
        /// <value>The tempo.</value>
        [XmlElement]
        public int Tempo
        {
            get { return _tempo; }
            set
            {
                if (_tempo != value)
                {
                    // adjust timeout for AdditionalTimeout ms more than Tempo
                    if (value + AdditionalTimeout > Timeout)
                        Timeout = value + AdditionalTimeout;
                    _tempo = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Properties

        #region Properties substitution

        /// <summary>
        /// Get Name of the command
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Delay"; }
        }

        /// <summary>
        /// Gets  In parameters
        /// </summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            // Formatted with group separators, e.g. 1500 shows as "1,500" followed by the
            // millisecond unit.
            get { return Tempo.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millisecond; }
        }

        /// <summary>
        /// Gets  Out Parameter
        /// </summary>
        /// <value>The out parameter.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                {
                    new NumericUpDownField("Delay", "Set a waiting delay in ms", PropertyHelper<CRTempo>.GetProperty(t => t.Tempo),
                                           FieldType.NumericUpDown, 0, MaxTimeout, this) {Unit = CMeasureUnitValues.Millisecond}
                };
        }

        public override bool Exists(ICoupler coupler)
        {
            return coupler != null;
        }

        /// <summary>
        /// Gets tool tip
        /// </summary>
        /// <value>ToolTipText</value>
        public override string ToolTipText
        {
            get { return "Tempo"; }
        }

        /// <summary>
        /// Gets description
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Set a waiting delay in ms"; }
        }

        /// <summary>
        /// Gets tree display map for the menu
        /// </summary>
        /// <value>Arborescence member.</value>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion Properties substitution

        #region Public methods

        /// <summary>
        /// Replication of the current command with esentially the same arguments
        /// </summary>
        /// <returns>IScriptCommand.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRTempo { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Tempo = _tempo };


            return clone;
        }

        /// <summary>
        /// Waits for the configured delay.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">Arguments used to perform the methods</param>
        /// <param name="parent"> </param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // by forward instruction base class
            base.ExecuteNative(coupler, args, parent);

            // Tempo is bounded at 0 by the field, and 0 only gives up the thread's time slice.
            Thread.Sleep(Tempo);
        }

        #endregion Public methods
    }
}
