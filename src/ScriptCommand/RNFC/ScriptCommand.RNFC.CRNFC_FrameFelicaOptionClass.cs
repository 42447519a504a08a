/*
 * Offers the FeliCa frame option command, inherited from the FeliCa configure command, under an
 * NFC menu path with its own default name. It is available only on couplers that expose the RNFC
 * contactless interface, and cloning goes through the copy constructor.
 */
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
   public class CRNFC_FrameFelicaOption : LanraRa.ScriptCommand.R14443.FeliCa.Configure.CR_F_FrameFelicaOption
   {
      private readonly string[] _arborescence = new string[]{"NFC", "Passive Initiator 212/424kbits/s", "Frame FeliCa option"};

      /// <summary>
      ///   Constructeur
      /// </summary>
      public CRNFC_FrameFelicaOption()
      {
      }
      /// <summary>
      /// Constructeur
      /// </summary>
      public CRNFC_FrameFelicaOption(CRNFC_FrameFelicaOption toClone)
      {
         // A null source leaves the new command with its base defaults instead of throwing.
         if (toClone == null)
            return;

         PreamblePresence = toClone.PreamblePresence;
         Sync = toClone.Sync;
         Datafield = toClone.Datafield;
         PreambleDuration = toClone.PreambleDuration;
      }
      /// <summary>
      /// Does the command exist in the command set?
      /// </summary>
      public override bool Exists(ICoupler coupler)
      {
         if (coupler == null)
            return false;
         // The as cast yields null both when no interface comes back and when it is not IRNfc, so
         // either case reports the command as absent.
         IRNfc protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC) as IRNfc;
         return null != protocolInterface;
      }

      public override string[] Arborescence
      {
         get { return _arborescence; }
      }

      /// <summary>
      /// Default name
      /// </summary>
      [XmlIgnore]
      public override string DefaultName
      {
         // Evaluates to "NFC:Frame FeliCa option"; Trim has no effect on the literal.
         get { return ("NFC").Trim() + ":" + ("Frame FeliCa option"); }
      }

      public override IScriptCommand CloneWithSameArgs()
      {
          // The clone carries exactly the four values that the copy constructor copies.
          var cloneCRNFC_FrameFelicaOption = new CRNFC_FrameFelicaOption(this);
          return cloneCRNFC_FrameFelicaOption;
      }
   }
}
