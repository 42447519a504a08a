/*
 * Defines a script step that only carries free text. It exposes the text as its input parameter
 * and reports itself available for any non-null coupler. The text is edited through one custom
 * property field backed by a comment view model. Setting the text raises the user-interface
 * description event so displays refresh, and cloning copies the name, expected return code and
 * text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels;

namespace LanraRa.ScriptCommand
{

    public class CComment : CAbstractCommand, IScriptCommand
    {

        private readonly string[] _arborescence = new string[] { "Miscellaneous", "Comment" };

        private string _comment = "";
        /// <summary>
        /// Held only in memory: the XmlIgnore on its property keeps it out of saved scripts, and
        /// CloneWithSameArgs does not copy it to the clone.
        /// </summary>
        private IScriptCommand _currentReplacedCommand;

        #region Public properties

        [XmlIgnore]
        public IScriptCommand CurrentReplacedCommand
        {
            get { return _currentReplacedCommand; }
            set { _currentReplacedCommand = value; }
        }

        [XmlElement]
        public string Comment
        {
            get { return _comment; }
            set
            {
                // Raises the event on every assignment, even when the new text equals the old one,
                // unlike setters elsewhere that compare first.
                _comment = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Command properties management

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Comment"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return _comment; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            return null != coupler;
        }

        public override string ToolTipText
        {
            get { return "Add a Comment"; }
        }

        public override string DescriptionText
        {
            get { return "A comment is a text used to give additional information about the script itself.\r\nThe command is not interpreted by the script engine.\r\n"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public bool Commented
        {
            // Always reports true and the setter discards the value, so the command reads as
            // commented whatever a caller assigns.
            get { return true; }
            set { }
        }

        #endregion

        #region Command builder

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call builds a fresh view model through BuildInterface, so the single returned
            // field shares no editing state with fields from earlier calls.
            return new List<PropertyField>
            {
                new CustomPropertyField(BuildInterface(), this)
            };
        }
        #endregion

        #region Command execution

        public override IScriptCommand CloneWithSameArgs()
        {
            CComment commentClone = new CComment
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Comment = Comment
            };
            return commentClone;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Virtual, so a derived type can supply another view model that GetProperties will then
        /// wrap.
        /// </summary>
        internal virtual CommentPropertyViewModel BuildInterface()
        {
            return new CommentPropertyViewModel(this);
        }

        #endregion
    }
}
