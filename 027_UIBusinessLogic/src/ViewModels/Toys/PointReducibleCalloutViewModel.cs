/*
 * Keeps a callout toy's custom anchor position and feature-name visibility, saves both under a
 * versioned schema, and offers a prompt for moving the anchor. The computed anchor is cached under
 * a lock. The cache is cleared when the custom position changes or invalidation is requested, and
 * is recomputed from the data view model's callout information on the next GetAnchor call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
#pragma warning disable IDE0060 // Remove unused parameter


namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Schema 2. Schema 0 stored the anchor as a legacy vector, and schemas 0 and 1 stored no
    /// name-visibility flag.
    /// </summary>
    [Blur(nameof(PointReducibleCalloutViewModel), 2)]
    public class PointReducibleCalloutViewModel : CalloutToyViewModelBase
    {
        #region Fields

        private NVector3 _customAnchorPosition;
        private BoolValue? _featureNameVisibleProperty;

        private ButtonValue? _repositionCalloutDisplay;
        #endregion

        public PointReducibleCalloutViewModel(CalloutToy toy, IFacade facade)
            : base(toy, facade)
        {
        }

        public PointReducibleCalloutViewModel(CalloutToyViewModelBase source)
            : base(source)
        {
        }

        protected PointReducibleCalloutViewModel(BlurSerializer s)
            : base(s)
        {
            var schema = s.GetSavedSchema<PointReducibleCalloutViewModel>(this);
            _customAnchorPosition = schema < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
            // The || short-circuits, so for schema 0 or 1 nothing is read and the flag is true.
            // For schema 2 the stored bool is read. For example, schema 1 reads a modern vector
            // above and no bool.
            _featureNameVisible = schema <= 1 || s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Written in the order the schema 2 constructor reads them: anchor first, then the
            // visibility flag.
            s.Write(_customAnchorPosition);
            s.Write(_featureNameVisible);
        }

        #region View Model Properties
        /// <summary>
        /// Gets or sets the custom user selected anchor position.
        /// </summary>
        public NVector3 CustomAnchorPosition
        {
            get => _customAnchorPosition;
            set
            {
                _customAnchorPosition = value;
                // Clears the cached anchor so GetAnchor recomputes it from the new position.
                InvalidateAnchorCache();
            }
        }

        /// <summary>
        /// Serializes access to _anchorCache between InvalidateAnchorCache and GetAnchor.
        /// </summary>
        private readonly object _anchorLock = new();
        /// <summary>
        /// NVector3.Invalid marks an empty cache.
        /// </summary>
        private NVector3 _anchorCache = NVector3.Invalid;
        private bool _featureNameVisible = true;

        public override void InvalidateAnchorCache()
        {
            lock (_anchorLock)
            {
                _anchorCache = NVector3.Invalid;
            }

            base.InvalidateAnchorCache();
        }
        /// <summary>
        /// Returns the cached anchor while it is valid. With no callout information, Invalid is
        /// returned and nothing is cached, so the next call tries again.
        /// </summary>
        public override NVector3 GetAnchor()
        {
            lock (_anchorLock)
            {
                if (_anchorCache.IsValid())
                {
                    return _anchorCache;
                }

                var calloutInfo = DataVM?.CalloutInfo;

                if (calloutInfo == null)
                {
                    return NVector3.Invalid;
                }

                _anchorCache = calloutInfo.ComputeAnchorPosition(CustomAnchorPosition, calloutInfo.TargetOptions());
                return _anchorCache;
            }
        }

        public override MetrologyBuildingToy? DataToy => Toy.GetData();

        #endregion

        #region Overrides

        protected override void OnToyViewModelSwapped(IToyViewModel oldtoyvm, IToyViewModel newtoyvm)
        {
            // Renames the callout after its data toy plus the callout suffix. This happens only
            // when the swapped-in view model is the data view model and the user has not renamed
            // the callout.
            if (DataVM == newtoyvm && !NameChangedByUser)
            {
                Facade.Building.RenameToyAugmentIfNeeded(Toy, DataToy.Name + " " + Strings.Callout);
            }

            base.OnToyViewModelSwapped(oldtoyvm, newtoyvm);
        }

        #endregion

        #region Service
        [Property(Group.None, true, 49, "BoolEntryLabelLeft")]
        public BoolValue FeatureNameVisibleProperty => _featureNameVisibleProperty ??= new(() => PropertyStrings.ShowName, DisplayPropertyTooltip.None)
        {
            DataSource = () => _featureNameVisible,
            CommandWhenChanged = CommandToSetFeatureNameVisibility,
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// Builds a command that sets the private _featureNameVisible field on this view model for
        /// the callout toy. Its resolver always returns this instance.
        /// </summary>
        public ICommandBase CommandToSetFeatureNameVisibility(bool newValue)
            => new SetViewModelPropertyCommand(
                Facade,
                this.GetPropOrField(nameof(_featureNameVisible)),
                new List<Toy>() { Toy },
                _ => this,
                newValue);

        #endregion

        #region Menu Items

        public override HashSet<Type> GetMenuItems()
        {
            var menuItems = base.GetMenuItems();

            // Adds the reposition-anchor action to the inherited menu items.
            menuItems.Add(typeof(RepositionCalloutAnchorUserAction));

            return menuItems;
        }
        #endregion
        #region Tasks

        /// <summary>
        /// Shown only when the anchor can be positioned on this callout. A click starts a one-step
        /// prompt over the CalloutToy items in Data, which holds just this toy.
        /// </summary>
        [Property(Group.None, true, 100, "ButtonNoLabelIgnoreLock")]
        public ButtonValue RepositionCalloutDisplay => _repositionCalloutDisplay ??= new(()=> Strings.RepositionAnchor, () => Strings.RepositionAnchor, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
        {
            Data = () => Toy.Yield(),
            OnUserClicked = () =>
             {
                 var repositionCalloutAnchorStep = new RepositionCalloutAnchorStep(Facade, _repositionCalloutDisplay.Data().OfType<CalloutToy>().ToList());

                 Facade.PromptingManager.BeginPrompt(new PromptWorkflow(
                     Facade,
                     repositionCalloutAnchorStep.Yield(),
                     () => Strings.RepositionAnchor));
                 return null;
             },
            EnabledCheck = () => !Toy.Locked,
            VisibilityCheck = () => RepositionCalloutAnchorCommand.CanAnchorBePositionedOnCallout(Facade, Toy)
        };

        #endregion

    }
}
