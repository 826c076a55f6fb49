namespace UI.Localization {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada para pesquisar cadeias de caracteres localizadas, etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para acrescentar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class XamlStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal XamlStrings() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache utilizada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UI.Localization.XamlStrings", typeof(XamlStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;(Control) is not a valid name&apos;.
        /// </summary>
        public static string __Control__is_not_a_valid_name_ {
            get {
                return ResourceManager.GetString("__Control__is_not_a_valid_name_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;{0} Settings&apos;.
        /// </summary>
        public static string _0__Settings {
            get {
                return ResourceManager.GetString("_0__Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Click&apos;.
        /// </summary>
        public static string _Click_ {
            get {
                return ResourceManager.GetString("_Click_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Drag&apos;.
        /// </summary>
        public static string _Drag_ {
            get {
                return ResourceManager.GetString("_Drag_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;is unitless&apos;.
        /// </summary>
        public static string _is_unitless_ {
            get {
                return ResourceManager.GetString("_is_unitless_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Roll&apos;.
        /// </summary>
        public static string _Roll_ {
            get {
                return ResourceManager.GetString("_Roll_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;About...&apos;.
        /// </summary>
        public static string About___ {
            get {
                return ResourceManager.GetString("About___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Actions&apos;.
        /// </summary>
        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Activate Your License&apos;.
        /// </summary>
        public static string Activate_Your_License {
            get {
                return ResourceManager.GetString("Activate_Your_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Active Default&apos;.
        /// </summary>
        public static string ActiveDefault {
            get {
                return ResourceManager.GetString("ActiveDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Add...&apos;.
        /// </summary>
        public static string Add___ {
            get {
                return ResourceManager.GetString("Add___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Add and Connect&apos;.
        /// </summary>
        public static string Add_and_Connect {
            get {
                return ResourceManager.GetString("Add_and_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Add an Exported Spreadsheet to this Project&apos;.
        /// </summary>
        public static string Add_Spreadsheet_Tooltip {
            get {
                return ResourceManager.GetString("Add_Spreadsheet_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Create a Caliper...&apos;.
        /// </summary>
        public static string AddCaliperUserAction_MenuTitle_Create_Caliper {
            get {
                return ResourceManager.GetString("AddCaliperUserAction_MenuTitle_Create_Caliper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Adds an instrument...&apos;.
        /// </summary>
        public static string Adds_an_instrument_ {
            get {
                return ResourceManager.GetString("Adds_an_instrument_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Add Settings as Profile...&apos;.
        /// </summary>
        public static string AddSettingsAsProfile {
            get {
                return ResourceManager.GetString("AddSettingsAsProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Align Working Frame To Drawing&apos;.
        /// </summary>
        public static string AlignToDrawingMenuText {
            get {
                return ResourceManager.GetString("AlignToDrawingMenuText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Align Working Frame to Selection&apos;.
        /// </summary>
        public static string AlignToSelectionMenuText {
            get {
                return ResourceManager.GetString("AlignToSelectionMenuText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;All Raw Cloud Data&apos;.
        /// </summary>
        public static string AllRawCloudData {
            get {
                return ResourceManager.GetString("AllRawCloudData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Along X&apos;.
        /// </summary>
        public static string Along_X {
            get {
                return ResourceManager.GetString("Along_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Along Y&apos;.
        /// </summary>
        public static string Along_Y {
            get {
                return ResourceManager.GetString("Along_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Along Z&apos;.
        /// </summary>
        public static string Along_Z {
            get {
                return ResourceManager.GetString("Along_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Always&apos;.
        /// </summary>
        public static string Always {
            get {
                return ResourceManager.GetString("Always", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;An N digit starting number. Increments for each item being renamed...&apos;.
        /// </summary>
        public static string An_N_digit_starting_number__Increments_for_each_item_being_renamed_ {
            get {
                return ResourceManager.GetString("An_N_digit_starting_number__Increments_for_each_item_being_renamed_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Analysis&apos;.
        /// </summary>
        public static string Analysis {
            get {
                return ResourceManager.GetString("Analysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Analysis Only&apos;.
        /// </summary>
        public static string AnalysisOnly {
            get {
                return ResourceManager.GetString("AnalysisOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Arrange Along Edges&apos;.
        /// </summary>
        public static string ArrangeAlongEdges {
            get {
                return ResourceManager.GetString("ArrangeAlongEdges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Artistic&apos;.
        /// </summary>
        public static string Artistic {
            get {
                return ResourceManager.GetString("Artistic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ASME Y14.5.1M 1994&apos;.
        /// </summary>
        public static string Asme1994GdtEvalMethod {
            get {
                return ResourceManager.GetString("Asme1994GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ASME Y14.5.1M 2009&apos;.
        /// </summary>
        public static string Asme2009GdtEvalMethod {
            get {
                return ResourceManager.GetString("Asme2009GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ASME Y14.5.1M 2018&apos;.
        /// </summary>
        public static string Asme2018GdtEvalMethod {
            get {
                return ResourceManager.GetString("Asme2018GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Associate source file with this cloud, if possible&apos;.
        /// </summary>
        public static string AssociateSourceFileWithThisCloudIfPossible {
            get {
                return ResourceManager.GetString("AssociateSourceFileWithThisCloudIfPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Auto Arrange Callouts&apos;.
        /// </summary>
        public static string Auto_Arrange_Callouts {
            get {
                return ResourceManager.GetString("Auto_Arrange_Callouts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Auto-Extract Nominals When Possible&apos;.
        /// </summary>
        public static string Auto_Extract_Nominals_When_Possible {
            get {
                return ResourceManager.GetString("Auto_Extract_Nominals_When_Possible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Automatically Connect&apos;.
        /// </summary>
        public static string Automatically_Connect {
            get {
                return ResourceManager.GetString("Automatically_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Automatically Connect to Instruments when Opening Files&apos;.
        /// </summary>
        public static string Automatically_Connect_When_Opening_Files {
            get {
                return ResourceManager.GetString("Automatically_Connect_When_Opening_Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Automatically connect to discovered instruments&apos;.
        /// </summary>
        public static string AutomaticallyConnectToNewInstruments {
            get {
                return ResourceManager.GetString("AutomaticallyConnectToNewInstruments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Automation&apos;.
        /// </summary>
        public static string Automation {
            get {
                return ResourceManager.GetString("Automation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;AutoSave After:&apos;.
        /// </summary>
        public static string AutoSave_After {
            get {
                return ResourceManager.GetString("AutoSave_After", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Available Fields&apos;.
        /// </summary>
        public static string Available_Fields {
            get {
                return ResourceManager.GetString("Available_Fields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Away from zero&apos;.
        /// </summary>
        public static string Away_from_zero {
            get {
                return ResourceManager.GetString("Away_from_zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Back&apos;.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Back to Main View&apos;.
        /// </summary>
        public static string Back_to_Main_View {
            get {
                return ResourceManager.GetString("Back_to_Main_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Border Improvement&apos;.
        /// </summary>
        public static string BorderImprovement {
            get {
                return ResourceManager.GetString("BorderImprovement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Calculating&apos;.
        /// </summary>
        public static string Calculating {
            get {
                return ResourceManager.GetString("Calculating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Characteristic ID&apos;.
        /// </summary>
        public static string Characteristic_ID {
            get {
                return ResourceManager.GetString("Characteristic_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Check Type&apos;.
        /// </summary>
        public static string Check_Type {
            get {
                return ResourceManager.GetString("Check_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Checking License...&apos;.
        /// </summary>
        public static string Checking_License___ {
            get {
                return ResourceManager.GetString("Checking_License___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Clear&apos;.
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Clear Instrument History&apos;.
        /// </summary>
        public static string Clear_Instrument_History {
            get {
                return ResourceManager.GetString("Clear_Instrument_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Clear Undo History&apos;.
        /// </summary>
        public static string Clear_Undo_History {
            get {
                return ResourceManager.GetString("Clear_Undo_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Clears out all stored changes...&apos;.
        /// </summary>
        public static string Clears_out_all_stored_changes_ {
            get {
                return ResourceManager.GetString("Clears_out_all_stored_changes_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Click to add tooling&apos;.
        /// </summary>
        public static string Click_to_add_tooling {
            get {
                return ResourceManager.GetString("Click_to_add_tooling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Click to Copy&apos;.
        /// </summary>
        public static string ClickToCopy {
            get {
                return ResourceManager.GetString("ClickToCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Code expires:&apos;.
        /// </summary>
        public static string CodeExpires {
            get {
                return ResourceManager.GetString("CodeExpires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Collapse All&apos;.
        /// </summary>
        public static string Collapse_All {
            get {
                return ResourceManager.GetString("Collapse_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;COM&apos;.
        /// </summary>
        public static string COM {
            get {
                return ResourceManager.GetString("COM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;COM Port&apos;.
        /// </summary>
        public static string COM_Port {
            get {
                return ResourceManager.GetString("COM_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Community Forum&apos;.
        /// </summary>
        public static string CommunityForum {
            get {
                return ResourceManager.GetString("CommunityForum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Company:&apos;.
        /// </summary>
        public static string Company__ {
            get {
                return ResourceManager.GetString("Company__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ConfirmPassword&apos;.
        /// </summary>
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Congratulations! Inspire has been successfully activated.&apos;.
        /// </summary>
        public static string Congratulations__Inspire_has_been_successfully_activated_ {
            get {
                return ResourceManager.GetString("Congratulations__Inspire_has_been_successfully_activated_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Contact Support&apos;.
        /// </summary>
        public static string Contact_Support {
            get {
                return ResourceManager.GetString("Contact_Support", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Contact Support:&apos;.
        /// </summary>
        public static string Contact_Support_ {
            get {
                return ResourceManager.GetString("Contact_Support_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Continue&apos;.
        /// </summary>
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Could not connect to the internet.  To activate this product manually, navigate to: ...
        ///
        ///on any internet connected web browser, and enter the following activation code:&apos;.
        /// </summary>
        public static string Could_not_connect_to_the_internet___To_activate_this_product_manually__navigate_to_ {
            get {
                return ResourceManager.GetString("Could_not_connect_to_the_internet___To_activate_this_product_manually__navigate_to_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Creation Date:&apos;.
        /// </summary>
        public static string Creation_Date {
            get {
                return ResourceManager.GetString("Creation_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Criteria Fields Editor&apos;.
        /// </summary>
        public static string CriteriaFieldsEditor {
            get {
                return ResourceManager.GetString("CriteriaFieldsEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Criteria to CSV...&apos;.
        /// </summary>
        public static string CriteriaToCsv___ {
            get {
                return ResourceManager.GetString("CriteriaToCsv___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Debug&apos;.
        /// </summary>
        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Default {0} Settings&apos;.
        /// </summary>
        public static string Default__0__Settings {
            get {
                return ResourceManager.GetString("Default__0__Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Default Colors&apos;.
        /// </summary>
        public static string Default_Colors {
            get {
                return ResourceManager.GetString("Default_Colors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Default Sizes&apos;.
        /// </summary>
        public static string Default_Sizes {
            get {
                return ResourceManager.GetString("Default_Sizes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Defaults for New Projects&apos;.
        /// </summary>
        public static string DefaultsForNewProjects {
            get {
                return ResourceManager.GetString("DefaultsForNewProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Define...&apos;.
        /// </summary>
        public static string Define {
            get {
                return ResourceManager.GetString("Define", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Delete...&apos;.
        /// </summary>
        public static string Delete___ {
            get {
                return ResourceManager.GetString("Delete___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Demo License&apos;.
        /// </summary>
        public static string Demo_License {
            get {
                return ResourceManager.GetString("Demo_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Script Warning: Deprecation Warning&apos;.
        /// </summary>
        public static string Deprecation_Header {
            get {
                return ResourceManager.GetString("Deprecation_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Item&apos;.
        /// </summary>
        public static string Deprecation_Item {
            get {
                return ResourceManager.GetString("Deprecation_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Replacement&apos;.
        /// </summary>
        public static string Deprecation_Replacement {
            get {
                return ResourceManager.GetString("Deprecation_Replacement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Removed&apos;.
        /// </summary>
        public static string Deprecation_Summary_Removed_Header {
            get {
                return ResourceManager.GetString("Deprecation_Summary_Removed_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Renamed&apos;.
        /// </summary>
        public static string Deprecation_Summary_Rename_Header {
            get {
                return ResourceManager.GetString("Deprecation_Summary_Rename_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Replaced&apos;.
        /// </summary>
        public static string Deprecation_Summary_Replaced_Header {
            get {
                return ResourceManager.GetString("Deprecation_Summary_Replaced_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;The script &quot;{0}&quot; may be using deprecated features.
        ///
        ///{1}&apos;.
        /// </summary>
        public static string Deprecation_Warning_Text {
            get {
                return ResourceManager.GetString("Deprecation_Warning_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Destination&apos;.
        /// </summary>
        public static string Destination {
            get {
                return ResourceManager.GetString("Destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Discovered Instruments&apos;.
        /// </summary>
        public static string Discovered_Instruments {
            get {
                return ResourceManager.GetString("Discovered_Instruments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Document Settings&apos;.
        /// </summary>
        public static string Document_Settings_ {
            get {
                return ResourceManager.GetString("Document_Settings_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Drawing View Visible Items&apos;.
        /// </summary>
        public static string Drawing_View_Visible_Items {
            get {
                return ResourceManager.GetString("Drawing_View_Visible_Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Draw Translucent&apos;.
        /// </summary>
        public static string DrawTranslucent {
            get {
                return ResourceManager.GetString("DrawTranslucent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Dynamic Spreadsheet&apos;.
        /// </summary>
        public static string Dynamic_Spreadsheet {
            get {
                return ResourceManager.GetString("Dynamic_Spreadsheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Edit Level Limit Alarms&apos;.
        /// </summary>
        public static string EditLevelLimitAlarms {
            get {
                return ResourceManager.GetString("EditLevelLimitAlarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Effects&apos;.
        /// </summary>
        public static string Effects {
            get {
                return ResourceManager.GetString("Effects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Email:&apos;.
        /// </summary>
        public static string Email__ {
            get {
                return ResourceManager.GetString("Email__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Enable Undo&apos;.
        /// </summary>
        public static string Enable_Undo {
            get {
                return ResourceManager.GetString("Enable_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Enter IP address&apos;.
        /// </summary>
        public static string Enter_IP_address {
            get {
                return ResourceManager.GetString("Enter_IP_address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Enter the desired normal vector. These fields will be automatically populated with the working frame...&apos;.
        /// </summary>
        public static string Enter_the_desired_normal_vector_ {
            get {
                return ResourceManager.GetString("Enter_the_desired_normal_vector_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Example: DriftPoint_006_Measured&apos;.
        /// </summary>
        public static string Example_DriftPoint_006__Measured {
            get {
                return ResourceManager.GetString("Example_DriftPoint_006__Measured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Expand All&apos;.
        /// </summary>
        public static string Expand_All {
            get {
                return ResourceManager.GetString("Expand_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Export&apos;.
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Extract&apos;.
        /// </summary>
        public static string Extract {
            get {
                return ResourceManager.GetString("Extract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Eye Dome Lighting&apos;.
        /// </summary>
        public static string Eye_Dome_Lighting {
            get {
                return ResourceManager.GetString("Eye_Dome_Lighting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;File&apos;.
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;File / Project Info&apos;.
        /// </summary>
        public static string File_Info_Title {
            get {
                return ResourceManager.GetString("File_Info_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;File Version&apos;.
        /// </summary>
        public static string File_Version {
            get {
                return ResourceManager.GetString("File_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;File Info...&apos;.
        /// </summary>
        public static string FileInfoMenuItem__ {
            get {
                return ResourceManager.GetString("FileInfoMenuItem__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;From&apos;.
        /// </summary>
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;From Selection&apos;.
        /// </summary>
        public static string From_Selection {
            get {
                return ResourceManager.GetString("From_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Full&apos;.
        /// </summary>
        public static string Full {
            get {
                return ResourceManager.GetString("Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Full Name:&apos;.
        /// </summary>
        public static string Full_Name__ {
            get {
                return ResourceManager.GetString("Full_Name__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Full Page&apos;.
        /// </summary>
        public static string Full_Page {
            get {
                return ResourceManager.GetString("Full_Page", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Geometry Extraction&apos;.
        /// </summary>
        public static string GeometryExtraction {
            get {
                return ResourceManager.GetString("GeometryExtraction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Help&apos;.
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Hide Panels&apos;.
        /// </summary>
        public static string Hide_Panels {
            get {
                return ResourceManager.GetString("Hide_Panels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;How to Manipulate the View:&apos;.
        /// </summary>
        public static string How_to_Manipulate_the_View___ {
            get {
                return ResourceManager.GetString("How_to_Manipulate_the_View___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Ignore&apos;.
        /// </summary>
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Ignored Lines&apos;.
        /// </summary>
        public static string Ignored_Lines {
            get {
                return ResourceManager.GetString("Ignored_Lines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Imperial (in)&apos;.
        /// </summary>
        public static string Imperial__in_ {
            get {
                return ResourceManager.GetString("Imperial__in_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Import Construction and Reference Geometry&apos;.
        /// </summary>
        public static string Import_Construction_And_References {
            get {
                return ResourceManager.GetString("Import_Construction_And_References", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Import Format Editor...&apos;.
        /// </summary>
        public static string ImportFormatEditor {
            get {
                return ResourceManager.GetString("ImportFormatEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;In accordance with the Software License Agreement, the software will automatically attempt to activate over the internet.&apos;.
        /// </summary>
        public static string In_accordance_with_the_Software_License_Agreement__the_software_will_automatically_attempt_to_activate_over_the_internet_ {
            get {
                return ResourceManager.GetString("In_accordance_with_the_Software_License_Agreement__the_software_will_automatically_attempt_to_activate_over_the_internet_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Initial Meshing&apos;.
        /// </summary>
        public static string InitialMeshing {
            get {
                return ResourceManager.GetString("InitialMeshing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Inspire is now deactivated on this computer.&apos;.
        /// </summary>
        public static string Inspire_is_now_deactivated_on_this_computer_ {
            get {
                return ResourceManager.GetString("Inspire_is_now_deactivated_on_this_computer_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Interpret length as:&apos;.
        /// </summary>
        public static string Interpret_length_as_ {
            get {
                return ResourceManager.GetString("Interpret_length_as_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Interpret Units As&apos;.
        /// </summary>
        public static string Interpret_Units_As {
            get {
                return ResourceManager.GetString("Interpret_Units_As", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ISO 1101:1983&apos;.
        /// </summary>
        public static string Iso1983GdtEvalMethod {
            get {
                return ResourceManager.GetString("Iso1983GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ISO 1101:2004&apos;.
        /// </summary>
        public static string Iso2004GdtEvalMethod {
            get {
                return ResourceManager.GetString("Iso2004GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ISO 1101:2012&apos;.
        /// </summary>
        public static string Iso2012GdtEvalMethod {
            get {
                return ResourceManager.GetString("Iso2012GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;ISO 1101:2017&apos;.
        /// </summary>
        public static string Iso2017GdtEvalMethod {
            get {
                return ResourceManager.GetString("Iso2017GdtEvalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Item&apos;.
        /// </summary>
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Keep Near Click Location&apos;.
        /// </summary>
        public static string KeepNearAnchor {
            get {
                return ResourceManager.GetString("KeepNearAnchor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Language Details:&apos;.
        /// </summary>
        public static string Language_Details {
            get {
                return ResourceManager.GetString("Language_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Large HUD Font&apos;.
        /// </summary>
        public static string LargeHudFont {
            get {
                return ResourceManager.GetString("LargeHudFont", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Last Modified Date:&apos;.
        /// </summary>
        public static string Last_Modified_Date {
            get {
                return ResourceManager.GetString("Last_Modified_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;License Code&apos;.
        /// </summary>
        public static string License_Code {
            get {
                return ResourceManager.GetString("License_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Limit:&apos;.
        /// </summary>
        public static string Limit {
            get {
                return ResourceManager.GetString("Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;lines&apos;.
        /// </summary>
        public static string lines {
            get {
                return ResourceManager.GetString("lines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Load Default&apos;.
        /// </summary>
        public static string LoadDefault {
            get {
                return ResourceManager.GetString("LoadDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Loading spreadsheet components...&apos;.
        /// </summary>
        public static string Loading_spreadsheet_components___ {
            get {
                return ResourceManager.GetString("Loading_spreadsheet_components___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Warning: If you lose this password, you will not be able to recover it!&apos;.
        /// </summary>
        public static string LostPasswordWarning {
            get {
                return ResourceManager.GetString("LostPasswordWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;make&apos;.
        /// </summary>
        public static string Make {
            get {
                return ResourceManager.GetString("Make", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Make default&apos;.
        /// </summary>
        public static string Make_default {
            get {
                return ResourceManager.GetString("Make_default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;From Working Frame&apos;.
        /// </summary>
        public static string MakeNewOffsetPlanesViewModel_MakeNewOffsetPlanesViewModel_From_Working_Frame {
            get {
                return ResourceManager.GetString("MakeNewOffsetPlanesViewModel_MakeNewOffsetPlanesViewModel_From_Working_Frame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Manage {0} Settings/Profiles...&apos;.
        /// </summary>
        public static string Manage__0__SettingsProfiles {
            get {
                return ResourceManager.GetString("Manage__0__SettingsProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Manual Activation&apos;.
        /// </summary>
        public static string Manual_Activation {
            get {
                return ResourceManager.GetString("Manual_Activation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Match Face Direction for Projection&apos;.
        /// </summary>
        public static string MatchFaceDirectionForProjection {
            get {
                return ResourceManager.GetString("MatchFaceDirectionForProjection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Max File Backup Count&apos;.
        /// </summary>
        public static string MaxFileBackupCountAfter {
            get {
                return ResourceManager.GetString("MaxFileBackupCountAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;After&apos;.
        /// </summary>
        public static string MaxRowsPerTable_After {
            get {
                return ResourceManager.GetString("MaxRowsPerTable_After", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Max Rows Per Table&apos;.
        /// </summary>
        public static string MaxRowsPerTable_Before {
            get {
                return ResourceManager.GetString("MaxRowsPerTable_Before", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Measurement Sampling (RMS):&apos;.
        /// </summary>
        public static string Measurement_Sampling_RMS_ {
            get {
                return ResourceManager.GetString("Measurement_Sampling_RMS_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Metric (mm)&apos;.
        /// </summary>
        public static string Metric__mm_ {
            get {
                return ResourceManager.GetString("Metric__mm_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Path:&apos;.
        /// </summary>
        public static string Module_Path {
            get {
                return ResourceManager.GetString("Module_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Mouse Combination&apos;.
        /// </summary>
        public static string Mouse_Combination {
            get {
                return ResourceManager.GetString("Mouse_Combination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Need Help?&apos;.
        /// </summary>
        public static string Need_Help_ {
            get {
                return ResourceManager.GetString("Need_Help_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;New&apos;.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;New...&apos;.
        /// </summary>
        public static string New___ {
            get {
                return ResourceManager.GetString("New___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;New SPC Sample&apos;.
        /// </summary>
        public static string New_SPC_Sample {
            get {
                return ResourceManager.GetString("New_SPC_Sample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Notifications&apos;.
        /// </summary>
        public static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;on any internet connected web browser, and enter the following activation code:&apos;.
        /// </summary>
        public static string on_any_internet_connected_web_browser_and_enter_the_following_activation_code_ {
            get {
                return ResourceManager.GetString("on_any_internet_connected_web_browser_and_enter_the_following_activation_code_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;on any internet connected web browser, and enter the following deactivation code:&apos;.
        /// </summary>
        public static string on_any_internet_connected_web_browser_and_enter_the_following_deactivation_code_ {
            get {
                return ResourceManager.GetString("on_any_internet_connected_web_browser_and_enter_the_following_deactivation_code_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Once submitted to the web page, enter the resulting license activation code below:&apos;.
        /// </summary>
        public static string Once_submitted_to_the_web_page__enter_the_resulting_license_activation_code_below_ {
            get {
                return ResourceManager.GetString("Once_submitted_to_the_web_page__enter_the_resulting_license_activation_code_below_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Operation&apos;.
        /// </summary>
        public static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;or&apos;.
        /// </summary>
        public static string or {
            get {
                return ResourceManager.GetString("or", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Orbit&apos;.
        /// </summary>
        public static string Orbit {
            get {
                return ResourceManager.GetString("Orbit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Orthographic Mode&apos;.
        /// </summary>
        public static string Orthographic_Mode {
            get {
                return ResourceManager.GetString("Orthographic_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Other connection options available...&apos;.
        /// </summary>
        public static string OtherConnectionOptionsAvailable {
            get {
                return ResourceManager.GetString("OtherConnectionOptionsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Override nominal value:&apos;.
        /// </summary>
        public static string Override_nominal_value {
            get {
                return ResourceManager.GetString("Override_nominal_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Pan&apos;.
        /// </summary>
        public static string Pan {
            get {
                return ResourceManager.GetString("Pan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Password&apos;.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;The file that will be imported has been previously password protected.
        ///Please enter this project&apos;&apos;s password.&apos;.
        /// </summary>
        public static string PasswordRequiredToImportFile {
            get {
                return ResourceManager.GetString("PasswordRequiredToImportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Pen&apos;.
        /// </summary>
        public static string Pen {
            get {
                return ResourceManager.GetString("Pen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Perspective Mode&apos;.
        /// </summary>
        public static string Perspective_Mode {
            get {
                return ResourceManager.GetString("Perspective_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Phone:&apos;.
        /// </summary>
        public static string Phone__ {
            get {
                return ResourceManager.GetString("Phone__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Ping failed for this IP address.&apos;.
        /// </summary>
        public static string Ping_failed_for_this_IP_address_ {
            get {
                return ResourceManager.GetString("Ping_failed_for_this_IP_address_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Ping succeeded for this IP address (round trip time: {0} ms).&apos;.
        /// </summary>
        public static string Ping_succeeded_for_this_IP_address_ {
            get {
                return ResourceManager.GetString("Ping_succeeded_for_this_IP_address_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Play Measurement Sounds&apos;.
        /// </summary>
        public static string Play_Measurement_Sounds {
            get {
                return ResourceManager.GetString("Play_Measurement_Sounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Please Enter a Name...&apos;.
        /// </summary>
        public static string Please_Enter_a_Name {
            get {
                return ResourceManager.GetString("Please_Enter_a_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Plus/Minus&apos;.
        /// </summary>
        public static string Plus_Minus {
            get {
                return ResourceManager.GetString("Plus_Minus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Plus/Minus w/o Nominal Value&apos;.
        /// </summary>
        public static string Plus_Minus_w_o_nominal {
            get {
                return ResourceManager.GetString("Plus_Minus_w_o_nominal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Point And Frame Extract&apos;.
        /// </summary>
        public static string Point_And_Frame_Extract {
            get {
                return ResourceManager.GetString("Point_And_Frame_Extract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Points:&apos;.
        /// </summary>
        public static string Points_ {
            get {
                return ResourceManager.GetString("Points_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Points to CSV...&apos;.
        /// </summary>
        public static string PointsToCSV___ {
            get {
                return ResourceManager.GetString("PointsToCSV___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Pop-Up Notifications&apos;.
        /// </summary>
        public static string Pop_Up_Notifications {
            get {
                return ResourceManager.GetString("Pop_Up_Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;PostProcessing&apos;.
        /// </summary>
        public static string PostProcessing {
            get {
                return ResourceManager.GetString("PostProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Prefix: (optional fixed text)&apos;.
        /// </summary>
        public static string Prefix__optional_fixed_text {
            get {
                return ResourceManager.GetString("Prefix__optional_fixed_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;PreProcessing&apos;.
        /// </summary>
        public static string PreProcessing {
            get {
                return ResourceManager.GetString("PreProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Preserve CAD Hierarchy&apos;.
        /// </summary>
        public static string PreserveCadHierarchy {
            get {
                return ResourceManager.GetString("PreserveCadHierarchy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Press&apos;.
        /// </summary>
        public static string Press {
            get {
                return ResourceManager.GetString("Press", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Probe&apos;.
        /// </summary>
        public static string Probe {
            get {
                return ResourceManager.GetString("Probe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Probing Only&apos;.
        /// </summary>
        public static string ProbingOnly {
            get {
                return ResourceManager.GetString("ProbingOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Project Info...&apos;.
        /// </summary>
        public static string ProjectInfoMenuItem__ {
            get {
                return ResourceManager.GetString("ProjectInfoMenuItem__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Project Info&apos;.
        /// </summary>
        public static string ProtectProjectMenuItem {
            get {
                return ResourceManager.GetString("ProtectProjectMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Recenter the View&apos;.
        /// </summary>
        public static string Recenter_the_View {
            get {
                return ResourceManager.GetString("Recenter_the_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Reduce...&apos;.
        /// </summary>
        public static string Reduce {
            get {
                return ResourceManager.GetString("Reduce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Ref frame delta&apos;.
        /// </summary>
        public static string Reference_Deleted {
            get {
                return ResourceManager.GetString("Reference_Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Refine...&apos;.
        /// </summary>
        public static string Refine {
            get {
                return ResourceManager.GetString("Refine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Reject Measurements&apos;.
        /// </summary>
        public static string Reject_Measurements {
            get {
                return ResourceManager.GetString("Reject_Measurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Set plane{0} transform to working frame&apos;.
        /// </summary>
        public static string RelativeToWorkingFrame {
            get {
                return ResourceManager.GetString("RelativeToWorkingFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Remove...&apos;.
        /// </summary>
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Remove Invalid CAD Geometry&apos;.
        /// </summary>
        public static string RemoveInvalidCADGeometry {
            get {
                return ResourceManager.GetString("RemoveInvalidCADGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Restore Defaults&apos;.
        /// </summary>
        public static string Restore_Defaults {
            get {
                return ResourceManager.GetString("Restore_Defaults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Restore Factory Default Page Template&apos;.
        /// </summary>
        public static string Restore_Factory_Default_Page_Template {
            get {
                return ResourceManager.GetString("Restore_Factory_Default_Page_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Restore Factory Default Title Page&apos;.
        /// </summary>
        public static string Restore_Factory_Default_Title_Page {
            get {
                return ResourceManager.GetString("Restore_Factory_Default_Title_Page", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Reverse Directions&apos;.
        /// </summary>
        public static string ReverseDirections {
            get {
                return ResourceManager.GetString("ReverseDirections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Rotate About View Axis&apos;.
        /// </summary>
        public static string Rotate_About_View_Axis {
            get {
                return ResourceManager.GetString("Rotate_About_View_Axis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Round Values&apos;.
        /// </summary>
        public static string Round_Values {
            get {
                return ResourceManager.GetString("Round_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Run&apos;.
        /// </summary>
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Run with breakpoints enabled.&apos;.
        /// </summary>
        public static string Run_with_breakpoints_enabled_ {
            get {
                return ResourceManager.GetString("Run_with_breakpoints_enabled_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Save As&apos;.
        /// </summary>
        public static string Save_As {
            get {
                return ResourceManager.GetString("Save_As", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Save to Disk...&apos;.
        /// </summary>
        public static string Save_to_Disk___ {
            get {
                return ResourceManager.GetString("Save_to_Disk___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Script Output&apos;.
        /// </summary>
        public static string Script_Output {
            get {
                return ResourceManager.GetString("Script_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Select&apos;.
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Separators&apos;.
        /// </summary>
        public static string Separators {
            get {
                return ResourceManager.GetString("Separators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Set as Default&apos;.
        /// </summary>
        public static string Set_as_Default {
            get {
                return ResourceManager.GetString("Set_as_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Set Symmetric&apos;.
        /// </summary>
        public static string Set_Symmetric {
            get {
                return ResourceManager.GetString("Set_Symmetric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Sets this instrument as the default instrument to load with a new project.&apos;.
        /// </summary>
        public static string Sets_this_instrument_as_the_default_instrument_to_load_with_a_new_project_ {
            get {
                return ResourceManager.GetString("Sets_this_instrument_as_the_default_instrument_to_load_with_a_new_project_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Shaded With Edges&apos;.
        /// </summary>
        public static string Shaded_With_Edges {
            get {
                return ResourceManager.GetString("Shaded_With_Edges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Callout&apos;.
        /// </summary>
        public static string Show_Callout {
            get {
                return ResourceManager.GetString("Show_Callout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Callouts&apos;.
        /// </summary>
        public static string Show_Callouts {
            get {
                return ResourceManager.GetString("Show_Callouts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Panels&apos;.
        /// </summary>
        public static string Show_Panels {
            get {
                return ResourceManager.GetString("Show_Panels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show PMI&apos;.
        /// </summary>
        public static string Show_PMI {
            get {
                return ResourceManager.GetString("Show_PMI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Do not show this message again&apos;.
        /// </summary>
        public static string Show_Warning_ScriptDeprecation {
            get {
                return ResourceManager.GetString("Show_Warning_ScriptDeprecation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Background&apos;.
        /// </summary>
        public static string ShowBackground {
            get {
                return ResourceManager.GetString("ShowBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show FPS Meter&apos;.
        /// </summary>
        public static string ShowFPS_Meter {
            get {
                return ResourceManager.GetString("ShowFPS_Meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Nav Axes&apos;.
        /// </summary>
        public static string ShowNavAxes {
            get {
                return ResourceManager.GetString("ShowNavAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Point Cloud of MeltaRio&apos;.
        /// </summary>
        public static string ShowPointCloudOfMeltaRio {
            get {
                return ResourceManager.GetString("ShowPointCloudOfMeltaRio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Show Probes&apos;.
        /// </summary>
        public static string ShowProbes {
            get {
                return ResourceManager.GetString("ShowProbes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Small HUD Font&apos;.
        /// </summary>
        public static string SmallHudFont {
            get {
                return ResourceManager.GetString("SmallHudFont", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Smoothing&apos;.
        /// </summary>
        public static string Smoothing {
            get {
                return ResourceManager.GetString("Smoothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Source&apos;.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Status&apos;.
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Step In&apos;.
        /// </summary>
        public static string Step_In {
            get {
                return ResourceManager.GetString("Step_In", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Step Out&apos;.
        /// </summary>
        public static string Step_Out {
            get {
                return ResourceManager.GetString("Step_Out", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Step Over&apos;.
        /// </summary>
        public static string Step_Over {
            get {
                return ResourceManager.GetString("Step_Over", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Sticky Features&apos;.
        /// </summary>
        public static string StickyFeatures {
            get {
                return ResourceManager.GetString("StickyFeatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Stop&apos;.
        /// </summary>
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Suffix: (optional fixed text following the incrementing value)&apos;.
        /// </summary>
        public static string Suffix___Optional_fixed_text_following_the_incrementing_value_ {
            get {
                return ResourceManager.GetString("Suffix___Optional_fixed_text_following_the_incrementing_value_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Technical&apos;.
        /// </summary>
        public static string Technical {
            get {
                return ResourceManager.GetString("Technical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Tertiary&apos;.
        /// </summary>
        public static string Tertiary {
            get {
                return ResourceManager.GetString("Tertiary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;This document has unsaved changes.&apos;.
        /// </summary>
        public static string This_document_has_unsaved_changes_ {
            get {
                return ResourceManager.GetString("This_document_has_unsaved_changes_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;This product is licensed to:&apos;.
        /// </summary>
        public static string This_product_is_licensed_to_ {
            get {
                return ResourceManager.GetString("This_product_is_licensed_to_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;This URL and activation code have both been copied to the clipboard for you...&apos;.
        /// </summary>
        public static string This_URL_and_activation_code_have_both_been_copied_to_the_clipboard_for_you_ {
            get {
                return ResourceManager.GetString("This_URL_and_activation_code_have_both_been_copied_to_the_clipboard_for_you_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;To&apos;.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;To free this license for use on another computer, navigate to: ...
        ///
        ///on any internet connected web browser, and enter the following deactivation code:&apos;.
        /// </summary>
        public static string To_free_this_license_for_use_on_another_computer__navigate_to {
            get {
                return ResourceManager.GetString("To_free_this_license_for_use_on_another_computer__navigate_to", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;To QDAS&apos;.
        /// </summary>
        public static string To_QDAS {
            get {
                return ResourceManager.GetString("To_QDAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;To the nearest even number.&apos;.
        /// </summary>
        public static string To_the_nearest_even_number {
            get {
                return ResourceManager.GetString("To_the_nearest_even_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;To CAD...&apos;.
        /// </summary>
        public static string ToCad___ {
            get {
                return ResourceManager.GetString("ToCad___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Toggle&apos;.
        /// </summary>
        public static string Toggle {
            get {
                return ResourceManager.GetString("Toggle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Toggle Level Readout&apos;.
        /// </summary>
        public static string ToggleLevelReadout {
            get {
                return ResourceManager.GetString("ToggleLevelReadout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Tolerance Standard&apos;.
        /// </summary>
        public static string Tolerance_Standard {
            get {
                return ResourceManager.GetString("Tolerance_Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Tooling Units&apos;.
        /// </summary>
        public static string Tooling_Units {
            get {
                return ResourceManager.GetString("Tooling_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Tools&apos;.
        /// </summary>
        public static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Unchecking this item will make further actions undo-able...&apos;.
        /// </summary>
        public static string Unchecking_this_item_will_make_further_actions_undo_able_ {
            get {
                return ResourceManager.GetString("Unchecking_this_item_will_make_further_actions_undo_able_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Undo History&apos;.
        /// </summary>
        public static string Undo_History {
            get {
                return ResourceManager.GetString("Undo_History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Units:&apos;.
        /// </summary>
        public static string units_ {
            get {
                return ResourceManager.GetString("units_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Unlicensed Software Viewer Only Mode&apos;.
        /// </summary>
        public static string UnlicensedSoftwareViewerOnlyMode {
            get {
                return ResourceManager.GetString("UnlicensedSoftwareViewerOnlyMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Unprotect Project&apos;.
        /// </summary>
        public static string UnprotectProjectMenuItem {
            get {
                return ResourceManager.GetString("UnprotectProjectMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Usage: Prefix[dddd]Suffix&apos;.
        /// </summary>
        public static string Usage___Prefix__dddd__Suffix_ {
            get {
                return ResourceManager.GetString("Usage___Prefix__dddd__Suffix_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Use&apos;.
        /// </summary>
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Used Fields&apos;.
        /// </summary>
        public static string Used_Fields {
            get {
                return ResourceManager.GetString("Used_Fields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;View&apos;.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;View Files&apos;.
        /// </summary>
        public static string ViewFiles {
            get {
                return ResourceManager.GetString("ViewFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;View Release Notes&apos;.
        /// </summary>
        public static string ViewReleaseNotesMenuItem {
            get {
                return ResourceManager.GetString("ViewReleaseNotesMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Voxel&apos;.
        /// </summary>
        public static string Voxel {
            get {
                return ResourceManager.GetString("Voxel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Voxelization&apos;.
        /// </summary>
        public static string Voxelization {
            get {
                return ResourceManager.GetString("Voxelization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Warnings&apos;.
        /// </summary>
        public static string Warnings {
            get {
                return ResourceManager.GetString("Warnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;When it exceeds the warning value&apos;.
        /// </summary>
        public static string When_it_exceeds_the_warning_value {
            get {
                return ResourceManager.GetString("When_it_exceeds_the_warning_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;When out of tolerance&apos;.
        /// </summary>
        public static string When_out_of_tolerance {
            get {
                return ResourceManager.GetString("When_out_of_tolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;When measurement type is not supported&apos;.
        /// </summary>
        public static string WhenMeasurementTypeIsNotSupported {
            get {
                return ResourceManager.GetString("WhenMeasurementTypeIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Window&apos;.
        /// </summary>
        public static string Window {
            get {
                return ResourceManager.GetString("Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Wireframe&apos;.
        /// </summary>
        public static string Wireframe {
            get {
                return ResourceManager.GetString("Wireframe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Workspace&apos;.
        /// </summary>
        public static string Workspace {
            get {
                return ResourceManager.GetString("Workspace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Zoom&apos;.
        /// </summary>
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &apos;Zoom to Region&apos;.
        /// </summary>
        public static string Zoom_to_Region {
            get {
                return ResourceManager.GetString("Zoom_to_Region", resourceCulture);
            }
        }
    }
}
