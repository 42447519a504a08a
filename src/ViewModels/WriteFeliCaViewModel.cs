/*
 * View model for editing a FeliCa write command's block data as hex strings, alongside the service
 * codes handled by ReadWriteFeliCaViewModel. It works on the collection the command exposes as
 * BlockDataList. It watches each block's ValueChanged event, and every change rechecks all blocks,
 * setting BlockDataError when any block is not 32 characters long. The command constructor adds
 * one all-zero block when the list starts empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.R14443.FeliCa;
using LanraRa.Views;

namespace LanraRa.ViewModels
{
    public class WriteFeliCaViewModel : ReadWriteFeliCaViewModel
    {
        private FeliCaBlockHexaValue _selectedBlockData;
        private string _blockDataError;

        public WriteFeliCaViewModel()
        {
        }

        public WriteFeliCaViewModel(CR14443_FeliCaWriteCommand feliCaCommand) : base(feliCaCommand)
        {
            View = new WriteFelica {DataContext = this};

            AddBlockDataCommand = new RelayCommand(AddBlockData);
            RemoveBlockDataCommand = new RelayCommand<FeliCaBlockHexaValue>(RemoveBlockData);

            BlockDataList = feliCaCommand.BlockDataList;

            // Subscribed before the existing blocks are hooked up, so a block added by the
            // AddBlockData call below arrives as an Add and gets its handler there.
            BlockDataList.CollectionChanged += BlockDataList_CollectionChanged;

            // Blocks already in the list also get their ValueChanged subscription.
            foreach (var block in BlockDataList.Where(b => b != null))
            {
                block.ValueChanged += BlockData_ValueChanged;
            }

            if (BlockDataList.Count == 0)
            {
                AddBlockData();
            }
        }

        public string BlockDataError
        {
            get { return _blockDataError; }
            set
            {
                if (_blockDataError != value)
                {
                    _blockDataError = value;
                    RaisePropertyChanged("BlockDataError");
                }
            }
        }

        /// <summary>
        /// A new service code defaults to "0900" and becomes the selected one.
        /// </summary>
        protected override void AddServiceCode()
        {
            ServiceCodeList.Add(new FeliCaBlockHexaValue("0900"));
            SelectedServiceCode = ServiceCodeList.Last();
            RaisePropertyChanged("ServiceCodeList");
        }

        public ObservableCollection<FeliCaBlockHexaValue> BlockDataList { get; set; }

        /// <summary>
        /// Attaches ValueChanged to added blocks and detaches it from removed ones, so a block is
        /// watched only while it is in the list. Null entries are skipped.
        /// </summary>
        private void BlockDataList_CollectionChanged(object sender,
                                                     System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item != null)
                        {
                            ((FeliCaBlockHexaValue) item).ValueChanged += BlockData_ValueChanged;
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item != null)
                        {
                            ((FeliCaBlockHexaValue) item).ValueChanged -= BlockData_ValueChanged;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks the whole list rather than only the sender, which is why RemoveBlockData can call
        /// it with null arguments. The 32 characters match the 16 bytes in the message at two hex
        /// digits per byte.
        /// </summary>
        private void BlockData_ValueChanged(object sender, System.EventArgs e)
        {
            FeliCaBlockHexaValue wrongServiceCode = (FeliCaBlockHexaValue) BlockDataList.FirstOrDefault(
                d => d.BlockValue.Length != 32);

            if (wrongServiceCode != null)
            {
                BlockDataError = "The Block Data must be 16 bytes long";
            }
            else
            {
                BlockDataError = "";
            }
            RaisePropertyChanged("BlockDataList");
        }

        public FeliCaBlockHexaValue SelectedBlockData
        {
            get { return _selectedBlockData; }
            set
            {
                if (_selectedBlockData != value)
                {
                    _selectedBlockData = value;
                    RaisePropertyChanged("SelectedBlockData");
                }
            }
        }

        private void AddBlockData()
        {
            // New blocks start as 32 zeros, which passes the length check.
            BlockDataList.Add(new FeliCaBlockHexaValue("00000000000000000000000000000000"));
            SelectedBlockData = BlockDataList.Last();
            RaisePropertyChanged("BlockDataList");
        }

        /// <summary>
        /// After a removal, the selection moves to the block now at the same index, or to the
        /// previous block when the last one was removed. For example, removing index 2 of 3 blocks
        /// selects index 1. The error text is then recomputed for the blocks that remain.
        /// </summary>
        private void RemoveBlockData(FeliCaBlockHexaValue eltToDelete)
        {
            int i = BlockDataList.IndexOf(eltToDelete);
            if (i != -1)
            {
                BlockDataList.RemoveAt(i);

                if (BlockDataList.Count > 0)
                {
                    SelectedBlockData = i < BlockDataList.Count ? BlockDataList[i] : BlockDataList[i - 1];
                }
            }
            BlockData_ValueChanged(null, null);
            RaisePropertyChanged("BlockDataList");
        }

        public RelayCommand AddBlockDataCommand { get; private set; }

        public RelayCommand<FeliCaBlockHexaValue> RemoveBlockDataCommand { get; private set; }
    }
}
