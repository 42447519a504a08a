using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.Bases
{
    /// <summary>
    /// The default property names a category string, so it only has effect if the grid resolves it
    /// to a property; the categories are prefixed "1)" and "2)" so alphabetical category sorting
    /// shows Properties before Description.
    /// </summary>
    [DefaultProperty("1) Properties")]
    public class CCustomCommand : CAbstractEasyCommand, IScriptCommand
    {
        #region Constants

        /// <summary>
        /// Parameter names of the command.
        /// </summary>
        protected const string COMMAND_TOOLTIP = "Tooltip";

        protected const string COMMAND_DESCRIPTION = "The complete description of the command";
        protected const string COMMAND_TREEVIEW_LOCATION = "Arborescence";
        protected const string COMMAND_PARAMETER_IN = "Parameters";
        protected const string COMMAND_PARAMETER_OUT = "Expected result";

        /// <summary>
        /// Parameter descriptions of the command.
        /// </summary>
        protected const string DESCRIPTION_TOOLTIP = "The tooltip displayed when the mouse cursor is above the node of the command";

        protected const string DESCRIPTION_DESCRIPTION = "The complete description of the command";
        protected const string DESCRIPTION_TREEVIEW_LOCATION = "The location of the command node in the treeview";
        protected const string DESCRIPTION_PARAMETER_IN = "Describes the parameters of the command";
        protected const string DESCRIPTION_PARAMETER_OUT = "Describes the expected results of the command";

        #endregion Constants

        #region Attributes

        /// <summary>
        /// When true. It allows editting all properties.
        /// </summary>
        private bool m_editable = true;

        /// <summary>
        /// Arborecence of the command in the UI. (tab, group)
        /// </summary>
        private string[] m_arborescence;

        /// <summary>
        /// Description of the command.
        /// </summary>
        private string m_descriptionText;

        /// <summary>
        /// Input parameters of the command.
        /// </summary>
        private string m_inParameter;

        /// <summary>
        /// Output parameters of the command.
        /// </summary>
        private string m_outParameter;

        /// <summary>
        /// Tooltip of the command.
        /// </summary>
        private string m_toolTipText;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Allows editing all properties of the command. Should be set to false after edition.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool Editable
        {
            get { return m_editable; }
            set { m_editable = value; }
        }

        /// <summary>
        /// Tooltip for the script command
        /// </summary>
        [Category("2) Description"), DisplayName(COMMAND_TOOLTIP), Description(DESCRIPTION_TOOLTIP), PropertyOrder(7)]
        public string ToolTip
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; }
        }

        /// <summary>
        /// Complete description of the script command
        /// </summary>
        [Category("2) Description"), DisplayName(COMMAND_DESCRIPTION), Description(DESCRIPTION_DESCRIPTION), PropertyOrder(8)]
        public string Description
        {
            get { return m_descriptionText; }
            set { m_descriptionText = value; }
        }

        /// <summary>
        /// TreeViewLocation of the script command
        /// </summary>
        [Category("1) Properties"), DisplayName(COMMAND_TREEVIEW_LOCATION), Description(DESCRIPTION_TREEVIEW_LOCATION), PropertyOrder(6)]
        public string[] TreeviewLocation
        {
            get
            {
                // Lazily falls back to the single "Custom commands" folder so the grid and the
                // serializer never see a null location.
                if (m_arborescence == null)
                {
                    SetArborescence();
                }
                return m_arborescence;
            }
            set { m_arborescence = value; }
        }

        /// <summary>
        /// Parameter inside of the script command
        /// </summary>
        [Category("1) Properties"), DisplayName(COMMAND_PARAMETER_IN), Description(DESCRIPTION_PARAMETER_IN), PropertyOrder(4)]
        public string ParameterIn
        {
            get { return m_inParameter; }
            set { m_inParameter = value; }
        }

        /// <summary>
        /// Parameter out of the script command
        /// </summary>
        [Category("1) Properties"), DisplayName(COMMAND_PARAMETER_OUT), Description(DESCRIPTION_PARAMETER_OUT), PropertyOrder(5)]
        public string ParameterOut
        {
            get { return m_outParameter; }
            set { m_outParameter = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public CCustomCommand()
        {
            // Marks this instance as a user-built command for the base class; the string fields
            // start empty rather than null so the editor overrides never return null.
            AbstractCustomCommand = true;
            m_toolTipText = string.Empty;
            m_descriptionText = string.Empty;
            m_inParameter = string.Empty;
            m_outParameter = string.Empty;
        }

        /// <summary>
        /// Add a command.
        /// </summary>
        /// <param name="l_command">Command added.</param>
        public void AddCommand(IScriptCommand l_command)
        {
            CommandsList.Add(l_command);
        }

        /// <summary>
        /// Remove a command.
        /// </summary>
        /// <param name="l_command">Command removed.</param>
        public void RemoveCommand(IScriptCommand l_command)
        {
            CommandsList.Remove(l_command);
        }

        /// <summary>
        /// Set the name of the command.
        /// </summary>
        /// <param name="l_name">Name of the command.</param>
        public void SetName(string l_name)
        {
            Name = l_name;
        }

        /// <summary>
        /// Set the Arborescence.
        /// </summary>
        public void SetArborescence()
        {
            m_arborescence = new[] { "Custom commands" };
        }

        /// <summary>
        /// Default name of the command displayed in the editor.
        /// </summary>
        public override string DefaultName
        {
            get { return Name; }
        }

        /// <summary>
        /// Information about the parameter in of the command displayed in the editor.
        /// </summary>
        [Browsable(false)]
        public override string InParameter
        {
            get { return m_inParameter; }
        }

        /// <summary>
        /// Information about the parameter out of the command displayed in the editor.
        /// </summary>
        [Browsable(false)]
        public override string OutParameter
        {
            get { return m_outParameter; }
        }

        /// <summary>
        /// Information about the tooltip of the command displayed in the editor.
        /// </summary>
        [Browsable(false)]
        public override string ToolTipText
        {
            get { return m_toolTipText; }
        }

        /// <summary>
        /// Information about the description of the command displayed in the editor.
        /// </summary>
        [Browsable(false)]
        public override string DescriptionText
        {
            get { return m_descriptionText; }
        }

        /// <summary>
        /// Needed to create the node of the command in the treeview. Arborescence defines the folders that the command script will be placed in.
        /// </summary>
        [Browsable(false)]
        public override string[] Arborescence
        {
            get
            {
                if (m_arborescence == null)
                {
                    SetArborescence();
                }

                // Copies the folders and appends the command name as the last element, e.g.
                // {"Custom commands"} with Name "Init" gives {"Custom commands", "Init"}; the
                // stored array is not modified.
                string[] cArborescenceAppended = new string[m_arborescence.Length + 1];
                for (int i = 0; i < m_arborescence.Length; i++) cArborescenceAppended[i] = m_arborescence[i];
                cArborescenceAppended[m_arborescence.Length] = Name;
                return cArborescenceAppended;
            }
        }

        /// <summary>
        /// Clones the command with its name, expected return code and commands list.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            // CommandsList is assigned by reference, so the clone and the original share one list;
            // adding or removing a command in either affects both.
            var result = new CCustomCommand
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                CommandsList = CommandsList
            };

            return result;
        }

        #endregion Methods
    }

    /// <summary>
    /// Builds the property list shown for a custom command: every property while it is editable,
    /// otherwise only Name, Timeout and Expected return code, wrapped read-only and hidden, then
    /// sorted by PropertyOrder.
    /// </summary>
    internal class CPropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection
            GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            var orderedProperties = new System.Collections.ArrayList();
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

            foreach (PropertyDescriptor propertyDescriptor in pdc)
            {
                // Only an exact CCustomCommand passes this test; a derived type or any other
                // object yields an empty property list.
                if (value.GetType() == typeof(CCustomCommand))
                {
                    var command = (CCustomCommand)value;
                    if (command.Editable)
                    {
                        properties.Add(propertyDescriptor);
                    }
                    else
                    {
                        // Matching is on DisplayName, so renaming one of these display names
                        // silently drops that property from the locked view.
                        if ((propertyDescriptor.DisplayName == "Name") || (propertyDescriptor.DisplayName == "Timeout") || (propertyDescriptor.DisplayName == "Expected return code"))
                        {
                            var pdChanged = new CUpdatablePropertyDescriptor(propertyDescriptor);

                            properties.Add(pdChanged);
                        }
                    }
                }
            }

            var propertiesCollection = new PropertyDescriptorCollection(properties.ToArray());

            // Locked mode wraps every entry while editable mode keeps the plain descriptors, so
            // the loop reads them through the base descriptor type.
            foreach (PropertyDescriptor pd in propertiesCollection)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    var poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    // Properties without PropertyOrder get order 0, so they sort ahead of ordered
                    // ones such as ParameterIn (4).
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }

            orderedProperties.Sort();

            var propertyNames = new System.Collections.ArrayList();
            foreach (PropertyOrderPair pair in orderedProperties)
            {
                propertyNames.Add(pair.Name);
            }
            // Sort by name array applies the PropertyOrder ranking; names with equal order fall
            // back to string comparison, e.g. two order-0 properties appear alphabetically.
            return propertiesCollection.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }

        private readonly int _order;
    }

    public class PropertyOrderPair : IComparable
    {
        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Ascending by order, then by name; comparing with a non-PropertyOrderPair throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int otherOrder = ((PropertyOrderPair)obj)._order;
            if (otherOrder == _order)
            {
                // Orders are the same, so compare the names.
                string otherName = ((PropertyOrderPair)obj)._name;
                return string.Compare(_name, otherName);
            }
            if (otherOrder > _order) return -1;
            return 1;
        }

        private readonly string _name;
        private readonly int _order;
    }
}
