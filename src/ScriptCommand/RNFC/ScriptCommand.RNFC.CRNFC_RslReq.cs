/*
 * Sends a parameterless RSL_REQ through the coupler's RNFC interface, listed under NFC and
 * Protocol. It is offered only on couplers that expose that interface. Having no arguments, it
 * shows empty in and out parameter texts, and cloning copies only the name and expected return
 * code.
 */
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
   /// <summary>A class representing a release request command</summary>
   /// <date>2017-02-06</date>
   public class CRNFC_RslReq : CAbstractCommand
   {
      /// <summary>
      /// Returned as the same array instance by Arborescence, so a caller changing an element
      /// changes it for every later read.
      /// </summary>
      private readonly string[] m_arborescence = new[] { "NFC", "Protocol", "Release Request (RSL_REQ)" };

      /// <summary>Gets the script command type</summary>
      [XmlIgnore]
      public override EScriptCommandType ScriptCommandType
      {
         get { return EScriptCommandType.ScriptContactLessCommand; }
      }

      /// <summary>Gets the default name</summary>
      [XmlIgnore]
      public override string DefaultName
      {
         get
         {
            const string fullname = "Release Request (RSL_REQ)";
            // Yields "NFC:RSL_REQ", the text between the parentheses.
            return "NFC".Trim() + ":" + fullname.Substring(fullname.IndexOf('(') + 1, fullname.LastIndexOf(')') - fullname.IndexOf('(') - 1);
         }
      }

      [XmlIgnore]
      public override string InParameter {
         get { return string.Empty; }
      }

      [XmlIgnore]
      public override string OutParameter {
         get { return string.Empty; }
      }

      #region ScriptCommand methods

      /// <summary>
      /// Determines whether [true] the command exists
      /// </summary>
      /// <returns> [true] if the command exists; otherwise, [false]</returns>
      /// <param name="coupler">An MPCom coupler device</param>
      /// <date>2008-02-18</date>
      public override bool Exists(ICoupler coupler)
      {
         if (coupler == null)
            return false;

         // The as cast turns a missing or non-IRNfc interface into null, which reports the command
         // as absent.
         var protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC) as IRNfc;
         return null != protocolInterface;
      }

      public override string ToolTipText
      {
         get { return "Release Request (RSL_REQ)"; }
      }

      public override string DescriptionText
      {
         get { return "Used to release a target"; }
      }

      public override string[] Arborescence
      {
         get { return m_arborescence; }
      } 

      public override IScriptCommand CloneWithSameArgs()
      {
         // Nothing else needs copying, since the command holds no arguments of its own.
         return new CRNFC_RslReq
         {
            Name = Name,
            ExpectedReturnCode = ExpectedReturnCode
         };
      }

      public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
      {
         base.ExecuteNative(coupler, args, parent);
        // Casts directly, so on a coupler that fails Exists this throws rather than skips, after
        // the base step has already run.
        var protocol = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.ContactLess_RNFC);
        protocol.RslReq();
      }

      #endregion
   }
}
