/*
 * Holds the name offered for the next measured feature and the projection settings used when
 * creating measurements. NextFeatureName is shown through a lazily built editable text value. That
 * value checks each proposed name for validity and for case-insensitive uniqueness among the
 * direct child toys of the facade's building data node, and turns a user edit into a
 * SetNextFeatureNameCommand. GetNextUniqueFeatureName hands out a free name, moves NextFeatureName
 * on to the next free one and asks the facade to refresh the display. Projection settings are
 * created on first read, and SetProjectionSettings updates mode and plane together.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Managers
{
    /// <summary>
    ///     On the Measurement tab, there are a lot of properties that relate to creating new Measurements.  We have
    ///     extracted them here, to have separate responsibilities in the system.
    /// </summary>
    public class MeasurementManager : GarsaliaLightVmBase, IMeasurementManager, IHaveProjectionSettings
    {
        #region private members

        /// <summary>
        /// Stays null until the ProjectionSettings getter first runs and fills it.
        /// </summary>
        protected IProjectionSettings _projectionSettings;
        protected readonly IFacade _facade;

        protected IFacade Facade => _facade;
        protected bool _nextFeatureNameControlIsEnabled;
        protected ITextValue _nextFeatureNameDisplay;

        #endregion

        #region public properties

        /// <summary>
        /// Starts as the localized feature word plus "1", and GetNextUniqueFeatureName moves it
        /// forward. Its setter raises no change notification.
        /// </summary>
        public string NextFeatureName { get; set; } = GARSALIA.Data.Metrology.Strings.Feature + "1";

        #endregion

        public MeasurementManager(IFacade facade)
        {
            _facade = facade;
        }

        #region IHaveProjectionSettings

        /// <summary>
        /// Built once, on first read, from the application's projection mode as it is at that
        /// moment; later reads return the cached instance.
        /// </summary>
        public IProjectionSettings ProjectionSettings =>
            _projectionSettings ?? (_projectionSettings = new ProjectionSettings(_facade,
                                                            OverwriteSettingsProfile<ApplicationSettings>.Instance.ProjectionMode
                                                            ));

        #endregion

        public bool NextFeatureNameControlIsEnabled
        {
            get => _nextFeatureNameControlIsEnabled;
            set
            {
                // Returning on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if (value == _nextFeatureNameControlIsEnabled)
                {
                    return;
                }

                _nextFeatureNameControlIsEnabled = value;
                RaisePropertyChanged(nameof(NextFeatureNameControlIsEnabled));
            }
        }

        /// <summary>
        /// The base manager reports no sticky features; derived managers can override this.
        /// </summary>
        public virtual bool HasStickyFeatures => false;

        public virtual ITextValue NextFeatureNameDisplay
        {
            get
            {
                // Built once and cached. ValidChange returns null to accept a proposal or an error
                // message to reject it. OnUserChanged sends the accepted building value as a
                // command rather than writing NextFeatureName directly.
                return _nextFeatureNameDisplay ??= _nextFeatureNameDisplay = 
                    new TextValue(() => _facade, () => PropertyStrings.Next_Feature_Name,
                            DisplayPropertyTooltip.None)
                    {
                        DataSource = () => NextFeatureName,
                        ValidChange = (proposedName) =>
                        {
                            // A non-null result from IsValidName is already an error message, so
                            // it is returned before uniqueness is checked.
                            string result = RenameToyUserAction.IsValidName(proposedName);
                            if (result != null)
                            {
                                return result;
                            }

                            if (IsFeatureNameUnique(proposedName))
                            {
                                // we're good
                                return null;
                            }

                            // For example, "feature1" is rejected here when a sibling is named
                            // "Feature1", because the comparison ignores case.
                            return
                                string.Format(Strings.The_name___0___is_already_in_use_,
                                                        proposedName);
                        },
                        OnUserChanged = () => new SetNextFeatureNameCommand(_facade, null,
                                                                        _nextFeatureNameDisplay.BuildingValue)
                    };
            }
        }

        /// <summary>
        /// True when no direct child of the building's data node has this name, ignoring case. It
        /// is also true when there are no children at all. Only direct children are checked.
        /// </summary>
        private bool IsFeatureNameUnique(string proposedName)
        {
            return _facade.Building.DataNode.GetDirectChildToys()
                .All(siblingToy =>
                         string.Compare(siblingToy.Name,
                                         proposedName,
                                         StringComparison.OrdinalIgnoreCase) !=
                         0);
        }

        /// <summary>
        /// The first loop skips taken names, so the name returned is free. The second loop advances
        /// at least once and skips taken names again, so the exposed next name is also free. Both
        /// loops end only once IncrementName reaches an unused name.
        /// </summary>
        public string GetNextUniqueFeatureName()
        {
            while (!IsFeatureNameUnique(NextFeatureName))
            {
                // increment the next name we expose
                NextFeatureName=NextFeatureName.IncrementName(1);
            }

            var result = NextFeatureName;
            // point at the NEXT feature
            NextFeatureName = NextFeatureName.IncrementName(1);
            while (!IsFeatureNameUnique(NextFeatureName))
            {
                // increment the next name we expose
                NextFeatureName = NextFeatureName.IncrementName(1);
            }

            // Needed so the display picks up the advanced name, since assigning NextFeatureName
            // does not notify.
            _facade.RequestRefresh(NextFeatureNameDisplay);
            return result;
        }

        /// <summary>
        /// The mode is always applied. For example, Auto with a plane that clips clouds leaves the
        /// previous plane in place, while Auto with a null plane clears it.
        /// </summary>
        public virtual void SetProjectionSettings(ProjectionMode mode, PlaneToy projectionPlane)
        {
            ProjectionSettings.SelectedProjectionMode = mode;
            // keep the current projection plane if the mode is automatic and the proposed plane clips clouds
            if (!(mode == ProjectionMode.Auto && projectionPlane != null &&
                  projectionPlane.GetCloudsWeClip().Any()))
            {
                // clear the plane if the mode finds its own plane from the cloud points
                ProjectionSettings.ProjectionPlane = (mode == ProjectionMode.HighestCloudPoint
                                                                || mode == ProjectionMode.LowestCloudPoint)
                                                        ? null
                                                        : projectionPlane;
            }
        }
    }
}
