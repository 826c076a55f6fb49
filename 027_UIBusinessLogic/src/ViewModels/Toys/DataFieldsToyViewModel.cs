/*
 * Shows a DataFieldsToy as a Fields group. The group is a container that starts expanded and holds
 * a DataFieldsBindable built from the facade and the toy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur]
    public class DataFieldsToyViewModel : ToyViewModel<DataFieldsToy>
    {
        #region Construct

        protected DataFieldsToyViewModel(BlurSerializer s) : base(s) { }

        public DataFieldsToyViewModel(DataFieldsToy toy, IFacade facade) : base(toy, facade, VisibilityState.NotApplicable)
        {

        }
        #endregion

        #region Overrides
        public override string IconResource => "DataFieldsTreeIcon";

        #endregion

        #region Bindables

        /// <summary>
        /// IsContentLocked is a delegate, so the toy's lock state is read each time it is asked
        /// rather than fixed when the container is made.
        /// </summary>
        ContainerDetail _fieldsContainer;
        [Container(Group.Fields, Order = 10)]
        public ContainerDetail FieldsContainer => _fieldsContainer ?? (_fieldsContainer = new ContainerDetail() 
        {
            IsExpanded = true,
            IsContentLocked = ()=> Toy.Locked,
        });

        /// <summary>
        /// Made once on first read, so every binding shares the same DataFieldsBindable for this
        /// toy.
        /// </summary>
        DataFieldsBindable _dataFieldsBindable;
        [Property(Group.Fields, preferedTemplate: "DataFieldsTemplate")]
        public DataFieldsBindable DataFields => _dataFieldsBindable ?? (_dataFieldsBindable = new DataFieldsBindable(Facade, Toy));
        #endregion
    }
}
