/*
 * Builds a length display value labelled with the surface-offset string, reading from the
 * SurfaceOffset of the given adapters via Define and, on change, producing a
 * SetSurfaceOffsetsCommand for those same adapters.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables {
    public static class DisplayPropertyCreationHelper {
        /// <summary>
        /// Both lambdas capture the adapter sequence itself rather than a copy, so later changes to
        /// the sequence affect both reads and commands.
        /// </summary>
        public static LengthValue GetSurfaceOffsetLengthValue(IFacade facade, IEnumerable<ISurfaceOffsetAdapter> surfaceOffsetAdapters, Func<bool> enabledCheck) {
            return new LengthValue(() => facade, () => PropertyStrings.Surface_Offset) {
                DataSource = () => surfaceOffsetAdapters.Define(adapter => adapter.SurfaceOffset),
                CommandWhenChanged = newValue => new SetSurfaceOffsetsCommand(facade, surfaceOffsetAdapters, newValue),
                EnabledCheck = enabledCheck
            };
        }
    }
}
