/*
 * Starts the spy trace by posting messages on the MvvmLight default messenger, after first
 * choosing where the mplog file is written. The name mode selects the default location, the
 * script's own folder and name, or a path typed by the user. GetProperties builds the editor
 * fields and keeps two of them in fields, so that a later mode change can rewrite the mode
 * description and show or hide the path field through UpdateSpyParameters. At execution a path is
 * worked out from the mode. When one results, a file name message is posted before the start
 * message; otherwise only the start message is posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Messages.Scope;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Scope;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    public class CStartSpy : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private readonly string[] _arborescence = { "Miscellaneous", "Start Spy" };
        /// <summary>
        /// Used only in UserDefined mode; ExecuteNative ignores it in the other modes.
        /// </summary>
        private string _spyPath;
        /// <summary>
        /// Forwarded with the start message; true unless the user clears the checkbox.
        /// </summary>
        private bool _showSpyInViewer = true;
        private ESpyNameMode _spyNameMode;
        /// <summary>
        /// Both editor fields stay null until GetProperties runs, and UpdateSpyParameters does
        /// nothing while either is null.
        /// </summary>
        private StringTextBoxPropertyField _saveMplogPathField;
        private ComboBoxPropertyField _spyNameModeField;

        #endregion

        #region Constructors



        /// <summary>
        /// Constructor
        /// </summary>
        public CStartSpy()
        {
            // Default is the enum's first member and already the field's value, so the setter's
            // equality check makes this assignment raise no notification.
            SpyNameMode = ESpyNameMode.Default;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the other properties, this setter raises no user-interface description change.
        /// </summary>
        public bool ShowInViewer
        {
            get { return _showSpyInViewer; }
            set { _showSpyInViewer = value; }
        }

        ///<summary>
        /// Get the spyPath <see cref="String"/>
        ///</summary>
        public string SpyPath
        {
            get { return _spyPath; }
            set
            {
                // Notifies on every assignment, even when the path is unchanged.
                _spyPath = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public ESpyNameMode SpyNameMode
        {
            get { return _spyNameMode; }
            set
            {
                if (value != _spyNameMode)
                {
                    _spyNameMode = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                    // Keeps the description and path visibility in step with the new mode once the
                    // editor fields exist.
                    UpdateSpyParameters();
                }
            }
        }

        public enum ESpyNameMode
        {
            Default, SameAsScriptName, UserDefined
        }

        /// <summary>
        /// These labels become the combo box keys; all three differ, so building the dictionary
        /// from them finds no duplicate key.
        /// </summary>
        private static string SpyNameLabel(ESpyNameMode mode)
        {
            switch (mode)
            {
                case ESpyNameMode.SameAsScriptName:
                    return "Script name";
                case ESpyNameMode.UserDefined:
                    return "User defined";
                default:
                    return "Default";
            }
        }

        #endregion

        #region Override abstract member CAbstractCommand

        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>
                                 {
                                     new CheckBoxPropertyField("Show in viewer", "Enabled the display in the viewer plugin.",
                                                               PropertyHelper<CStartSpy>.GetProperty(t => t.ShowInViewer),
                                                               PropertyParameters.FieldType.CheckBox, true, this, this)                                     
                                 };

            // The combo maps each label to its boxed enum value, and the description reflects the
            // mode current at build time.
            _spyNameModeField = new ComboBoxPropertyField("Mplog name:", GetSpyModeDescription(), PropertyHelper<CStartSpy>.GetProperty(t => t.SpyNameMode), this)
                                {
                                    PossibleValues = Enum.GetValues(typeof(ESpyNameMode)).Cast<ESpyNameMode>().ToDictionary(SpyNameLabel, t => t as object),
                                    DefaultValue = SpyNameMode
                                };

            // The path field is shown only in UserDefined mode, the one case where SpyPath is
            // used.
            _saveMplogPathField = new StringTextBoxPropertyField("Save mplog in", "Defines the location of the file where the mplog file will be saved.",
                                                 PropertyHelper<CStartSpy>.GetProperty(t => t.SpyPath), FieldType.SaveFileTextBox, this)
            {
                ExtensionFilter = "MPLog file (*.mplog)|*.mplog",
                Visible = SpyNameMode == ESpyNameMode.UserDefined
            };

            properties.Add(_spyNameModeField);
            properties.Add(_saveMplogPathField);
            // Called after both fields are assigned, so the null guard passes and the description
            // and visibility match the current mode.
            UpdateSpyParameters();

            return properties;
        }

        /// <summary>
        /// Get the default name of the <see cref="CStartSpy"/> 
        /// </summary>
        public override string DefaultName
        {
            get { return "Start Spy"; }
        }

        /// <summary>
        /// Isn't used.
        /// </summary>
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Isn't used.
        /// </summary>
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        ///<summary>
        /// Get the ToolTipText <see cref="String"/>
        ///</summary>
        public override string ToolTipText
        {
            get { return "Start the spy"; }
        }

        ///<summary>
        /// Get the DescriptionText <see cref="String"/>
        ///</summary>
        public override string DescriptionText
        {
            get { return "Start the spy"; }
        }


        ///<summary>
        /// Get the Arborescence <see cref="String[]"/>
        ///</summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Before GetProperties has built the fields there is nothing to update, so the method
        /// returns at once.
        /// </summary>
        private void UpdateSpyParameters()
        {
            if (_spyNameModeField == null || _saveMplogPathField == null)
                return;

            _spyNameModeField.Description = GetSpyModeDescription();

            switch (SpyNameMode)
            {
                case ESpyNameMode.UserDefined:
                    _saveMplogPathField.Visible = true;
                    break;
                default:
                    _saveMplogPathField.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Returns one text per mode; any value that is neither SameAsScriptName nor UserDefined
        /// gets the default-location text.
        /// </summary>
        private string GetSpyModeDescription()
        {
            switch (SpyNameMode)
            {
                case ESpyNameMode.SameAsScriptName:
                    return "The mplog file is saved at the same location than the script file, with the same name.";
                case ESpyNameMode.UserDefined:
                    return "The mplog file is saved at the location defined by the user.";
                default:
                    return "The mplog file is saved at the default location defined in the settings of MPManager.";
            }

        }

        /// <summary>
        /// Clone the <see cref="CStartSpy"/>
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Setting SpyNameMode on the new clone calls UpdateSpyParameters, which returns early
            // because the clone has no editor fields yet.
            var clone = new CStartSpy() { ShowInViewer = ShowInViewer, SpyNameMode = SpyNameMode, SpyPath = SpyPath};
            return clone;
        }

        /// <summary>
        /// Check if the spy interface of the <see cref="ICoupler"/> is present.
        /// </summary>
        /// <param name="coupler"></param>
        public override bool Exists(ICoupler coupler)
        {
            // Availability depends only on whether the coupler offers a spy scope interface.
            return coupler.GetScopeInterface(EScopeInterface.Spy) != null;
        }


        /// <summary>
        /// Execute the <see cref="CStartSpy"/>
        /// </summary>
        /// <param name="coupler">The coupler on which <see cref="CStartSpy"/> is called</param>
        /// <param name="args"></param>
        /// <param name="parent"> </param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            //Gets a valid folder
            string spyPath = null;

            // Script-name mode puts the mplog beside the saved script, e.g. C:\s\test.lanrara
            // becomes C:\s\test.mplog; an unsaved script falls back to the spy trace directory.
            if (SpyNameMode == ESpyNameMode.SameAsScriptName)
            {
                // Reads the file name of the script currently open in the main view model.
                var scriptViewModel = ViewModelLocator.Instance.Main.CurrentScriptViewModel;
                spyPath = scriptViewModel.FileName;

                if (!File.Exists(spyPath))
                {

                    // A script that has never been saved has no name, so the trace is named
                    // "Script.mplog" in the spy trace directory.
                    if (string.IsNullOrWhiteSpace(spyPath))
                        spyPath = Path.Combine(CPersistentContext.SpyTraceDirectory, "Script.mplog");
                    else
                        spyPath = Path.Combine(CPersistentContext.SpyTraceDirectory,
                                                      scriptViewModel.FileNameWithoutPathAndExt + ".mplog");
                }
                else
                    spyPath = Path.Combine(Path.GetDirectoryName(spyPath), Path.GetFileNameWithoutExtension(spyPath) + ".mplog");
            }
            else if (SpyNameMode == ESpyNameMode.UserDefined)
            {
                // May be null or blank, in which case the code below posts only the start message.
                spyPath = SpyPath;
            }

            // Default mode leaves spyPath null, so no file name message is posted.
            if (string.IsNullOrWhiteSpace(spyPath))
            {
                Messenger.Default.Send(new StartStopSpyMessage(true, _showSpyInViewer));
            }
            else
            {
                // The file name message is posted before the start message.
                Messenger.Default.Send(new ChangeFilenameSpyMessage(spyPath));
                Messenger.Default.Send(new StartStopSpyMessage(true, _showSpyInViewer));
            }
        }

        #endregion
    }
}
