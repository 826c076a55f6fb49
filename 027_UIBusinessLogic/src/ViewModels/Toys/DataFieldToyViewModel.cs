/*
 * Presents one DataFieldToy for editing. Its description labels a TextValue that reads the toy's
 * Value, and a user edit becomes an EditDataFieldCommand built from the text being typed. Editing
 * is blocked only when the toy is locked and the SPC manager's control node is active at the same
 * time. The context menu is the base set plus the play-data-field action.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur]
    public class DataFieldToyViewModel : ToyViewModel<DataFieldToy>
    {
        #region Construct
        
        protected DataFieldToyViewModel(BlurSerializer s) : base(s) { }

        public DataFieldToyViewModel(DataFieldToy toy, IFacade facade) : base(toy, facade, VisibilityState.NotApplicable)
        {

		}
		#endregion

		#region Overrides

		public override string IconResource => "DataFieldTreeIcon";

        #endregion

        #region Bindables

        public string Description => Toy.Description;

        /// <summary>
        /// Built on first read and then reused, so OnUserChanged reads BuildingValue from this one
        /// instance through the field.
        /// </summary>
        TextValue _textValue;
        [Property(preferedTemplate: "TextEntryNoLockLabelLeft", order: 30)]
        [DynamicDataField("Value")]
        public TextValue TextValue => _textValue ?? (_textValue = new TextValue(
            () => Facade, () => Description)
        {
            DataSource = () => Toy.Value,
            OnUserChanged = () => new EditDataFieldCommand(Facade, Toy, _textValue.BuildingValue),
            EnabledCheck = () => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive
        });


        #endregion

        #region Menu Items
        public override HashSet<System.Type> GetMenuItems()
		{
            var types = base.GetMenuItems();
            types.Add(typeof(AddPlayDataFieldUserAction));
            return types;
        }

        #endregion
    }
}
