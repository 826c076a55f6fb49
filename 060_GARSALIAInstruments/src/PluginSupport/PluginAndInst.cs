/*
 * Identifies one instrument model within one plugin, with value equality over plugin id and
 * instrument id. Its Blur form writes the id and then the instrument string. Undefined and
 * Imported are shared sentinels. SwapInst changes the instrument id in place, which also changes
 * equality and the hash code.
 */
using GARSALIA.Core;
using System;

namespace GARSALIA.Instruments.PluginSupport
{
    [Blur("PluginAndInst", 0)]
    public class PluginAndInst : IBlurSerializable, IEquatable<PluginAndInst>
    {
        public PluginAndInst(Guid pluginId, string instId)
        {
            PluginId = pluginId;
            InstId = instId;
        }

        public PluginAndInst(PluginAndInst other)
        {
            PluginId = other.PluginId;
            InstId = other.InstId;
        }

        //Private Constructor for Deserialize
        private PluginAndInst(BlurSerializer s)
        {
            PluginId = s.Read<Guid>();
            InstId = s.ReadString();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(PluginId);
            s.Write(InstId);
        }

        public void SwapInst(string newInstId)
        {
            InstId = newInstId;
        }

        public Guid PluginId { get; }
        public string InstId { get; private set; } = null!;

        /// <summary>
        /// Undefined fails both checks; Imported has an instrument id but fails on its empty plugin
        /// id.
        /// </summary>
        public bool IsValid => PluginId != Guid.Empty && InstId is not null;
        public static PluginAndInst Undefined { get; } = new PluginAndInst(Guid.Empty, null!);
        public static PluginAndInst Imported { get; } = new PluginAndInst(Guid.Empty, "Imported");

        public bool Equals(PluginAndInst? other)
        {
            return other is not null && PluginId.Equals(other.PluginId) && InstId == other.InstId;
        }
        public override bool Equals(object? obj)
        {
            return obj is PluginAndInst && Equals(obj as PluginAndInst);
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(PluginId, InstId);
        }
    }
}
