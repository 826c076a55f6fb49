/*
 * Builds undoable commands that change one display setting on a set of vector groups. Each static
 * factory clones every group with MakeCopy, sets the one property on the clone, and captures the
 * (original, clone) pairs in a closure. Do turns those pairs into a ModifyVectorSettingsHelper,
 * which records the groups' current values and then copies each clone onto its original. Undo
 * passes the same helper back to restore the recorded values. The undo text comes from a delegate
 * that runs each time Description is read.
 */
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System;

using GARSALIA.Core;
using UI.Localization;
using UI.Injection;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Holds no setting logic of its own: what changes and how it is described come only from the
    /// two delegates, so one class serves every factory below.
    /// </summary>
    public class ModifyVectorSettingsCommand : CommandBase
    {
        /// <summary>
        /// Invoked on every Do, so each redo gets a new helper whose snapshot of old values
        /// reflects the groups at that moment.
        /// </summary>
        private readonly Func<ModifyVectorSettingsHelper> _createHelper;
        /// <summary>
        /// Run on every read of Description instead of being evaluated once at construction.
        /// </summary>
        private readonly Func<string> _getDescription;
        /// <summary>
        /// Assigned by Do and read by Undo, so Undo reverts exactly the values that the most recent
        /// Do replaced.
        /// </summary>
        private ModifyVectorSettingsHelper _helper;

        /// <summary>
        /// Only stores the delegates; nothing is copied or applied until Do runs or Description is
        /// read.
        /// </summary>
        public ModifyVectorSettingsCommand(IFacade facade, Func<ModifyVectorSettingsHelper> createHelper, Func<string> getDescription)
            : base(facade)
        {
            _createHelper = createHelper;
            _getDescription = getDescription;
        }

        /// <summary>
        /// Sets ShowLabels on every group in settings. ToList runs the Select now, so the clones
        /// hold each group's values as of command creation rather than as of Do; an empty settings
        /// gives an empty list and a command whose Do and Undo change nothing.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyShowLabel(IFacade facade, IEnumerable<VectorGroupSettings> settings, bool showLabels)
        {
            // Item1 is the live group that will be changed; Item2 is the clone whose values will
            // be copied onto it.
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.ShowLabels = showLabels;
                return (s, copy);
            }).ToList();

            // The helper is deliberately not built here, so that its snapshot of old values is
            // taken when Do runs, not when the command is created.
            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            // Fills the single placeholder of Strings.Set__0_ with a localized setting name.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, Strings.Show_Labels); };
#pragma warning restore CA1863
            
            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern as ModifyShowLabel, applying newMagnification to every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyMagnification(IFacade facade, IEnumerable<VectorGroupSettings> settings, double newMagnification)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.Magnification = newMagnification;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, Strings.Show_Labels); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying newOffset to LengthOffset on every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyLengthOffset(IFacade facade, IEnumerable<VectorGroupSettings> settings, double newOffset)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.LengthOffset = newOffset;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, PropertyStrings.LengthOffset); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying newOffset to PositionOffset on every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyPositionOffset(IFacade facade, IEnumerable<VectorGroupSettings> settings, double newOffset)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.PositionOffset = newOffset;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, PropertyStrings.PositionOffset); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern with an int value; newLineThickness is passed to every clone unchecked.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyLineThickness(IFacade facade, IEnumerable<VectorGroupSettings> settings, int newLineThickness)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.LineThickness = newLineThickness;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, Strings.Show_Labels); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying newSpikeRadius to every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifySpikeRadius(IFacade facade, IEnumerable<VectorGroupSettings> settings, double newSpikeRadius)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.SpikeRadius = newSpikeRadius;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, Strings.Show_Labels); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying one VectorGraphicType to every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyGraphicType(IFacade facade, IEnumerable<VectorGroupSettings> settings, VectorGraphicType newGraphicType)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.GraphicType = newGraphicType;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };

#pragma warning disable CA1863 //string is already cached.
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, Strings.Show_Labels); };
#pragma warning restore CA1863

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern for ShowBackground; the description takes its name from XamlStrings.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyShowBackground(IFacade facade, IEnumerable<VectorGroupSettings> settings, bool showBackground)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.ShowBackground = showBackground;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, XamlStrings.ShowBackground); };

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying magnification to LabelMagnification on every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyLabelMagnification(IFacade facade, IEnumerable<VectorGroupSettings> settings, double magnification)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.LabelMagnification = magnification;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, PropertyStrings.LabelMagnification); };

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying density to LabelDensity on every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyLabelDensity(IFacade facade, IEnumerable<VectorGroupSettings> settings, double density)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.LabelDensity = density;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, PropertyStrings.LabelDensity); };

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        #region Negative vector display
        /// <summary>
        /// transparencyVal is an int passed to every clone as given; no range is enforced here.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyNegativeVectorTransparency(IFacade facade, IEnumerable<VectorGroupSettings> settings, int transparencyVal)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.NegativeVectorTransparency = transparencyVal;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, CommandStrings.NegativeVectorTransparency); };

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }

        /// <summary>
        /// Same pattern, applying alwaysOnTop to NegativeVectorsAlwaysOnTop on every clone.
        /// </summary>
        public static ModifyVectorSettingsCommand ModifyNegativeVectorsAlwaysOnTop(IFacade facade, IEnumerable<VectorGroupSettings> settings, bool alwaysOnTop)
        {
            var newSettings = settings.Select(s =>
            {
                var copy = s.MakeCopy();
                copy.NegativeVectorsAlwaysOnTop = alwaysOnTop;
                return (s, copy);
            }).ToList();

            Func<ModifyVectorSettingsHelper> helperCreator = () => { return new ModifyVectorSettingsHelper(newSettings); };
            Func<string> descAction = () => { return string.Format(Strings.Set__0_, CommandStrings.NegativeVectorAlwaysOnTop); };

            return new ModifyVectorSettingsCommand(facade, helperCreator, descAction);
        }
        #endregion

        /// <summary>
        /// Null means no precondition blocks this command from running.
        /// </summary>
        public override Exception CanExecuteException => null;

        /// <summary>
        /// Because Do rebuilds the helper each time, a Do after Undo records the groups afresh and
        /// reapplies the same clones prepared by the factory.
        /// </summary>
        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Must come before ModifySettings, because the helper's constructor records the
            // current values that Undo will later restore.
            _helper = _createHelper();
            ModifyVectorSettingsHelper.ModifySettings(_helper);
        }

        public override void Undo()
        {
            // Restores every group from the snapshot taken by the helper of the last Do.
            ModifyVectorSettingsHelper.RevertSettings(_helper);
        }

        public override string Description
        {
            // Each read calls the factory's delegate anew.
            get => _getDescription();
            set { } //allow the command manager interface to set the description on the fly, but don't do anything because its dynamic.
        }
    }
}
