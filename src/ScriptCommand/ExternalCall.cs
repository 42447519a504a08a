/*
 * Loads a user-chosen assembly at run time and asks one of its types which frame to send next. It
 * then sends that frame through the coupler and asks the same type whether the reply is bad. The
 * namespace and class name pick the type, and its static GetNextCommand receives the coupler's
 * last received answer and the step byte. The static IsAnswerInvalid receives the reply and the
 * same step, and a true result raises a CMPException. The four settable properties notify the
 * editor only when their value really changes, and GetProperties binds them to editor fields.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using Alphaleonis.Win32.Filesystem;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Enums;
using MPModel.Exceptions;
using MPModel.Resources;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Coupler;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand
{
    public class ExternalCall : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Menu path under which the command is listed, outermost level first.
        /// </summary>
        private readonly string[] _arborescence = { "Miscellaneous", "External Call" };
        private string _dllPath = string.Empty;
        /// <summary>
        /// Passed unchanged as the second argument to both GetNextCommand and IsAnswerInvalid, and
        /// shown in InParameter.
        /// </summary>
        private byte _step;
        private string _nameSpace = string.Empty;
        private string _className = string.Empty;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the DLL path.
        /// </summary>
        /// <value>The DLL path.</value>
        public string DllPath
        {
            get { return _dllPath; }
            set
            {
                // Skipping equal values means reassigning the same path raises no user-interface
                // description change.
                if (_dllPath != value)
                {
                    _dllPath = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        /// <value>The step.</value>
        public byte Step
        {
            get { return _step; }
            set
            {
                if (_step != value)
                {
                    _step = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the namespace.
        /// </summary>
        /// <value>The namespace.</value>
        public string NameSpace
        {
            get { return _nameSpace; }
            set
            {
                if (_nameSpace != value)
                {
                    _nameSpace = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName
        {
            get { return _className; }
            set
            {
                if (_className != value)
                {
                    _className = value;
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
            get { return "External Call"; }
        }

        /// <summary>
        /// Gets  In parameters
        /// </summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            // For DllPath "C:\lib\Ext.dll", ClassName "Seq" and step 3 this yields "Ext (Seq) -
            // Step: 3"; the namespace is not shown here.
            get { return Path.GetFileNameWithoutExtension(_dllPath) + " (" + _className + ") - Step: " + _step; }
        }

        /// <summary>
        /// Gets  Out Parameter
        /// </summary>
        /// <value>The out parameter.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return " "; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Fields are returned in the order path, step, namespace, class; the file filter
            // limits the picker to .dll files.
            var propertyDllPath = new StringTextBoxPropertyField("External Library", "Defines the path of the external library.",
                                                                 PropertyHelper<ExternalCall>.GetProperty(t => t.DllPath),
                                                                 FieldType.FileTextBox, this)
            {
                ExtensionFilter = "Dynamic Link Library (*.dll)|*.dll"
            };

            // The bounds 0 to 255 cover the full byte range of Step, so any value the editor
            // accepts fits the property.
            var propertyStep = new ByteNumericUpDownField("Step", "Defines the step parameter to be passed to the external library",
                                                      PropertyHelper<ExternalCall>.GetProperty(t => t.Step),
                                                      FieldType.ByteNumericUpDown, 0, 255, this);

            var propertyNamespace = new StringTextBoxPropertyField("NameSpace", "Defines the namespace of the external library.",
                                                                   PropertyHelper<ExternalCall>.GetProperty(t => t.NameSpace),
                                                                   FieldType.StringTextBox, this);

            var propertyClassName = new StringTextBoxPropertyField("ClassName", "Defines the class of the external library to be called.",
                                                                   PropertyHelper<ExternalCall>.GetProperty(t => t.ClassName),
                                                                   FieldType.StringTextBox, this);

            return new List<PropertyField>
                {
                   propertyDllPath, propertyStep, propertyNamespace, propertyClassName
                };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Requires a coupler argument, but the name test reads the plugin's static
            // CScriptPlugin.Coupler rather than the argument.
            return coupler != null && CScriptPlugin.Coupler.Name != "MP007";
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Call an external DLL"; }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Call an external DLL"; }
        }

        /// <summary>
        /// Gets the Arborescence
        /// </summary>
        /// <value>The arborescence.</value>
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
            var clone = new ExternalCall { Name = Name, ExpectedReturnCode = ExpectedReturnCode, DllPath = _dllPath, Step = _step, NameSpace = _nameSpace, ClassName = _className };

            return clone;
        }

        #endregion Public methods

        #region Other methods

        /// <summary>
        /// Calls the external library and sends the command it returns.
        /// </summary>
        /// <param name="coupler">The by current coupler.</param>
        /// <param name="args">Arguments used to perform the methods</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // by forward instruction base class
            base.ExecuteNative(coupler, args, parent);
            // The header line is written before the coupler check, so it appears in the result
            // even when the command fails.
            Result.AppendLineResDecod("External Call");
            // Only a CCoupler exposes LastReceivedAnswer; with any other coupler the result is
            // marked failed and no assembly is loaded.
            var coup = coupler as CCoupler;
            if (coup == null)
            {
                Result.Failed = true;
                return;
            }
            // The assembly is loaded from the path on every execution.
            var asm = Assembly.LoadFrom(_dllPath);
            // The full type name joins the two properties with a dot, e.g. NameSpace "Ext" and
            // ClassName "Seq" give "Ext.Seq".
            var typ = asm.GetType(String.Format("{0}.{1}", _nameSpace, _className));
            var mi = typ.GetMethod("GetNextCommand");
            // A null target invokes the method as static, with the last received answer first and
            // the step byte second.
            var returnObject = mi.Invoke(null, new object[] { coup.LastReceivedAnswer, _step });

            // Any non-string or null return leaves answer null, so nothing is sent and
            // IsAnswerInvalid is not called.
            var returnString = returnObject as string;
            string answer = null;
            if (returnString != null)
            {
                // The " CPL" placeholder becomes a space and the coupler number, e.g. "READ CPL"
                // sent on coupler 2 becomes "READ 2".
                returnString = returnString.Replace(" CPL", " " + coupler.CouplerNumber);
                answer = coupler.SendCommand(returnString);
            }
            // This summary line is appended whether or not a command was sent.
            Result.AppendLine(String.Format("{0} ({1}) - Step: {2}", _nameSpace, _className, _step));
            // IsAnswerInvalid is called as static with the reply and step, and its result is cast
            // to bool; true raises ExternalCallBadAnswer.
            if (answer != null && (bool)typ.GetMethod("IsAnswerInvalid").Invoke(null, new object[] { answer, _step }))
                throw new CMPException(EErrorCode.ExternalCallBadAnswer, "", "", null);
        }

        #endregion Other methods
    }
}
