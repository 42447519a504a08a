/*
 * Holds one settable flag, CanInteract, and no other data.
 */
namespace LanraRa.ViewModels
{
    class CantLogInteractMessage
    {
        #region Properties

        public bool CanInteract { get; set; }

        #endregion
    }
}
