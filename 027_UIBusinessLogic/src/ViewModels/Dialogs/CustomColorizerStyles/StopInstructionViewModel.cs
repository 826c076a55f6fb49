using GARSALIA.Core;
using System;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
    /// <summary>
    /// Marks one stop on a colour bar. It keeps the stop's true position on the bar apart from the
    /// position it is drawn at along the bar.
    /// </summary>
    public class StopInstructionViewModel : GarsaliaLightVmBase, IColorBarStopInstruction
    {
        protected StopInstructionViewModel(double decimalPercentOfBar, TickMark tickMark, WorkingColorStop stop, double? decimalPercentAlongBar = null)
        {
            DecimalPercentOfBar = decimalPercentOfBar;            
            TickMark = tickMark;
            WorkingColorStop = stop;

            // When no position along the bar is given it stays at 0.
            if (decimalPercentAlongBar.HasValue)
            {
                DecimalPercentageAlongBar = decimalPercentAlongBar.Value;
            }
        }

        /// <summary>
        /// Passes DecimalPercentOfBar as the position along the bar too, so a copy starts drawn at
        /// its true position, not the source's drawn position.
        /// </summary>
        protected StopInstructionViewModel(IColorBarStopInstruction s)
            : this(s.DecimalPercentOfBar, s.TickMark.MakeCopy(), s.WorkingColorStop, s.DecimalPercentOfBar)
        {
        }

        /// <summary>
        /// A bare tick mark at position 0 with no separate drawn position.
        /// </summary>
        public static StopInstructionViewModel CreateJustATickMark(TickMark tickMark, WorkingColorStop stop)
        {
            return new StopInstructionViewModel(0, tickMark, stop);
        }


        public double DecimalPercentOfBar { get; }
        public double DecimalPercentageAlongBar { get; set; }

        public TickMark TickMark { get; }

        public WorkingColorStop WorkingColorStop { get; }
        /// <summary>
        /// Keeps the drawn position, tick mark and stop; only the position on the bar changes.
        /// </summary>
        public virtual IColorBarStopInstruction CloneWithNewDecimalPercentOfBar(double newDecimalPercentOfBar)
        {
            return new StopInstructionViewModel(newDecimalPercentOfBar, TickMark, WorkingColorStop, DecimalPercentageAlongBar);
        }

        private bool Equals(StopInstructionViewModel other)
        {
            // WorkingColorStop just compares color and also the color comparer... so not a good one to use.
            // Percent along is a value that LOOKS like a color, but it's NOT! When we render the curved color bar
            // we move the color stops around to blend courves into maintaining a smooth look, but he stops are the actual values
            // PercentOfBar. DON'T REMOVE THIS COMPARISON, it leads to throwing out new points on the curve because they "have not
            // been edited."

            return DecimalPercentOfBar.IsEqualWithinTolerance(other.DecimalPercentOfBar) &&
                   DecimalPercentageAlongBar.IsEqualWithinTolerance(other.DecimalPercentageAlongBar) &&
                   Equals(TickMark, other.TickMark);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((StopInstructionViewModel)obj);
        }

        /// <summary>
        /// Built from the exact doubles while Equals uses a tolerance, so values equal within
        /// tolerance can still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(DecimalPercentOfBar, TickMark);
        }

        public override string ToString()
        {
            return $"{DecimalPercentOfBar:0.00}";
        }
    }
}
