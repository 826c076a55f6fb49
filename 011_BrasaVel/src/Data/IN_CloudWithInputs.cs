/*
 * Exposes a cloud that has input clouds to scripts through one output, the list of those input
 * clouds. The getter casts the view model's toy to CloudWithInputs, asks it for its input clouds
 * and wraps each one for the current facade as an IN_Cloud. The list is rebuilt on every read, so
 * changes made to it don't reach the toy.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Collections.Generic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace BrasaVel.Data
{
    [ExposeToScripting("Cloud with inputs", false)]
    public class IN_CloudWithInputs : IN_DataTyped<CloudWithInputsViewModel>
    {
        #region Constructors

        public IN_CloudWithInputs()
            : base()
        {
        }

        public IN_CloudWithInputs(CloudWithInputsViewModel item)
            : base(item)
        {
        }

        public IN_CloudWithInputs(string cloudWithInputsName)
            : base(cloudWithInputsName)
        {
        }

        #endregion Constructors
        #region Outputs

        /// <summary>
        /// List of input clouds
        /// </summary>
        [Output("List of input clouds")]
        public List<IN_Cloud> InputClouds
        {
            get
            {
                List<IN_Cloud> inputClouds = new List<IN_Cloud>();
                // This cast throws InvalidCastException if the toy is not a CloudWithInputs.
                foreach (Cloud cloud in ((CloudWithInputs)ViewModel.Toy).GetInputClouds()) //Toy type cast
                {
                    inputClouds.Add(cloud.Wrap(CurrentFacade) as IN_Cloud);
                }
                return inputClouds;
            }
        }
        #endregion Outputs
    }
}
