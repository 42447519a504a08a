namespace MPManager.LanraRa.Converter {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ConverterResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConverterResource() {
        }
        
        /// <summary>
        ///   Retourne une instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MPManager.LanraRa.Converter.ConverterResource", typeof(ConverterResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tb.
        /// </summary>
        internal static string ACTIVATIONCOLD_0 {
            get {
                return ResourceManager.GetString("ACTIVATIONCOLD_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NbAdditionalClockCycle.
        /// </summary>
        internal static string ACTIVATIONCOLD_1 {
            get {
                return ResourceManager.GetString("ACTIVATIONCOLD_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqActivationCold.
        /// </summary>
        internal static string ACTIVATIONCOLDseqcommand {
            get {
                return ResourceManager.GetString("ACTIVATIONCOLDseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ActivationSwpActivate.
        /// </summary>
        internal static string ACTIVATIONSWP_IO {
            get {
                return ResourceManager.GetString("ACTIVATIONSWP_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqActivationSwpActivate.
        /// </summary>
        internal static string ACTIVATIONSWP_IOseqcommand {
            get {
                return ResourceManager.GetString("ACTIVATIONSWP_IOseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ResetDuration.
        /// </summary>
        internal static string ACTIVATIONSWP_RESET_0 {
            get {
                return ResourceManager.GetString("ACTIVATIONSWP_RESET_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqActivationSwpReset.
        /// </summary>
        internal static string ACTIVATIONSWP_RESETseqcommand {
            get {
                return ResourceManager.GetString("ACTIVATIONSWP_RESETseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Te.
        /// </summary>
        internal static string ACTIVATIONWARM_0 {
            get {
                return ResourceManager.GetString("ACTIVATIONWARM_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NbAdditionalClockCycle.
        /// </summary>
        internal static string ACTIVATIONWARM_1 {
            get {
                return ResourceManager.GetString("ACTIVATIONWARM_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqActivationWarm.
        /// </summary>
        internal static string ACTIVATIONWARMseqcommand {
            get {
                return ResourceManager.GetString("ACTIVATIONWARMseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeA.CR14443_A_Anticollision.
        /// </summary>
        internal static string Anticollisioncommand {
            get {
                return ResourceManager.GetString("Anticollisioncommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ATR Based Action.
        /// </summary>
        internal static string Antitearing {
            get {
                return ResourceManager.GetString("Antitearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Action time (microsecond).
        /// </summary>
        internal static string Antitearing_TIME {
            get {
                return ResourceManager.GetString("Antitearing_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à AntiTearing.
        /// </summary>
        internal static string Antitearingname {
            get {
                return ResourceManager.GetString("Antitearingname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à APDU.
        /// </summary>
        internal static string APDU {
            get {
                return ResourceManager.GetString("APDU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CLA INS P1 P2.
        /// </summary>
        internal static string APDU_HEADER {
            get {
                return ResourceManager.GetString("APDU_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à lc.
        /// </summary>
        internal static string APDU_LC {
            get {
                return ResourceManager.GetString("APDU_LC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à lcdata.
        /// </summary>
        internal static string APDU_LCDATA {
            get {
                return ResourceManager.GetString("APDU_LCDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à le.
        /// </summary>
        internal static string APDU_LE {
            get {
                return ResourceManager.GetString("APDU_LE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à output data.
        /// </summary>
        internal static string APDU_OUTDATA {
            get {
                return ResourceManager.GetString("APDU_OUTDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à sw1sw2.
        /// </summary>
        internal static string APDU_SW {
            get {
                return ResourceManager.GetString("APDU_SW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à APDU l2.
        /// </summary>
        internal static string Apdu2 {
            get {
                return ResourceManager.GetString("Apdu2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CLA INS P1 P2.
        /// </summary>
        internal static string Apdu2_HEADER {
            get {
                return ResourceManager.GetString("Apdu2_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à lc.
        /// </summary>
        internal static string Apdu2_LC {
            get {
                return ResourceManager.GetString("Apdu2_LC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à lcdata.
        /// </summary>
        internal static string Apdu2_LCDATA {
            get {
                return ResourceManager.GetString("Apdu2_LCDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à le.
        /// </summary>
        internal static string Apdu2_LE {
            get {
                return ResourceManager.GetString("Apdu2_LE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à output data.
        /// </summary>
        internal static string Apdu2_OUTDATA {
            get {
                return ResourceManager.GetString("Apdu2_OUTDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à sw1sw2.
        /// </summary>
        internal static string Apdu2_SW {
            get {
                return ResourceManager.GetString("Apdu2_SW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816SendApdu.
        /// </summary>
        internal static string Apdu2command {
            get {
                return ResourceManager.GetString("Apdu2command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Apdu2.
        /// </summary>
        internal static string Apdu2name {
            get {
                return ResourceManager.GetString("Apdu2name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816SendApdu.
        /// </summary>
        internal static string APDUcommand {
            get {
                return ResourceManager.GetString("APDUcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à APDU.
        /// </summary>
        internal static string APDUname {
            get {
                return ResourceManager.GetString("APDUname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeB.CR14443_B_Attrib.
        /// </summary>
        internal static string Attribcommand {
            get {
                return ResourceManager.GetString("Attribcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CONTACT.
        /// </summary>
        internal static string CONTACT_0 {
            get {
                return ResourceManager.GetString("CONTACT_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CONTACT.
        /// </summary>
        internal static string CONTACT_1 {
            get {
                return ResourceManager.GetString("CONTACT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Root sequence.
        /// </summary>
        internal static string CONTACT_2 {
            get {
                return ResourceManager.GetString("CONTACT_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqContact.
        /// </summary>
        internal static string CONTACTseqcommand {
            get {
                return ResourceManager.GetString("CONTACTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RstToClk.
        /// </summary>
        internal static string DEACTIVATION_0 {
            get {
                return ResourceManager.GetString("DEACTIVATION_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ClkToVpp.
        /// </summary>
        internal static string DEACTIVATION_1 {
            get {
                return ResourceManager.GetString("DEACTIVATION_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IoToVcc.
        /// </summary>
        internal static string DEACTIVATION_2 {
            get {
                return ResourceManager.GetString("DEACTIVATION_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqDeactivation.
        /// </summary>
        internal static string DEACTIVATIONseqcommand {
            get {
                return ResourceManager.GetString("DEACTIVATIONseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ActivationSwpDeactivate.
        /// </summary>
        internal static string DEACTIVATIONSWP_IO {
            get {
                return ResourceManager.GetString("DEACTIVATIONSWP_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqActivationSwpDeactivate.
        /// </summary>
        internal static string DEACTIVATIONSWP_IOseqcommand {
            get {
                return ResourceManager.GetString("DEACTIVATIONSWP_IOseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-16&quot;?&gt;
        ///&lt;SequenceItem Version=&quot;3.6.0.99&quot;&gt;
        ///  &lt;Dialog Button=&quot;PopUp&quot;&gt;
        ///    &lt;Text&gt;Add a sequence&lt;/Text&gt;
        ///    &lt;Title&gt;Add a sequence&lt;/Title&gt;
        ///    &lt;Type&gt;No inputs&lt;/Type&gt;
        ///  &lt;/Dialog&gt;
        ///  &lt;Sequence Expanded=&quot;False&quot; CanRun=&quot;True&quot; SystemName=&quot;Unknown&quot; TargetExecution=&quot;True&quot; Display=&quot;False&quot; Inherited=&quot;False&quot; Encapsulate=&quot;False&quot; ActivationType=&quot;CardDetection&quot;&gt;
        ///    &lt;Command Name=&quot;Root sequence of Activation + Exchange&quot; Title= [le reste de la chaîne a été tronqué]&quot;;.
        /// </summary>
        internal static string DefaultConfiguration {
            get {
                return ResourceManager.GetString("DefaultConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-16&quot;?&gt;
        ///&lt;SequenceItem Version=&quot;4.0.0.0&quot; SystemName=&quot;Communication&quot;&gt;
        ///  &lt;Dialog Button=&quot;PopUp&quot; Mute=&quot;False&quot; IsOption=&quot;False&quot; Option=&quot;&quot;&gt;
        ///    &lt;Text&gt;Add Interface&lt;/Text&gt;
        ///    &lt;Title&gt;Add Interface&lt;/Title&gt;
        ///    &lt;Type&gt;No inputs&lt;/Type&gt;
        ///  &lt;/Dialog&gt;
        ///  &lt;Sequence Expanded=&quot;False&quot; CanRun=&quot;True&quot; TargetExecution=&quot; [le reste de la chaîne a été tronqué]&quot;;.
        /// </summary>
        internal static string DefaultInterface {
            get {
                return ResourceManager.GetString("DefaultInterface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Deselect.
        /// </summary>
        internal static string Deselect {
            get {
                return ResourceManager.GetString("Deselect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.CR14443_Deselect.
        /// </summary>
        internal static string Deselectcommand {
            get {
                return ResourceManager.GetString("Deselectcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Deselect.
        /// </summary>
        internal static string Deselectname {
            get {
                return ResourceManager.GetString("Deselectname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exchange Command.
        /// </summary>
        internal static string ExchangeCommand {
            get {
                return ResourceManager.GetString("ExchangeCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Command.
        /// </summary>
        internal static string ExchangeCommand_COMMAND {
            get {
                return ResourceManager.GetString("ExchangeCommand_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LNG.
        /// </summary>
        internal static string ExchangeCommand_LNG {
            get {
                return ResourceManager.GetString("ExchangeCommand_LNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.CR14443_ExchangeCommand.
        /// </summary>
        internal static string ExchangeCommandcommand {
            get {
                return ResourceManager.GetString("ExchangeCommandcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ExchangeCommand.
        /// </summary>
        internal static string ExchangeCommandname {
            get {
                return ResourceManager.GetString("ExchangeCommandname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGRECEIVE {
            get {
                return ResourceManager.GetString("EXCHGRECEIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NbCharacters.
        /// </summary>
        internal static string EXCHGRECEIVE_0 {
            get {
                return ResourceManager.GetString("EXCHGRECEIVE_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqExchgReceive.
        /// </summary>
        internal static string EXCHGRECEIVEseqcommand {
            get {
                return ResourceManager.GetString("EXCHGRECEIVEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSEND {
            get {
                return ResourceManager.GetString("EXCHGSEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSEND_0 {
            get {
                return ResourceManager.GetString("EXCHGSEND_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqExchgSend.
        /// </summary>
        internal static string EXCHGSENDseqcommand {
            get {
                return ResourceManager.GetString("EXCHGSENDseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSWP_RECEIVE {
            get {
                return ResourceManager.GetString("EXCHGSWP_RECEIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NbCharacters.
        /// </summary>
        internal static string EXCHGSWP_RECEIVE_0 {
            get {
                return ResourceManager.GetString("EXCHGSWP_RECEIVE_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSwpExchgReceive.
        /// </summary>
        internal static string EXCHGSWP_RECEIVEseqcommand {
            get {
                return ResourceManager.GetString("EXCHGSWP_RECEIVEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSWP_SEND {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSWP_SEND_0 {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSWP_SEND_CRC {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND_CRC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Characters.
        /// </summary>
        internal static string EXCHGSWP_SEND_CRC_0 {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND_CRC_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Crc.
        /// </summary>
        internal static string EXCHGSWP_SEND_CRC_1 {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND_CRC_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqExchgSwpSendCrc.
        /// </summary>
        internal static string EXCHGSWP_SEND_CRCseqcommand {
            get {
                return ResourceManager.GetString("EXCHGSWP_SEND_CRCseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSwpExchgSend.
        /// </summary>
        internal static string EXCHGSWP_SENDseqcommand {
            get {
                return ResourceManager.GetString("EXCHGSWP_SENDseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.FeliCa.CR14443_FelicaPollingCommand.
        /// </summary>
        internal static string FelicaPollingCommandcommand {
            get {
                return ResourceManager.GetString("FelicaPollingCommandcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ATR.
        /// </summary>
        internal static string GATR {
            get {
                return ResourceManager.GetString("GATR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à History bytes.
        /// </summary>
        internal static string GATR_ATR {
            get {
                return ResourceManager.GetString("GATR_ATR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GetATR.
        /// </summary>
        internal static string GATRname {
            get {
                return ResourceManager.GetString("GATRname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HALTA.
        /// </summary>
        internal static string HaltA {
            get {
                return ResourceManager.GetString("HaltA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeA.CR14443_A_Halt.
        /// </summary>
        internal static string HaltAcommand {
            get {
                return ResourceManager.GetString("HaltAcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HaltA.
        /// </summary>
        internal static string HaltAname {
            get {
                return ResourceManager.GetString("HaltAname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HaltB.
        /// </summary>
        internal static string HaltB {
            get {
                return ResourceManager.GetString("HaltB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeB.CR14443_B_Halt.
        /// </summary>
        internal static string HaltBcommand {
            get {
                return ResourceManager.GetString("HaltBcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HaltB.
        /// </summary>
        internal static string HaltBname {
            get {
                return ResourceManager.GetString("HaltBname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IFS.
        /// </summary>
        internal static string IFS {
            get {
                return ResourceManager.GetString("IFS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IFS.
        /// </summary>
        internal static string IFS_SIZE {
            get {
                return ResourceManager.GetString("IFS_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.T1.CR7816T1SendIfs.
        /// </summary>
        internal static string IFScommand {
            get {
                return ResourceManager.GetString("IFScommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IFS.
        /// </summary>
        internal static string IFSname {
            get {
                return ResourceManager.GetString("IFSname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (Hexadecimal).
        /// </summary>
        internal static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Max Retry.
        /// </summary>
        internal static string MaxRetry {
            get {
                return ResourceManager.GetString("MaxRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqMeasureBurst.
        /// </summary>
        internal static string MEASUREBURSTseqcommand {
            get {
                return ResourceManager.GetString("MEASUREBURSTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Close.
        /// </summary>
        internal static string MmcClose {
            get {
                return ResourceManager.GetString("MmcClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MMC.
        /// </summary>
        internal static string MmcCommand {
            get {
                return ResourceManager.GetString("MmcCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MMC.
        /// </summary>
        internal static string MmcInit {
            get {
                return ResourceManager.GetString("MmcInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Received Data.
        /// </summary>
        internal static string MmcReceiveData {
            get {
                return ResourceManager.GetString("MmcReceiveData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Command.
        /// </summary>
        internal static string MmcSendCommand {
            get {
                return ResourceManager.GetString("MmcSendCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data.
        /// </summary>
        internal static string MmcSendData {
            get {
                return ResourceManager.GetString("MmcSendData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BitSampling.
        /// </summary>
        internal static string PARAMETERBITSAMPLING {
            get {
                return ResourceManager.GetString("PARAMETERBITSAMPLING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à AllBitSampling.
        /// </summary>
        internal static string PARAMETERBITSAMPLING_0 {
            get {
                return ResourceManager.GetString("PARAMETERBITSAMPLING_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqBitSampling.
        /// </summary>
        internal static string PARAMETERBITSAMPLINGseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERBITSAMPLINGseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ClockSource.
        /// </summary>
        internal static string PARAMETERCLOCKSOURCE {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSOURCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CLOCK SOURCE.
        /// </summary>
        internal static string PARAMETERCLOCKSOURCE_0 {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSOURCE_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqClockSource.
        /// </summary>
        internal static string PARAMETERCLOCKSOURCEseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSOURCEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tg.
        /// </summary>
        internal static string PARAMETERCLOCKSTOP_0 {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSTOP_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Th.
        /// </summary>
        internal static string PARAMETERCLOCKSTOP_1 {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSTOP_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqClockStop.
        /// </summary>
        internal static string PARAMETERCLOCKSTOPseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERCLOCKSTOPseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string PARAMETERDUTYCYCLE_0 {
            get {
                return ResourceManager.GetString("PARAMETERDUTYCYCLE_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqDutyCycle.
        /// </summary>
        internal static string PARAMETERDUTYCYCLEseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERDUTYCYCLEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BitEtuWidth.
        /// </summary>
        internal static string PARAMETERETUWIDTH {
            get {
                return ResourceManager.GetString("PARAMETERETUWIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ETU WIDTH (in 1/4 clock cycles).
        /// </summary>
        internal static string PARAMETERETUWIDTH_0 {
            get {
                return ResourceManager.GetString("PARAMETERETUWIDTH_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqBitEtuWitdh.
        /// </summary>
        internal static string PARAMETERETUWIDTHseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERETUWIDTHseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string PARAMETERFREQUENCY_0 {
            get {
                return ResourceManager.GetString("PARAMETERFREQUENCY_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqFreq.
        /// </summary>
        internal static string PARAMETERFREQUENCYseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERFREQUENCYseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à GuardTimeValue.
        /// </summary>
        internal static string PARAMETERGUARDTIME_0 {
            get {
                return ResourceManager.GetString("PARAMETERGUARDTIME_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à AdditionalTimeValue.
        /// </summary>
        internal static string PARAMETERGUARDTIME_1 {
            get {
                return ResourceManager.GetString("PARAMETERGUARDTIME_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqGuardTime.
        /// </summary>
        internal static string PARAMETERGUARDTIMEseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERGUARDTIMEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParityIn.
        /// </summary>
        internal static string PARAMETERPARITYIN {
            get {
                return ResourceManager.GetString("PARAMETERPARITYIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SamplingMoment.
        /// </summary>
        internal static string PARAMETERPARITYIN_0 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYIN_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Delay.
        /// </summary>
        internal static string PARAMETERPARITYIN_1 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYIN_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Iteration.
        /// </summary>
        internal static string PARAMETERPARITYIN_2 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYIN_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParityIn.
        /// </summary>
        internal static string PARAMETERPARITYINseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERPARITYINseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParityOut.
        /// </summary>
        internal static string PARAMETERPARITYOUT {
            get {
                return ResourceManager.GetString("PARAMETERPARITYOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à StartValue.
        /// </summary>
        internal static string PARAMETERPARITYOUT_0 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYOUT_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Duration.
        /// </summary>
        internal static string PARAMETERPARITYOUT_1 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYOUT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Iteration.
        /// </summary>
        internal static string PARAMETERPARITYOUT_3 {
            get {
                return ResourceManager.GetString("PARAMETERPARITYOUT_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParityOut.
        /// </summary>
        internal static string PARAMETERPARITYOUTseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERPARITYOUTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PullUp.
        /// </summary>
        internal static string PARAMETERPULLUP {
            get {
                return ResourceManager.GetString("PARAMETERPULLUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string PARAMETERPULLUP_0 {
            get {
                return ResourceManager.GetString("PARAMETERPULLUP_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CseqPullUp.
        /// </summary>
        internal static string PARAMETERPULLUPseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERPULLUPseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ReturnGuardTime.
        /// </summary>
        internal static string PARAMETERRGT1 {
            get {
                return ResourceManager.GetString("PARAMETERRGT1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ReturnGuardTimeValue.
        /// </summary>
        internal static string PARAMETERRGT1_0 {
            get {
                return ResourceManager.GetString("PARAMETERRGT1_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à AdditionalValue.
        /// </summary>
        internal static string PARAMETERRGT1_1 {
            get {
                return ResourceManager.GetString("PARAMETERRGT1_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqReturnGuardTime.
        /// </summary>
        internal static string PARAMETERRGT1seqcommand {
            get {
                return ResourceManager.GetString("PARAMETERRGT1seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpbaudRate.
        /// </summary>
        internal static string PARAMETERSWP_BAUDRATE {
            get {
                return ResourceManager.GetString("PARAMETERSWP_BAUDRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BaudRateValue.
        /// </summary>
        internal static string PARAMETERSWP_BAUDRATE_0 {
            get {
                return ResourceManager.GetString("PARAMETERSWP_BAUDRATE_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParametersSwpBaudRate.
        /// </summary>
        internal static string PARAMETERSWP_BAUDRATEseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERSWP_BAUDRATEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpModulation.
        /// </summary>
        internal static string PARAMETERSWP_MODULATION {
            get {
                return ResourceManager.GetString("PARAMETERSWP_MODULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à State0Duration.
        /// </summary>
        internal static string PARAMETERSWP_MODULATION_0 {
            get {
                return ResourceManager.GetString("PARAMETERSWP_MODULATION_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à State1Duration.
        /// </summary>
        internal static string PARAMETERSWP_MODULATION_1 {
            get {
                return ResourceManager.GetString("PARAMETERSWP_MODULATION_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParametersSwpModulation.
        /// </summary>
        internal static string PARAMETERSWP_MODULATIONseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERSWP_MODULATIONseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpThreshold.
        /// </summary>
        internal static string PARAMETERSWP_THRESHOLD {
            get {
                return ResourceManager.GetString("PARAMETERSWP_THRESHOLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ThresholdValue.
        /// </summary>
        internal static string PARAMETERSWP_THRESHOLD_0 {
            get {
                return ResourceManager.GetString("PARAMETERSWP_THRESHOLD_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParametersSwpThresHold.
        /// </summary>
        internal static string PARAMETERSWP_THRESHOLDseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERSWP_THRESHOLDseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vcc.
        /// </summary>
        internal static string PARAMETERVCC {
            get {
                return ResourceManager.GetString("PARAMETERVCC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string PARAMETERVCC_0 {
            get {
                return ResourceManager.GetString("PARAMETERVCC_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqVcc.
        /// </summary>
        internal static string PARAMETERVCCseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERVCCseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VilVih.
        /// </summary>
        internal static string PARAMETERVILVIH {
            get {
                return ResourceManager.GetString("PARAMETERVILVIH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VilValue.
        /// </summary>
        internal static string PARAMETERVILVIH_0 {
            get {
                return ResourceManager.GetString("PARAMETERVILVIH_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VihValue.
        /// </summary>
        internal static string PARAMETERVILVIH_1 {
            get {
                return ResourceManager.GetString("PARAMETERVILVIH_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqVilVih.
        /// </summary>
        internal static string PARAMETERVILVIHseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERVILVIHseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VolVoh.
        /// </summary>
        internal static string PARAMETERVOLVOH {
            get {
                return ResourceManager.GetString("PARAMETERVOLVOH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VolValue.
        /// </summary>
        internal static string PARAMETERVOLVOH_0 {
            get {
                return ResourceManager.GetString("PARAMETERVOLVOH_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à VohValue.
        /// </summary>
        internal static string PARAMETERVOLVOH_1 {
            get {
                return ResourceManager.GetString("PARAMETERVOLVOH_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqVolVoh.
        /// </summary>
        internal static string PARAMETERVOLVOHseqcommand {
            get {
                return ResourceManager.GetString("PARAMETERVOLVOHseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;Dialog Button=&quot;PopUp&quot;&gt;
        ///      &lt;Text&gt;Root sequence&lt;/Text&gt;
        ///      &lt;Title&gt;Perturbation&lt;/Title&gt;
        ///      &lt;Type&gt;GLITCH ON CLOCK&lt;/Type&gt;
        ///    &lt;/Dialog&gt;.
        /// </summary>
        internal static string PERTURBATIONGLITCHCLOCK {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHCLOCK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choose a phase.
        /// </summary>
        internal static string PERTURBATIONGLITCHCLOCK_0 {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHCLOCK_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;Enter a time in microseconds for the glitch width.
        ///&lt;br/&gt;Select a phase of the ATR where the glitch is sending.&gt;.
        /// </summary>
        internal static string PERTURBATIONGLITCHCLOCK_1 {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHCLOCK_1", resourceCulture);
            }
        }
        
        internal static string PERTURBATIONGLITCHCLOCK_2 {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHCLOCK_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;Dialog Button=&quot;PopUp&quot;&gt;
        ///      &lt;Text&gt;Root sequence&lt;/Text&gt;
        ///      &lt;Title&gt;Perturbation&lt;/Title&gt;
        ///      &lt;Type&gt;GLITCH ON VCC&lt;/Type&gt;
        ///    &lt;/Dialog&gt;.
        /// </summary>
        internal static string PERTURBATIONGLITCHVCC {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHVCC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choose a phase.
        /// </summary>
        internal static string PERTURBATIONGLITCHVCC_0 {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHVCC_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;Enter a time in microseconds for the glitch width.
        ///&lt;br/&gt;Select a phase of the ATR where the glitch is sending.&gt;.
        /// </summary>
        internal static string PERTURBATIONGLITCHVCC_1 {
            get {
                return ResourceManager.GetString("PERTURBATIONGLITCHVCC_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parity.
        /// </summary>
        internal static string PERTURBATIONPARITYIN {
            get {
                return ResourceManager.GetString("PERTURBATIONPARITYIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParity.
        /// </summary>
        internal static string PERTURBATIONPARITYINseqcommand {
            get {
                return ResourceManager.GetString("PERTURBATIONPARITYINseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parity.
        /// </summary>
        internal static string PERTURBATIONPARITYOUT {
            get {
                return ResourceManager.GetString("PERTURBATIONPARITYOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Select a set of bit to disable.
        /// </summary>
        internal static string PERTURBATIONPARITYOUT_0 {
            get {
                return ResourceManager.GetString("PERTURBATIONPARITYOUT_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqParity.
        /// </summary>
        internal static string PERTURBATIONPARITYOUTseqcommand {
            get {
                return ResourceManager.GetString("PERTURBATIONPARITYOUTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PerturbationSwpRawFrame.
        /// </summary>
        internal static string PERTURBATIONSWP_RAW_FRAME {
            get {
                return ResourceManager.GetString("PERTURBATIONSWP_RAW_FRAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NbBit.
        /// </summary>
        internal static string PERTURBATIONSWP_RAW_FRAME_0 {
            get {
                return ResourceManager.GetString("PERTURBATIONSWP_RAW_FRAME_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Frame.
        /// </summary>
        internal static string PERTURBATIONSWP_RAW_FRAME_1 {
            get {
                return ResourceManager.GetString("PERTURBATIONSWP_RAW_FRAME_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqPerturbationSwpRawFrame.
        /// </summary>
        internal static string PERTURBATIONSWP_RAW_FRAMEseqcommand {
            get {
                return ResourceManager.GetString("PERTURBATIONSWP_RAW_FRAMEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PICC Response Time.
        /// </summary>
        internal static string PICCResponseTime {
            get {
                return ResourceManager.GetString("PICCResponseTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Timeout Duration (etu).
        /// </summary>
        internal static string PICCResponseTime_PARAM {
            get {
                return ResourceManager.GetString("PICCResponseTime_PARAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.CR14443_PiccResponseTime.
        /// </summary>
        internal static string PICCResponseTimecommand {
            get {
                return ResourceManager.GetString("PICCResponseTimecommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PICC Response Time.
        /// </summary>
        internal static string PICCResponseTimename {
            get {
                return ResourceManager.GetString("PICCResponseTimename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOff.
        /// </summary>
        internal static string POFF {
            get {
                return ResourceManager.GetString("POFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816Deactivate.
        /// </summary>
        internal static string POFFcommand {
            get {
                return ResourceManager.GetString("POFFcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOff.
        /// </summary>
        internal static string POFFname {
            get {
                return ResourceManager.GetString("POFFname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOff.
        /// </summary>
        internal static string PowerOff {
            get {
                return ResourceManager.GetString("PowerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816Deactivate.
        /// </summary>
        internal static string PowerOffcommand {
            get {
                return ResourceManager.GetString("PowerOffcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOff.
        /// </summary>
        internal static string PowerOffname {
            get {
                return ResourceManager.GetString("PowerOffname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOn.
        /// </summary>
        internal static string PowerOn {
            get {
                return ResourceManager.GetString("PowerOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816Activate.
        /// </summary>
        internal static string PowerOncommand {
            get {
                return ResourceManager.GetString("PowerOncommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PowerOn.
        /// </summary>
        internal static string PowerOnname {
            get {
                return ResourceManager.GetString("PowerOnname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PPS/PTS.
        /// </summary>
        internal static string PPS {
            get {
                return ResourceManager.GetString("PPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Param D.
        /// </summary>
        internal static string PPS_PARAMD {
            get {
                return ResourceManager.GetString("PPS_PARAMD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Param F.
        /// </summary>
        internal static string PPS_PARAMF {
            get {
                return ResourceManager.GetString("PPS_PARAMF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Selected Protocol.
        /// </summary>
        internal static string PPS_PROTOCOL {
            get {
                return ResourceManager.GetString("PPS_PROTOCOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R7816.CR7816SendPps.
        /// </summary>
        internal static string PPScommand {
            get {
                return ResourceManager.GetString("PPScommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PPS.
        /// </summary>
        internal static string PPSname {
            get {
                return ResourceManager.GetString("PPSname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.TypeA.CR14443_A_SendPps.
        /// </summary>
        internal static string PPSRequestcommand {
            get {
                return ResourceManager.GetString("PPSRequestcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RCMD.
        /// </summary>
        internal static string RCMD {
            get {
                return ResourceManager.GetString("RCMD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RemoteCommand.
        /// </summary>
        internal static string RCMD_REMOTECMD {
            get {
                return ResourceManager.GetString("RCMD_REMOTECMD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ExpectedAnswer.
        /// </summary>
        internal static string RCMD_REPREMOTE {
            get {
                return ResourceManager.GetString("RCMD_REPREMOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.CRemoteCommand.
        /// </summary>
        internal static string RCMDcommand {
            get {
                return ResourceManager.GetString("RCMDcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remote Command.
        /// </summary>
        internal static string RCMDname {
            get {
                return ResourceManager.GetString("RCMDname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RequestA.
        /// </summary>
        internal static string RequestA {
            get {
                return ResourceManager.GetString("RequestA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeA.CR14443_A_Request.
        /// </summary>
        internal static string RequestAcommand {
            get {
                return ResourceManager.GetString("RequestAcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RequestA.
        /// </summary>
        internal static string RequestAname {
            get {
                return ResourceManager.GetString("RequestAname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeA.CR14443_A_SendFreeRATS.
        /// </summary>
        internal static string RequestATScommand {
            get {
                return ResourceManager.GetString("RequestATScommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RequestB.
        /// </summary>
        internal static string RequestB {
            get {
                return ResourceManager.GetString("RequestB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nb Slots.
        /// </summary>
        internal static string RequestB_SLOT {
            get {
                return ResourceManager.GetString("RequestB_SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeB.CR14443_B_Request.
        /// </summary>
        internal static string RequestBcommand {
            get {
                return ResourceManager.GetString("RequestBcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RequestB.
        /// </summary>
        internal static string RequestBname {
            get {
                return ResourceManager.GetString("RequestBname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DataRate.
        /// </summary>
        internal static string SCENARIODOCHANGE_DATA_RATE {
            get {
                return ResourceManager.GetString("SCENARIODOCHANGE_DATA_RATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_DataRate.
        /// </summary>
        internal static string SCENARIODOCHANGE_DATA_RATEseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOCHANGE_DATA_RATEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exchange.
        /// </summary>
        internal static string SCENARIODOEXCHANGE {
            get {
                return ResourceManager.GetString("SCENARIODOEXCHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_Exchange.
        /// </summary>
        internal static string SCENARIODOEXCHANGEseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOEXCHANGEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RfField.
        /// </summary>
        internal static string SCENARIODOFIELD_STRENGTH {
            get {
                return ResourceManager.GetString("SCENARIODOFIELD_STRENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string SCENARIODOFIELD_STRENGTH_0 {
            get {
                return ResourceManager.GetString("SCENARIODOFIELD_STRENGTH_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_PowerOn.
        /// </summary>
        internal static string SCENARIODOFIELD_STRENGTHseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOFIELD_STRENGTHseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParityError.
        /// </summary>
        internal static string SCENARIODOPARITY_ERROR {
            get {
                return ResourceManager.GetString("SCENARIODOPARITY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ParameterValue.
        /// </summary>
        internal static string SCENARIODOPARITY_ERROR_0 {
            get {
                return ResourceManager.GetString("SCENARIODOPARITY_ERROR_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_Perturbation.
        /// </summary>
        internal static string SCENARIODOPARITY_ERRORseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOPARITY_ERRORseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Delay.
        /// </summary>
        internal static string SCENARIODOTEMPO {
            get {
                return ResourceManager.GetString("SCENARIODOTEMPO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Root sequence.
        /// </summary>
        internal static string SCENARIODOTEMPO_0 {
            get {
                return ResourceManager.GetString("SCENARIODOTEMPO_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FrameDelayTime.
        /// </summary>
        internal static string SCENARIODOTEMPOseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOTEMPOseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TriggerOut.
        /// </summary>
        internal static string SCENARIODOTRIGGER_OUT {
            get {
                return ResourceManager.GetString("SCENARIODOTRIGGER_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_TriggerOut.
        /// </summary>
        internal static string SCENARIODOTRIGGER_OUTseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOTRIGGER_OUTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UserEvent.
        /// </summary>
        internal static string SCENARIODOUSER_EVENT {
            get {
                return ResourceManager.GetString("SCENARIODOUSER_EVENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_UserEvent.
        /// </summary>
        internal static string SCENARIODOUSER_EVENTseqcommand {
            get {
                return ResourceManager.GetString("SCENARIODOUSER_EVENTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB1 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB1seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB1seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB2 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB2seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB2seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB3 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB3seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB3seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB4 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB4seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB4seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB5 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB5seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB5seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB6 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB6seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB6seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB7 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB7seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB7seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB8 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERB8seqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERB8seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ClCardType.
        /// </summary>
        internal static string SCENARIOPARAMETERCARD_TYPE {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERCARD_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_SelectCardType.
        /// </summary>
        internal static string SCENARIOPARAMETERCARD_TYPEseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERCARD_TYPEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETEREGT {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETEREGT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETEREGTseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETEREGTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETEREOF {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETEREOF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETEREOFseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETEREOFseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSOF_HIGH {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSOF_HIGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSOF_HIGHseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSOF_HIGHseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSOF_LOW {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSOF_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  V.
        /// </summary>
        internal static string SCENARIOPARAMETERSOF_LOW_0 {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSOF_LOW_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSOF_LOWseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSOF_LOWseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSTART_BIT {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSTART_BIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSTART_BITseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSTART_BITseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSTOP_BIT {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSTOP_BIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_FramingTypeB.
        /// </summary>
        internal static string SCENARIOPARAMETERSTOP_BITseqcommand {
            get {
                return ResourceManager.GetString("SCENARIOPARAMETERSTOP_BITseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Select Data Rate.
        /// </summary>
        internal static string SelectDataRate {
            get {
                return ResourceManager.GetString("SelectDataRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Target -&gt; Reader. Exemple: 847.
        /// </summary>
        internal static string SelectDataRate_RX {
            get {
                return ResourceManager.GetString("SelectDataRate_RX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reader -&gt; Target. Exemple: 847.
        /// </summary>
        internal static string SelectDataRate_TX {
            get {
                return ResourceManager.GetString("SelectDataRate_TX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.CR14443_SelectDataRate.
        /// </summary>
        internal static string SelectDataRatecommand {
            get {
                return ResourceManager.GetString("SelectDataRatecommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SelectDatarate.
        /// </summary>
        internal static string SelectDataRatename {
            get {
                return ResourceManager.GetString("SelectDataRatename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SelectTypeA.
        /// </summary>
        internal static string SelectTypeA {
            get {
                return ResourceManager.GetString("SelectTypeA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MPManager.LanraRa.ScriptCommand.R14443.CR14443_SelectType.
        /// </summary>
        internal static string SelectTypeAcommand {
            get {
                return ResourceManager.GetString("SelectTypeAcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SelectTypeA.
        /// </summary>
        internal static string SelectTypeAname {
            get {
                return ResourceManager.GetString("SelectTypeAname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SelectTypeB.
        /// </summary>
        internal static string SelectTypeB {
            get {
                return ResourceManager.GetString("SelectTypeB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MPManager.LanraRa.ScriptCommand.R14443.CR14443_SelectType.
        /// </summary>
        internal static string SelectTypeBcommand {
            get {
                return ResourceManager.GetString("SelectTypeBcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SelectTypeB.
        /// </summary>
        internal static string SelectTypeBname {
            get {
                return ResourceManager.GetString("SelectTypeBname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Felica.
        /// </summary>
        internal static string SelectTypeFelica {
            get {
                return ResourceManager.GetString("SelectTypeFelica", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MPManager.LanraRa.ScriptCommand.R14443.CR14443_SelectType.
        /// </summary>
        internal static string SelectTypeFelicacommand {
            get {
                return ResourceManager.GetString("SelectTypeFelicacommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Select Type Felica.
        /// </summary>
        internal static string SelectTypeFelicaname {
            get {
                return ResourceManager.GetString("SelectTypeFelicaname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HexFrame.
        /// </summary>
        internal static string SendFrameProtocol_COMMAND {
            get {
                return ResourceManager.GetString("SendFrameProtocol_COMMAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.CR14443_SendFrame.
        /// </summary>
        internal static string SendFrameProtocolcommand {
            get {
                return ResourceManager.GetString("SendFrameProtocolcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sequence.
        /// </summary>
        internal static string SEQU {
            get {
                return ResourceManager.GetString("SEQU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSignalMDR.
        /// </summary>
        internal static string SIGNALMDRseqcommand {
            get {
                return ResourceManager.GetString("SIGNALMDRseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SignalTrigout.
        /// </summary>
        internal static string SIGNALTRIGOUT {
            get {
                return ResourceManager.GetString("SIGNALTRIGOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSignalTrigout.
        /// </summary>
        internal static string SIGNALTRIGOUTseqcommand {
            get {
                return ResourceManager.GetString("SIGNALTRIGOUTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSignalTTL1.
        /// </summary>
        internal static string SIGNALTTL1seqcommand {
            get {
                return ResourceManager.GetString("SIGNALTTL1seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSignalTTL2.
        /// </summary>
        internal static string SIGNALTTL2seqcommand {
            get {
                return ResourceManager.GetString("SIGNALTTL2seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqSignalTTL3.
        /// </summary>
        internal static string SIGNALTTL3seqcommand {
            get {
                return ResourceManager.GetString("SIGNALTTL3seqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SlotNumber.
        /// </summary>
        internal static string SlotMarker_SLOT {
            get {
                return ResourceManager.GetString("SlotMarker_SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeB.CR14443_B_SlotMarker.
        /// </summary>
        internal static string SlotMarkercommand {
            get {
                return ResourceManager.GetString("SlotMarkercommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stop Watch Activation.
        /// </summary>
        internal static string StopWatch {
            get {
                return ResourceManager.GetString("StopWatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Threshold (ETU).
        /// </summary>
        internal static string StopWatch_PARAM {
            get {
                return ResourceManager.GetString("StopWatch_PARAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stop Watch.
        /// </summary>
        internal static string StopWatchname {
            get {
                return ResourceManager.GetString("StopWatchname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Get Status.
        /// </summary>
        internal static string SwpGetStatus {
            get {
                return ResourceManager.GetString("SwpGetStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpOff.
        /// </summary>
        internal static string SwpOff {
            get {
                return ResourceManager.GetString("SwpOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.RSWP.CRSwpDeactivate.
        /// </summary>
        internal static string SwpOffcommand {
            get {
                return ResourceManager.GetString("SwpOffcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpOff.
        /// </summary>
        internal static string SwpOffname {
            get {
                return ResourceManager.GetString("SwpOffname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpOn.
        /// </summary>
        internal static string SwpOn {
            get {
                return ResourceManager.GetString("SwpOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.RSWP.CRSwpActivate.
        /// </summary>
        internal static string SwpOncommand {
            get {
                return ResourceManager.GetString("SwpOncommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SwpOn.
        /// </summary>
        internal static string SwpOnname {
            get {
                return ResourceManager.GetString("SwpOnname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SWP Read Data.
        /// </summary>
        internal static string SwpReadData {
            get {
                return ResourceManager.GetString("SwpReadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.RSWP.Receive.CRSwpReceiveFrame.
        /// </summary>
        internal static string SwpReadDatacommand {
            get {
                return ResourceManager.GetString("SwpReadDatacommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SWP READ DATA.
        /// </summary>
        internal static string SwpReadDataname {
            get {
                return ResourceManager.GetString("SwpReadDataname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SWP Write Data.
        /// </summary>
        internal static string SwpWriteData {
            get {
                return ResourceManager.GetString("SwpWriteData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à HexFrame.
        /// </summary>
        internal static string SwpWriteData_DATA {
            get {
                return ResourceManager.GetString("SwpWriteData_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.RSWP.CRSwpSendFrame.
        /// </summary>
        internal static string SwpWriteDatacommand {
            get {
                return ResourceManager.GetString("SwpWriteDatacommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SWPWRITEDATA.
        /// </summary>
        internal static string SwpWriteDataname {
            get {
                return ResourceManager.GetString("SwpWriteDataname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UserEvent.
        /// </summary>
        internal static string USEREVENT {
            get {
                return ResourceManager.GetString("USEREVENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqUserEvent.
        /// </summary>
        internal static string USEREVENTseqcommand {
            get {
                return ResourceManager.GetString("USEREVENTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WaitEvent.
        /// </summary>
        internal static string WAITEVENT {
            get {
                return ResourceManager.GetString("WAITEVENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqWaitEvent.
        /// </summary>
        internal static string WAITEVENTseqcommand {
            get {
                return ResourceManager.GetString("WAITEVENTseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WaitTime.
        /// </summary>
        internal static string WAITTIME {
            get {
                return ResourceManager.GetString("WAITTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Wait Time.
        /// </summary>
        internal static string WAITTIME_0 {
            get {
                return ResourceManager.GetString("WAITTIME_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (secondes).
        /// </summary>
        internal static string WAITTIME_1 {
            get {
                return ResourceManager.GetString("WAITTIME_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.Sequencer.Contact.CSeqWaitTime.
        /// </summary>
        internal static string WAITTIMEseqcommand {
            get {
                return ResourceManager.GetString("WAITTIMEseqcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WakeUpA.
        /// </summary>
        internal static string WakeUpA {
            get {
                return ResourceManager.GetString("WakeUpA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeA.CR14443_A_WakeUp.
        /// </summary>
        internal static string WakeUpAcommand {
            get {
                return ResourceManager.GetString("WakeUpAcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WakeUpA.
        /// </summary>
        internal static string WakeUpAname {
            get {
                return ResourceManager.GetString("WakeUpAname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WakeUpB.
        /// </summary>
        internal static string WakeUpB {
            get {
                return ResourceManager.GetString("WakeUpB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nb Slots.
        /// </summary>
        internal static string WakeUpB_SLOT {
            get {
                return ResourceManager.GetString("WakeUpB_SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LanraRa.ScriptCommand.R14443.TypeB.CR14443_B_WakeUp.
        /// </summary>
        internal static string WakeUpBcommand {
            get {
                return ResourceManager.GetString("WakeUpBcommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WakeUpB.
        /// </summary>
        internal static string WakeUpBname {
            get {
                return ResourceManager.GetString("WakeUpBname", resourceCulture);
            }
        }
    }
}
