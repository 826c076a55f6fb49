/*
 * A toy view model that reads, writes and binds vector-group settings for a prescribed child role,
 * which is AnyUniqueToy when the caller passes none.
 */
using System.ComponentModel;
using GARSALIA.Data.Framework;
using UI.Interfaces.Settings;

namespace UI.Interfaces.Data;

/// <summary>
/// Designed for use by Flaws
/// </summary>
public interface IVectorGroupSettingsProvider : IToyViewModel, INotifyPropertyChanged
{
    VectorGroupSettings GetVectorGroupSettings(PrescribedChild role = PrescribedChild.AnyUniqueToy);
    /// <summary>
    /// Uses the same role default as the getter, so a get and a set without a role address the same
    /// settings.
    /// </summary>
    void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild role = PrescribedChild.AnyUniqueToy);
    IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role = PrescribedChild.AnyUniqueToy);
}
