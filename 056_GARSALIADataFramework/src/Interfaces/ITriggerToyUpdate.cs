namespace GARSALIA.Data.Framework.Interfaces
{
    /// <summary>
    /// Decides after a batch whether a toy needs updating; a null return means no update.
    /// </summary>
    public interface ITriggerToyUpdate
    {

        /// <summary>
        /// It should handle the instanceToConsider optional param as follows: 
        /// 
        /// <list>
        /// <item>null : check if I should be updating again
        /// (IComputable: if my subscribed toys are dirty, or are attached to a tree with a dirty apex) </item>
        /// <item>doesn't match update type: return null</item>
        /// <item>matches a subscribed toy: if my tree (upwards) contains the instance</item>
        /// </list>
        /// 
        /// </summary>
        /// <returns>null if not interested in updating, otherwise the toy to update</returns>
        Toy ToUpdateAfterBatch(Cubby instanceToConsider = null);
    }
}
