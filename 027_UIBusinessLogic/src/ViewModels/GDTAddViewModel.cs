/*
 * Add dialog for GD&T checks: passes the chosen bucket holders to the base, which creates one new
 * check per holder, labelled Add.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
	public class GDTAddViewModel : GDTAddOrEditBase
	{
		#region Constructor

		public GDTAddViewModel(IFacade facade, List<IGDTBucket> gdtBucketHolders) : 
			base(facade, gdtBucketHolders, PropertyStrings.Add_GD_T_Check)
		{
		}
		#endregion
		public override string AddEditLabel => Strings.Add;
	}
}
