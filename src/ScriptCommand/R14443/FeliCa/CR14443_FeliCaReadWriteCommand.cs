/*
 * Holds the settings shared by FeliCa read and write script commands: the target IDm, whether that
 * IDm is used, the expected status bytes, and the service code and block list collections. Every
 * property setter calls OnUserInterfaceDescriptionChanged only when the stored value or collection
 * instance really changes. The copy constructor clones each element of both collections, so a copy
 * can be edited without touching its source. GetProperties asks the derived class for its view
 * model through BuildInterface and pairs it with a hex text field bound to ExpectedStatusBytes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;

#endregion

namespace LanraRa.ScriptCommand.R14443.FeliCa
{
    public abstract class CR14443_FeliCaReadWriteCommand : CAbstractCommand
    {
        /// <summary>
        /// Stays null until GetProperties runs, and is replaced by a new view model on every
        /// GetProperties call.
        /// </summary>
        protected ReadWriteFeliCaViewModel ViewModel { get; private set; }

        /// <summary>
        /// Supplies the derived command's own view model, and is called once per GetProperties
        /// call.
        /// </summary>
        protected abstract ReadWriteFeliCaViewModel BuildInterface();
        protected CR14443_FeliCaReadWriteCommand()
        {
            // ExpectedStatusBytes is left null here, which the status check in ExecuteNative
            // treats as no check.
            _idm = "";
            _customId = false;
            ServiceCodeList = new System.Collections.ObjectModel.ObservableCollection<FeliCaBlockHexaValue>();
            BlockListElements =  new System.Collections.ObjectModel.ObservableCollection<FeliCaBlockElement>();
        }

        /// <summary>
        /// Does not run the parameterless constructor, so any collection that is null on the source
        /// stays null on the copy.
        /// </summary>
        protected CR14443_FeliCaReadWriteCommand(CR14443_FeliCaReadWriteCommand feliCaCommand) : base(feliCaCommand)
        {
            if (feliCaCommand == null) return;
            // Assigned to the field directly, so copying the IDm raises no description-changed
            // notification, while CustomId and ExpectedStatusBytes go through their setters.
            _idm = feliCaCommand.Idm;
            CustomId = feliCaCommand.CustomId;
            ExpectedStatusBytes = feliCaCommand.ExpectedStatusBytes;
            // An empty source list is copied as an empty list, so the clone's list is not null
            // when the source's list is set.
            if (feliCaCommand.ServiceCodeList != null)
            {
                ServiceCodeList =
                    new System.Collections.ObjectModel.ObservableCollection<FeliCaBlockHexaValue>(
                        feliCaCommand.ServiceCodeList.Select(b => b.Clone()));
            }
            if (feliCaCommand.BlockListElements != null)
            {
                BlockListElements =
                    new System.Collections.ObjectModel.ObservableCollection<FeliCaBlockElement>(
                        feliCaCommand.BlockListElements.Select(b => b.Clone()));
            }
        }

        private string _idm;
        [XmlElement]
        public string Idm
        {
            get
            {
                return _idm;
            }

            set
            {
                if (_idm != value)
                {
                    _idm = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        private bool _customId;
        [XmlElement]
        public bool CustomId
        {
            get
            {
                return _customId;
            }

            set
            {
                if (_customId != value)
                {
                    _customId = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        private string _expectedStatusBytes;
        /// <summary>
        /// Expected status bytes
        /// </summary>
        [XmlElement]
        public string ExpectedStatusBytes
        {
            get
            {
                return _expectedStatusBytes;
            }
            set
            {
                if (_expectedStatusBytes != value)
                {
                    _expectedStatusBytes = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<FeliCaBlockHexaValue> _serviceCodeList;
        [XmlElement]
        public System.Collections.ObjectModel.ObservableCollection<FeliCaBlockHexaValue> ServiceCodeList
        {
            get { return _serviceCodeList; }
            set
            {
                // Compares instances, not contents: assigning a different collection with equal
                // items still notifies, while adding or removing items in the current collection
                // does not pass through this setter.
                if (!ReferenceEquals(_serviceCodeList, value))
                {
                    _serviceCodeList = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<FeliCaBlockElement> _blockListElements;
        [XmlElement]
        public System.Collections.ObjectModel.ObservableCollection<FeliCaBlockElement> BlockListElements
        {
            get { return _blockListElements; }
            set
            {
                if (!ReferenceEquals(_blockListElements, value))
                {
                    _blockListElements = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Rebuilt on every call, so any earlier view model is dropped and the custom field
            // below is bound to the new one.
            ViewModel = BuildInterface();
            // Bound by expression to ExpectedStatusBytes as a hexadecimal text box, so edits in
            // this field are written back through that property's setter.
            StringTextBoxPropertyField stb_status = new StringTextBoxPropertyField("Expected Status Bytes",
               "Define the expected Status Bytes in response to the command",
               PropertyHelper<CR14443_FeliCaReadWriteCommand>.GetProperty(t => t.ExpectedStatusBytes),
               FieldType.HexaStringTextBox, 4, 0, this);

            return new List<PropertyField>
            {
                new CustomPropertyField(ViewModel,this),
                stb_status              
            };
        }        
    }
}
