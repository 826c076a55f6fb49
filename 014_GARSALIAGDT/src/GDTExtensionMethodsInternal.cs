using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// This static class contains non public extension methods specific for GDT
    /// </summary>
    internal static class GDTExtensionMethodsInternal
    {
        /// <summary>
        /// This method performs a deep copy of a list of GDTFeature objects. Features that have already been
        /// copied through the reuse manager are not copied again; the registered copy is used instead.
        /// </summary>
        /// <param name="feats">input GDTFeatures</param>
        /// <param name="reuseMgr">a tracking manager to keep track of shared objects</param>
        /// <returns>the copy list</returns>
        public static List<GDTFeature> DeepCopy(this List<GDTFeature> feats, GDTReuseMgr? reuseMgr)
        {
            List<GDTFeature> outFeats = new List<GDTFeature>();
            foreach (GDTFeature f in feats)
            {
                // With no reuse manager every feature is copied afresh, so a feature appearing
                // twice in the list yields two distinct copies.
                GDTFeature? existingCopy = reuseMgr?.GetFeatureCopy(f);

                if (existingCopy != null)
                {
                    outFeats.Add(existingCopy);
                }
                else
                {
                    // Copies are registered under the original so later lists sharing this feature
                    // reuse the same copy and keep shared references shared.
                    GDTFeature fCopy = f.MakeCopy();

                    reuseMgr?.RegisterFeatureCopy(f, fCopy);
                    outFeats.Add(fCopy);
                }
            }
            return outFeats;
        }

        /// <summary>
        /// Deep copy method for datum use shortcut.  note: only handles shortcut version of datuim reference
        /// so far I haven't encountered a need for the longer version.
        /// </summary>
        /// <param name="datUses">datum use shortcut list</param>
        /// <param name="reuseMgr">a tracking manager to keep track of shared objects</param>
        /// <returns>the copy list</returns>
        public static List<GDTDatumUse> DeepCopy(this List<GDTDatumUse> datUses, GDTReuseMgr? reuseMgr)
        {
            List<GDTDatumUse> outUses = new List<GDTDatumUse>();

            foreach (GDTDatumUse dUse in datUses)
            {
                // Datum uses are never shared through the manager; each gets a new instance, and
                // Set receives the manager so its nested datums can still be reused.
                GDTDatumUse dUseCopy = dUse.CreateInstance();
                dUseCopy.Set(dUse, reuseMgr);
                outUses.Add(dUseCopy);
            }
            return outUses;
        }

        /// <summary>
        /// This static method scales a provide list of <see cref="GDTFeature"/> objects by the provided scale factors.  The method tracks already
        /// scaled objects in a reuse manager to prevent double scaling of shared objects.
        /// </summary>
        public static void Scale(this List<GDTFeature> feats, double sLength, double sAngle, GDTReuseMgr? reuseMgr)
        {
            foreach (GDTFeature f in feats)
            {
                // The check is written as != true so a null manager scales every entry; in that
                // case a feature listed twice is scaled twice.
                if (reuseMgr?.IsFeatureScaled(f) != true)
                {
                    f.Scale(sLength, sAngle);
                    // Marked after scaling, so a throwing Scale leaves the feature unmarked and a
                    // retry scales it again.
                    reuseMgr?.MarkFeatureAsScaled(f);
                }
            }
        }
    }
}
