using GalaSoft.MvvmLight.Command;
using LanraRa.ScriptCommand.R14443.FeliCa;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    /// <summary>
    /// The VM for the Read FeliCa commands.
    /// </summary>
    /// <remarks>11/08/2015</remarks>
    public class ReadFeliCaViewModel : ReadWriteFeliCaViewModel
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ReadFeliCaViewModel()
        { }

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="feliCaCommand">The FeliCa read command</param>
        public ReadFeliCaViewModel(CR14443_FeliCaReadCommand feliCaCommand)
                : base(feliCaCommand)
        {
            // Replaces the view made by the base constructor; the base view is dropped.
            View = new ReadWriteFeliCa { DataContext = this };
        }

        private string _blockDataError;

        /// <summary>
        /// The error message for the block data field.
        /// </summary>
        public string BlockDataError
        {
            get { return _blockDataError; }
            set
            {
                if (_blockDataError == value)
                    return;

                _blockDataError = value;
                RaisePropertyChanged("BlockDataError");
            }
        }

        /// <summary>
        /// The data expected by the command.
        /// </summary>
        public string ExpectedData
        {
            // The parameterless constructor leaves FeliCaCommand null; the getter copes with that
            // but the setter does not.
            get { return FeliCaCommand != null ? ((CR14443_FeliCaReadCommand)FeliCaCommand).ExpectedData : null; }
            set
            {
                if (((CR14443_FeliCaReadCommand)FeliCaCommand).ExpectedData == value)
                    return;

                ((CR14443_FeliCaReadCommand)FeliCaCommand).ExpectedData = value;
                // Expected data is hex text, so 32 characters make 16 bytes; 64 characters pass,
                // 40 set the error. A null value throws here.
                BlockDataError = ((CR14443_FeliCaReadCommand)FeliCaCommand).ExpectedData.Length % 32 != 0
                     ? "The expected data length shall be a multiple of 16 bytes"
                     : "";
                RaisePropertyChanged("ExpectedData");
            }
        }
    }
}
