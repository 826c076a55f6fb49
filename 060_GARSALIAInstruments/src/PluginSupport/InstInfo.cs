/*
 * Immutable description of one instrument model offered by a plugin; PluginInfo keys these by
 * ModelId.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport
{
    public class InstInfo
    {
        /// <summary>
        /// nameKey is stored as Name, and listFileId is optional.
        /// </summary>
        public InstInfo(string nameKey,
                        InstType instType,
                        string descr,
                        string uncertInfo,
                        byte[] image,
                        string modelId,
                        string? listFileId = null
            )
        {
            Name = nameKey;
            this.InstType = instType;
            Description = descr;
            UncertaintyInfo = uncertInfo;
            Image = image;
            ModelId = modelId;
            _listFileId = listFileId;
        }

        public string Name { get; }
        public InstType InstType { get; }
        public string Description { get; }
        public string UncertaintyInfo { get; }
        public byte[] Image { get; }
        public string ModelId { get; }
        private readonly string? _listFileId;
        /// <summary>
        /// Falls back to ModelId when no list file id was given; for example, a null listFileId
        /// with modelId "M1" yields "M1".
        /// </summary>
        public string ListFileId => _listFileId ?? ModelId;
    }
}
