using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Scope;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.Measurement
{
	/// <summary>
	/// Defines <see cref="CVoltageMeasure">Stop the voltage measure period set with Start Voltage Measure </see> command. It inherits <see cref="CAbstractCommand"/>.
	/// </summary>
	public class CVoltageMeasure : CAbstractCommand, IScriptCommand
	{
		private readonly string[] m_arborescence = new[]
                                                       {
                                                           "Measurement",
                                                           "Dynamic Measurement",
                                                           "Stop Dynamic Voltage Measure"
                                                       };

		/// <summary>
		/// Gets the default name of the command. Not visible on the GUI.
		/// </summary>
		/// <value>The default name of the command.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get { return GroupMeasurement.Trim() + ":Stop Dynamic Voltage Measure"; }
		}

		/// <summary>
		/// Gets the input parameters as string for display.
		/// </summary>
		/// <value>The input parameters.</value>
		[XmlIgnore]
		public override string InParameter
		{
            get { return "Get Voltage Measure Result"; }
		}

		/// <summary>
		/// Gets the output parameters as string for display.
		/// </summary>
		/// <value>The output parameters.</value>
		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null)
				return false;
			var scope = coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage) as ILowFreqMeasureVoltage;
			return scope != null;
		}

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		/// <value>The tool tip text.</value>
		public override string ToolTipText
		{
			get { return "Voltage Measure (average measure, to use after a Start Voltage Measure)"; }
		}

		/// <summary>
		/// Gets the description text explaining the function of the command.
		/// </summary>
		/// <value>The description text.</value>
		public override string DescriptionText
		{
			get { return "Measures the voltage on the contact : return the average value of all the measurements (in mV)."; }
		}


		/// <summary>
		/// Gets the arborescence table that states in which folders and sub-folders of the less function tree
		/// this command is to be placed.
		/// </summary>
		/// <value>The arborescence table.</value>
		public override string[] Arborescence
		{
			get { return m_arborescence; }
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			var clone = new CVoltageMeasure();
			return clone;
		}

		/// <summary>
		/// Executes the command (when script executed).
		/// </summary>
		/// <param name="coupler">The coupler.</param>
		/// <param name="args">The arguments.</param>
		/// <param name="parent">The parent native command.</param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

            ILowFreqMeasureVoltage effectsScope = (ILowFreqMeasureVoltage)coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage);
		    // A count of 0 asks for every sample stored in voltage measure mode, not for none.
		    const int nbMeasure = 0; //0 give all measures from voltage measure mode
            // Timeout comes from the base command and limits how long the device is waited on.
            int[] vcc = effectsScope.GetMeasurements(nbMeasure, Timeout);
            // An empty or null result means no earlier command in the script started a voltage
            // measure.
            if (vcc != null && vcc.Length > 0) // Measures have been done
            {
                // Several samples open a graph window and nothing is written to Result; a single
                // sample is written as text.
                if (vcc.Length > 1)
                {
                    //display the graph
                    CStaticGrapheLoad.OpenGraphe("Voltage measure", vcc, "mV");
                }
                else
                {
                    Result.AppendLine(string.Format("{0} mV", vcc[0]));
                }
            }
            else // No measure command has been done before this one in the same script
                Result.AppendLine("No result");
        }
	}
}
