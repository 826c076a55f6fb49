/*
 * Lets the user pick CAD faces whose primitive geometry has the same runtime type as TToy's
 * geometry, turns the picks into toys and passes each toy to a command factory supplied by the
 * caller. A throwaway TToy instance supplies that geometry type. Each extracted toy must be a
 * TToy. Each returned command runs and is waited on in turn.
 */
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Prompting.Steps.CAD
{
    public class ExtractFromCADFeatureOfType<TToy>:FaceOperationStep
        where TToy:PhysicalToy
    {
        /// <summary>
        /// Maps each extracted toy to a command; a null command means nothing is run for that toy.
        /// </summary>
        private readonly Func<TToy, ICommandBase> _toyExtracted;
        private readonly TToy _toyInstance;

        public ExtractFromCADFeatureOfType(IFacade facade,Func<TToy, ICommandBase> toyExtracted )
            :base(facade,CadFaceOperation.Profile,false)
        {
            _toyExtracted = toyExtracted;
            // TToy needs a public parameterless constructor. Only the runtime type of this
            // instance's geometry is used, in IsSelectable.
            _toyInstance = Activator.CreateInstance(typeof(TToy)) as TToy;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new ExtractFromCADFeatureOfType<TToy>(this.Facade,_toyExtracted);
        }

        protected override bool RepeatAfterSelection
        {
            get { return false; }
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            // The runtime types must match exactly, so a derived geometry type does not count.
            // With no extract results or no selection geometry, the left side is null and the face
            // is not selectable.
            return cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.SelectionGeometry?.GetType()==_toyInstance.GetGeometry().GetType();
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            foreach (var s in CadOperations.CreatePhysicalToysFromCadExtraction(this.Facade,selectedObjects.Cast<ICadComponentSelection>().ToList()
                ,CadExtractionMode.PrimitiveGeometry))
            {
                var toy = s as TToy;

                if (toy == null)
                {
                    throw new InvalidOperationException($"Extracted toy is not of type {typeof(TToy)}");
                }

                // Wait blocks until each command finishes, so the commands run one after another
                // in extraction order.
                _toyExtracted(toy)?.Run().Wait();
            }

            return null;
        }
    }
}
