/*
 * Returns the default drawing of a given type, creating it from the stored default layout template
 * when none exists or when the factory default is forced. Creation runs a nested
 * LoadLayoutTemplateCommand, and Undo and Redo delegate to it, so the command can be undone only
 * when that load created cubbies. When an existing default is found, nothing is loaded and the
 * command has no effect to undo.
 */
namespace UI.BusinessLogic.Commands
{
    using System;
    using System.Linq;
    using System.Threading;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.Helpers;
    using UI.BusinessLogic.ViewModels.Toys.Drawings;
    using UI.Interfaces.Data;
    using UI.Interfaces.Reports;
    using UI.Localization;

    public class GetOrAddDefaultDrawingCommand : CommandBase
    {
        private readonly DrawingType _drawingType;
        private readonly bool _forceLoadFactoryDefault;
        private LoadLayoutTemplateCommand _loadTemplateCmd;

        public override Exception CanExecuteException => null;

        /// <summary>
        /// Holds the result after Do; it stays null only if neither a lookup nor a load yields a
        /// toy.
        /// </summary>
        public DrawingToy ResultDrawingToy { get; set; }

        public GetOrAddDefaultDrawingCommand(IFacade facade, DrawingType drawingType, bool forceLoadFactoryDefault = false)
            : base(facade)
        {
            _drawingType = drawingType;
            _forceLoadFactoryDefault = forceLoadFactoryDefault;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // Only a view model that matches the type and has its Default flag set counts; the
            // first such one wins.
            ResultDrawingToy = Facade.ViewModelManager.AllToyViewModelsOfType<DrawingToyViewModel>().FirstOrDefault(dtvm => dtvm.DrawingType == _drawingType && dtvm.Default)?.Toy;
            // Forcing the factory default skips any existing default and always loads a new
            // drawing.
            if (_forceLoadFactoryDefault || ResultDrawingToy == null)
            {
                var def = LayoutTemplateSerializer.LoadDefaultDocument(_drawingType, _forceLoadFactoryDefault);
                _loadTemplateCmd = new LoadLayoutTemplateCommand(Facade, def.DrawingVm, def.DrawingItems, def.Name);
                DoNestedCommand(_loadTemplateCmd, cancelToken);
                ResultDrawingToy = _loadTemplateCmd.NewDrawingToy;
                RequestDirtSweep();
            }
        }

        /// <summary>
        /// False when nothing was loaded (the null-conditional yields null, and null &gt; 0 is
        /// false) or when the load created no cubbies.
        /// </summary>
        protected override bool Undoable => _loadTemplateCmd?.NewCubbiesCreated.Count > 0;

        public override void Undo()
        {
            _loadTemplateCmd?.Undo();
        }

        public override void Redo()
        {
            // After replaying the load, the toy's view model is obtained through
            // WaitForToyToBeWrapped and re-flagged as the default.
            _loadTemplateCmd?.Redo();
            ((DrawingToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(ResultDrawingToy)).Default = true;
        }

        public override string Description
        {
            get
            {
                // Page layouts and title pages have their own texts; every other type shares a
                // generic one.
                switch (_drawingType)
                {
                    case DrawingType.PAGE_LAYOUT:
                        return CommandStrings.Add_Default_PageLayout;

                    case DrawingType.TITLE_PAGE:
                        return CommandStrings.Add_Default_TitlePage;

                    default:
                        return CommandStrings.Add_Default_Drawing;
                }
            }

            set
            {
            }
        }
    }
}
