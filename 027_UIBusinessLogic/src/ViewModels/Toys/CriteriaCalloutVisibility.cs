/*
 * Six flags that select which criteria values a callout shows. Serialize and the deserializing
 * constructor handle the flags in the same order, so adding a flag means changing both and the
 * schema handling of containing types.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("CriteriaCalloutVisibility")]
public class CriteriaCalloutVisibility : IBlurSerializable
{
        public bool Nominal { get; set; }
        public bool Actual { get; set; }
        public bool Tolerance { get; set; }
        public bool Deviation { get; set; }
        public bool AmountOut { get; set; }
        public bool CharId { get; set; }

        public CriteriaCalloutVisibility()
        {
        }

        /// <summary>
        /// Serializes the specified serialization stream.
        /// </summary>
        /// <param name="s">The serialization stream to write the data to.</param>
        public void Serialize(BlurSerializer s)
        {
            s.Write(Nominal);
            s.Write(Actual);
            s.Write(Tolerance);
            s.Write(Deviation);
            s.Write(AmountOut);
            s.Write(CharId);
        }

        protected CriteriaCalloutVisibility(BlurSerializer s)
        {
            Nominal = s.ReadBool();
            Actual = s.ReadBool();
            Tolerance = s.ReadBool();
            Deviation = s.ReadBool();
            AmountOut = s.ReadBool();
            CharId = s.ReadBool();
        }

        /// <summary>
        /// Copies all six flags from another instance into this one. It does not share the
        /// reference.
        /// </summary>
        public void Set(CriteriaCalloutVisibility c)
        {
            Nominal = c.Nominal;
            Actual = c.Actual;
            Tolerance = c.Tolerance;
            Deviation = c.Deviation;
            AmountOut = c.AmountOut;
            CharId = c.CharId;
        }
    }
