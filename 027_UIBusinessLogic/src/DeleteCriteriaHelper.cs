/*
 * Decides whether a selection of criteria details may be deleted and builds the command that
 * deletes them. Each detail is sorted by two private checks: either it is a
 * GDTCriteriaDetailViewModel, or its display factory is a CustomCriteriaDisplayFactory.
 * CanCriteriaBeRemoved requires every detail to pass one of these checks.
 * CreateDeleteCriteriaCommand puts the details into the two groups and emits one command per
 * non-empty group. Details that fit neither group are silently skipped there, so that method does
 * not itself enforce what CanCriteriaBeRemoved checks.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic
{
    public static class DeleteCriteriaHelper
    {
        public static bool CanCriteriaBeRemoved(IEnumerable<ICriteriaDetail> criteriaDetails)
        {
            // The list is built once so that the emptiness test and the All check run over the
            // same items without enumerating the caller's sequence twice.
            var toList = criteriaDetails.ToList();

            // An empty selection is not removable; without this test, All would return true for an
            // empty list.
            if (!toList.Any())
            {
                return false;
            }

            return toList.All(IsCriteriaRemovable);
        }
        
        /// <summary>
        /// A detail is removable if either check matches; the out values are discarded here.
        /// </summary>
        static bool IsCriteriaRemovable(ICriteriaDetail criteriaDetail)
        {
            return IsCustomCriteria(criteriaDetail, out _) || IsGDTCriteria(criteriaDetail, out _);
        }

        static bool IsCustomCriteria(ICriteriaDetail criteriaDetail, out CustomTolerancedCriteriaDouble customTolerancedCriteria)
        {
            customTolerancedCriteria = null;
            // The null-conditional makes a null detail fall through to false, with the out value
            // left null.
            if (criteriaDetail?.CriteriaDisplayFactory is CustomCriteriaDisplayFactory customCriteriaDisplayFactory)
            {
                customTolerancedCriteria = customCriteriaDisplayFactory.CustomTolerancedCriteriaDouble;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no detail matched either group and the lone command when only one
        /// group is non-empty. When both groups are non-empty it returns a MultiCommand labelled
        /// with the Delete_Criteria string. For example, two GDT details and one custom detail give
        /// a DeleteCommand plus a RemoveCustomTolerancedCriteriaCommand wrapped together.
        /// </summary>
        public static ICommandBase CreateDeleteCriteriaCommand(IFacade facade, IEnumerable<ICriteriaDetail> criteriaDetails, List<IToyWithTolerancedCriteriaSet> criteriaProviders)
        {
            var gdtCriteriaDetailViewModels = new List<GDTCriteriaDetailViewModel>();
            var customTolerancedCriterias = new List<CustomTolerancedCriteriaDouble>();
            foreach (var criteriaDetail in criteriaDetails)
            {
                if (IsGDTCriteria(criteriaDetail, out var gdtDetailViewModel))
                {
                    gdtCriteriaDetailViewModels.Add(gdtDetailViewModel);
                }
            
                //this may make it look like there is a potential of both being true, but they do not overlap.
                if (IsCustomCriteria(criteriaDetail, out var customTolerancedCriteria))
                {
                    customTolerancedCriterias.Add(customTolerancedCriteria);
                }
            }

            var commands = new List<ICommandBase>();
            // For GDT details, the check toys behind each detail's display factory are collected,
            // and the first holder of each toy is what gets deleted, not the view model.
            if (gdtCriteriaDetailViewModels.Any())
            {
                //find check toys...
                commands.Add(new DeleteCommand(facade, gdtCriteriaDetailViewModels.SelectMany(gdtCriteriaDetailVm => GdtTolerancedCriteriaDisplayPropsFactoryHelper.GetCheckToys(gdtCriteriaDetailVm.GdtDisplayFactory)).Select(c => c.GetFirstHolderOfMe()), DeletionMode.Default));
            }

            if (customTolerancedCriterias.Any())
            {
                // Only providers that implement IHaveCustomTolerancedCriteriaSet are handed over;
                // other entries in criteriaProviders are ignored.
                commands.Add(new RemoveCustomTolerancedCriteriaCommand(facade, criteriaProviders.OfType<IHaveCustomTolerancedCriteriaSet>().ToList(), customTolerancedCriterias));
            }

            if (!commands.Any())
            {
                return null;
            }

            if (commands.Count == 1)
            {
                return commands[0];
            }

            return MultiCommand.CreateForUnexecutedCommands(commands, CommandStrings.Delete_Criteria);
        }

        /// <summary>
        /// Matching is by the detail's runtime type, so a null detail gives false.
        /// </summary>
        static bool IsGDTCriteria(ICriteriaDetail criteriaDetail, out GDTCriteriaDetailViewModel gdtDetailViewModel)
        {
            gdtDetailViewModel = null;
            if (criteriaDetail is GDTCriteriaDetailViewModel gdtCriteriaDetailVm)
            {
                gdtDetailViewModel = gdtCriteriaDetailVm;
                return true;
            }

            return false;
        }
    }
}
