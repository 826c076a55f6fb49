/*
 * Legacy record of a nominal value for one criteria tag, kept only so that old data still loads.
 * It reads a tag and then a double, and writing it throws InvalidOperationException. Set copies
 * both properties from another item.
 */
using System;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("NominalOverrideItem")]
    [Obsolete]
    public class NominalOverrideItem : IBlurSerializable
    {
        public void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }

        protected NominalOverrideItem(BlurSerializer s)
        {
            Tag = s.Read<Criteria>();
            Nominal = s.ReadDouble();
        }

        public Criteria Tag { get; set; }

        public double Nominal { get; set; }

        public NominalOverrideItem()
        {
        }

        public NominalOverrideItem(NominalOverrideItem source)
        {
            Set(source);
        }

        public void Set(NominalOverrideItem source)
        {
            Tag = source.Tag;
            Nominal = source.Nominal;
        }
    }
}
