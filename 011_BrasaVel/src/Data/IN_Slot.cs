/*
 * Wraps a slot toy for scripting. It exposes the slot's type, length and width, the reverse-normal
 * flag of the geometry construction built from it, and a method that adds a copy of the slot as
 * new geometry. The type, length and width getters return a marker value when the wrapper is not
 * Valid. Their setters return without change when CanBeModified refuses; otherwise they run a
 * SetPropertyOrFieldCommand synchronously and then wait for changes. Lengths are in display units
 * for scripts and in building units on the geometry.
 */
using System;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Localization;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;

using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Behaviors;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{   
    /// <summary>
    /// Slot object.
    /// </summary>
    [ExposeToScripting("Slot object (Actual/Nominal)")]
    public class IN_Slot : IN_PhysicalToy<SlotToyViewModel>
    {
        #region Constructors 

        public IN_Slot()
            : base()
        {        
        }

        public IN_Slot(SlotToyViewModel vm)
            : base(vm)
        {   
        }

        public IN_Slot(string slotName)
            : base(slotName)
        {   
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the slot type.
        /// </summary>
        public string SlotType
        {
            get
            {
                if (!Valid)
                {
                    return "Invalid slot";
                }

                // Gives the enum member name, which is the same text the setter parses back.
                return Enum.GetName(typeof(Slot.TypeOfSlot), ViewModel.Toy.SlotGeom.SlotType);
            }

            set
            {
                if (!CanBeModified(ViewModel.Toy))
                {
                    return;
                }
                // Enum.Parse is case-sensitive here and throws for a name that is not a
                // Slot.TypeOfSlot member, so an unknown type fails before any command is built.
                var slotType = (Slot.TypeOfSlot)Enum.Parse(typeof(Slot.TypeOfSlot), value);
                var command = new SetPropertyOrFieldCommand(
                    ViewModel.Facade,
                    ViewModel.Toy.SlotGeom,
                    "SlotType",
                    slotType,
                    ViewModel.Toy) { Description = Strings.Set + " " + PropertyStrings.Slot_Type };
                RunSync(command);
                this.WaitForChanges();
            }
        }

        #endregion Properties

        #region SlotToy Parameters

        [Parameter("Length")]
        public double Length
        {
            get
            {
                if (!Valid)
                {
                    // Returning NaN lets an invalid slot be told apart from a zero length; Width
                    // does the same.
                    return double.NaN;
                }
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.SlotGeom.Length);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                {
                    return;
                }
                // The script value is in display units and is converted to building units before
                // the command stores it on the slot geometry.
                var lengthCommand =
                    new SetPropertyOrFieldCommand(
                        ViewModel.Facade,
                        ViewModel.Toy.SlotGeom,
                        "Length",
                        ConvertToBuildingLength(value),
                        ViewModel.Toy) { Description = Strings.Set + " " + Strings.Length };
                RunSync(lengthCommand);
                this.WaitForChanges();
            }
        }

        [Parameter("Width")]
        public double Width
        {
            get
            {
                if (!Valid)
                {
                    return double.NaN;
                }

                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.SlotGeom.Width);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                {
                    return;
                }

                var widthCommand = new SetPropertyOrFieldCommand(
                    ViewModel.Facade,
                    ViewModel.Toy.SlotGeom,
                    "Width",
                    ConvertToBuildingLength(value),
                    ViewModel.Toy) { Description = Strings.Set + " " + Strings.Width };
                RunSync(widthCommand);
                this.WaitForChanges();
            }
        }

        [Parameter("True/false if slot fit geometry normal is reversed.")]
        public bool? IsFitGeometryNormalReversed
        {
            get 
            {
                // Looks up the construction built from this slot; the result is null when there is
                // none or its view model is not a geometry construction.
                GeometryConstruction myGeomCons = GetMyGeometryConstruction(ViewModel.Toy);
                if (myGeomCons?.GetViewModel(CurrentFacade) is GeometryConstructionToyViewModel geomViewModel)
                {
                    return geomViewModel.PlanarSettings.ReverseDirection;
                }
                return null;
            }
            set 
            {
                // A null value is ignored, matching the null the getter returns when there is no
                // construction.
                if (value == null)
                {
                    return;
                }
                GeometryConstruction myGeomCons = GetMyGeometryConstruction(ViewModel.Toy);
                if (myGeomCons?.GetViewModel(CurrentFacade) is GeometryConstructionToyViewModel geomViewModel)
                {
                    // The target is the planar settings of the construction's behavior settings
                    // view model, cast to the slot variant. The command is tied to the
                    // construction rather than to the slot toy.
                    SetPropertyOrFieldCommand normalDirectionCommand =
                            new SetPropertyOrFieldCommand(
                                ViewModel.Facade,
                                ((SlotBehaviorSettingsViewModel)geomViewModel.ConstructionBehaviorViewModel.Settings).PlanarSettings,
                                "ReverseDirection",
                                value,
                                myGeomCons) { Description = Strings.Set + " " + Strings.Reverse_Normal };
                    RunSync(normalDirectionCommand);
                    this.WaitForChanges();
                }
            }
        }
        #endregion SlotToy Parameters

        #region Methods

        /// <summary>
        /// Method that creates a geometry constuction based on nominal part.
        /// Similar to "Create geometry from nominal" in UI.
        /// </summary>
        /// <param name="instrument"> The name of the instrument that function applies to, can be null or Actual</param>
        /// <param name="geomName"> Construction geometry name</param>
        /// <param name="parent"> The construction geometry parent if null or empty will add to building </param>
        [ScriptableMethod("Create geometry based on Nominal.")]
        public void CreateGeometryFromNominal(string instrument, string geomName = null, string parent = null)
        {
            // The copy constructor of GARSALIA library includes a copy of the Instrument contributor 
            var geomPrePart = new GARSALIA.Data.Metrology.SlotToy(ViewModel.Toy)
            {
                Name = geomName,
            };

            // set instrument contributor
            if (instrument != null)
            {
                // A given instrument name replaces the contributor copied from the slot; the cast
                // requires the found toy to be a GARSALIA Instrument.
                GARSALIA.Data.Metrology.Instrument instr = (GARSALIA.Data.Metrology.Instrument)ScriptableObject.FindCubbyForFacade(CurrentFacade, instrument).GetToy();
                geomPrePart.SetContributor(instr);
            }
            // The copy is wrapped in a new Cubby so it can be attached as a child node.
            var preCubby = new Cubby(geomPrePart);

            var parentCubby = ScriptableObject.FindCubbyForFacade(CurrentFacade, parent);
            // The building's data node is the default parent. It is kept when parent is null or
            // blank or names nothing found, so a mistyped parent name silently adds the geometry
            // at building level.
            Toy parentDataNode = CurrentFacade.Building.DataNode;

            if (!string.IsNullOrWhiteSpace(parent) && parentCubby != null)
            {
                parentDataNode = parentCubby.Data;
            }

            // The new geometry becomes part of the tree only at this step, after its name and
            // contributor are set.
            parentDataNode.AddChild(preCubby);
        }
        
        #endregion Methods
    }
}
