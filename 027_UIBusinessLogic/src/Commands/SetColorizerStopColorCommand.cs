/*
 * Sets the above or below color of a colorizer stop as an undoable command. The factory methods
 * pick a helper whose stored lambda writes one of the two properties, so the same SetColor path
 * serves both sides. Do writes the new color and Undo writes the previous color, both through that
 * lambda.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using System.Drawing;
using System;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class ModifyColorizerStopColorHelper
    {
        private readonly IStopColor _stop;
        /// <summary>
        /// This comes from the caller rather than being read from the stop, so Undo restores
        /// whatever was passed in.
        /// </summary>
        private readonly Color _previousColor;
        /// <summary>
        /// This is chosen once, by ModifyAbove or ModifyBelow, and decides which property of the
        /// stop both SetNewColor and SetOldColor write.
        /// </summary>
        private readonly Action<IStopColor, Color> _setColor;
        private readonly Color _newColor;

        /// <summary>
        /// The constructor is private, so a helper can only be built with one of the two setters.
        /// </summary>
        private ModifyColorizerStopColorHelper(IStopColor stop, Color previousColor, Color newColor, Action<IStopColor, Color> setColor)
        {
            _stop = stop;
            _previousColor = previousColor;
            _setColor = setColor;
            _newColor = newColor;
        }

        public static ModifyColorizerStopColorHelper ModifyAbove(IStopColor stop, Color previousColor, Color newColor)
        {
            return new ModifyColorizerStopColorHelper(stop, previousColor, newColor, (s, c) => s.Above = c);
        }

        public static ModifyColorizerStopColorHelper ModifyBelow(IStopColor stop, Color previousColor, Color newColor)
        {
            return new ModifyColorizerStopColorHelper(stop, previousColor, newColor, (s, c) => s.Below = c);
        }

        private void SetColor(Color color)
        {
            _setColor(_stop, color);
        }

        public static void SetNewColor(ModifyColorizerStopColorHelper c)
        {
            c.SetColor(c._newColor);
        }

        public static void SetOldColor(ModifyColorizerStopColorHelper c)
        {
            c.SetColor(c._previousColor);
        }
    }

    public class SetColorizerStopColorCommand : CommandBase
    {
        private readonly ModifyColorizerStopColorHelper _helper;

        /// <summary>
        /// Commands come only from ModifyAboveColor or ModifyBelowColor, which build the matching
        /// helper.
        /// </summary>
        private SetColorizerStopColorCommand(IFacade facade, ModifyColorizerStopColorHelper helper) : base(facade)
        {
            _helper = helper;
        }

        public static SetColorizerStopColorCommand ModifyAboveColor(IFacade facade, IStopColor stop,
            Color previousColor, Color newColor)
        {
            var h = ModifyColorizerStopColorHelper.ModifyAbove(stop, previousColor, newColor);
            return new SetColorizerStopColorCommand(facade, h);
        }

        public static SetColorizerStopColorCommand ModifyBelowColor(IFacade facade, IStopColor stop,
            Color previousColor, Color newColor)
        {
            var h = ModifyColorizerStopColorHelper.ModifyBelow(stop, previousColor, newColor);
            return new SetColorizerStopColorCommand(facade, h);
        }

        /// <summary>
        /// This is always null, so execution is never blocked here.
        /// </summary>
        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            ModifyColorizerStopColorHelper.SetNewColor(_helper);
        }

        public override void Undo()
        {
            ModifyColorizerStopColorHelper.SetOldColor(_helper);
        }

        public override string Description { get => CommandStrings.SetColorText; set { } }
    }
}
