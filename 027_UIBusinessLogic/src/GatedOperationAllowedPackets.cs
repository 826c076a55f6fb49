/*
 * Two notification types, each pairing a data object, a Toy or a Cubby, with an action to run on
 * its view model.
 */
using System;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    internal class OnToyWrappedPacket : BuildingNotification
    {
        public Toy Toy;
        public Action<IToyViewModel> ViewModelAction;
    }

    internal class OnCubbyWrappedPacket : BuildingNotification
    {
        public Cubby Cubby;
        public Action<ICubbyViewModel> ViewModelAction;
    }
}
