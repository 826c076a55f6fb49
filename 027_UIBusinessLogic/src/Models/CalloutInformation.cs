/*
 * Base for per-toy callout descriptions. It holds the view model being called out, raises
 * property-change notifications and supplies defaults that mean "no callout": the "CalloutNone"
 * template and every capability flag false. Subclasses override the flags and must implement
 * ComputeAnchorPosition. TargetOptions defaults to the wrapped view model itself, and
 * ComputeAnchorPositionForMesh is a shared anchor routine for mesh toys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;
using UI.Interfaces;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.BusinessLogic.Models
{
    public abstract class CalloutInformation : INotifyPropertyChanged, ICalloutInformation
    {
        /// <summary>
        /// The view model being called out; subclasses cast its toy to their specific toy type.
        /// </summary>
        protected readonly ICalloutProvider ToyVm;

        protected CalloutInformation(ICalloutProvider theToyVm)
        {
            ToyVm = theToyVm;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When called from a property with no argument, CallerMemberName supplies that property's
        /// name.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public virtual string Template
        {
            get { return "CalloutNone"; }
        }

        public virtual bool HasCalloutData
        {
            get { return false; }
        }

        public virtual bool HasDeviationData
        {
            get { return false; }
        }

        public virtual bool HasExpandedCalloutData
        {
            get { return false; }
        }

        public virtual bool CanAnchorPointBeRepositioned
        {
            get { return false; }
        }

        /// <summary>
        /// The list of possible objects to callout, given a filter to narrow it down.
        /// If filter is null, only return visible toys. If the filter is not null, and a toy does not appear
        /// in the filter, it WILL be excluded from the results even if the toy is visible.
        /// </summary>
        public virtual List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            // The result is empty or holds only the wrapped view model, chosen by the visibility
            // or filter rule in the summary.
            var toys = new List<ICalloutProvider>();
            if (filter == null)
            {
                if (ToyVm.VisibilityState == VisibilityState.Visible)
                {
                    toys.Add(ToyVm);
                }
            }
            else
            {
                if (filter.Contains(ToyVm))
                {
                    toys.Add(ToyVm);
                }
            }

            return toys;
        }

        public abstract NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions);

        protected static NVector3 ComputeAnchorPositionForMesh(MeshToy meshToy, NVector3 customAnchorInWorld)
        {
            // A mesh with no vertices has no anchor.
            var vertices = meshToy.GetVertices();
            if (!vertices.Any())
            {
                return NVector3.Invalid;
            }

            // Without a custom anchor, the average of the vertices is projected onto the mesh
            // instead; a projection that returns null gives Invalid.
            var pointToProject = customAnchorInWorld.IsValid() ? customAnchorInWorld : vertices.Avg();
            return meshToy.ProjectPoint(pointToProject)?.point ?? NVector3.Invalid;
        }
    }

}
