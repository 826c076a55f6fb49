/*
 * Holds named sets of programmable buttons and maps each button press to a function code. A press
 * is identified by a button number, or by a manufacturer name, together with a hit type.
 * ProgrammableButtonSet looks buttons up, copies functions in from another set, compares two sets
 * and round-trips through the Blur serializer. Its Serialize and protected constructor must keep
 * the same field order. ProgrammableButtonsHelper builds the factory sets for each instrument and
 * derives remote variants as renamed copies. It also gathers every parameterless factory, by
 * reflection, into one cached default list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    [Blur("ProgrammableButtonSet", 0)]
    [DebuggerDisplay("{Name}")]
    public class ProgrammableButtonSet : IBlurSerializable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ProgrammableButtons");

        public string                          Name    { get; set; }
        /// <summary>
        /// The setter is private, so only the constructors replace the list object. Callers can
        /// still add to the list and change the buttons in it.
        /// </summary>
        public List<ProgrammableButton>        Buttons { get; private set; } = new List<ProgrammableButton>();
        
        public void Serialize(BlurSerializer s)
        {
            s.Write(Name);
            s.WriteObjects(Buttons);
        }

        protected ProgrammableButtonSet(BlurSerializer s)
        {
            Name    = s.ReadString();
            Buttons = s.ReadObjectList<ProgrammableButton>();
        }

        public ProgrammableButtonSet(string name, List<ProgrammableButton> buttons)
        {
            Name    = name;
            Buttons = buttons;
        }

        /// <summary>
        /// Builds a new list from the MakeCopy results of each source button. Adding or removing
        /// buttons on the copy leaves the source set's list unchanged.
        /// </summary>
        public ProgrammableButtonSet(ProgrammableButtonSet buttonSet) : this(buttonSet.Name, buttonSet.Buttons.Select((b) => b.MakeCopy()).ToList())
        {
        }

        // This will just throw an exception if the button does not exist in the set.
        public ProgrammableButton this[string manufacturerName, eButtonHitType hitType]
        {
            // Matches on ManufacturerName and HitType, not ButtonNum. A name such as "1" therefore
            // reaches two entries only when their hit types differ.
            get
            {
                return Buttons.First((b) => b.ManufacturerName == manufacturerName && b.HitType == hitType);
            }
        }

        public int GetButtonNumForFunction(ProgrammableButtonFunctions function)
        {
            // Returns the ButtonNum of the first button, in list order, whose stored integer
            // equals the function. The hit type is not reported, so a long-hold match and a
            // short-click match on button 4 both give 4.
            var button = Buttons.FirstOrDefault((button) => button.Function == (int)function);
            return button?.ButtonNum ?? NotFoundButtonNum;
        }

        /// <summary>
        /// Sentinel returned by GetButtonNumForFunction when no button is bound to the requested
        /// function.
        /// </summary>
        public static int NotFoundButtonNum => -1;

        public ProgrammableButton? GetProgButtonForButtonNum(int buttonNum, eButtonHitType hitType)
        {
            // Both ButtonNum and HitType must match. For example, (1, longHold) finds nothing in a
            // set that holds only short clicks on button 1.
            return Buttons.FirstOrDefault((button) => ((button.ButtonNum == buttonNum) && (button.HitType == hitType)));
        }

        public ProgrammableButtonFunctions GetButtonFunction(int buttonNum, eButtonHitType hitType)
        {
            var function = ProgrammableButtonFunctions.Nothing;
            var button = GetProgButtonForButtonNum(buttonNum, hitType);
            if (button != null)
            {
                // Function is stored as a raw int, so values with no named enum member fall back
                // to Nothing. An unknown button number also yields Nothing. A raw value such as
                // the 1004 stored in the scanning set maps to Nothing unless the enum defines it.
                if (Enum.IsDefined(typeof(ProgrammableButtonFunctions), button.Function))
                {
                    function = (ProgrammableButtonFunctions)button.Function;
                }
            }
            return function;
        }

        public void SetButtonsFunctions(ProgrammableButtonSet programmableButtonSet)
        {
            // For each incoming button with a matching (ButtonNum, HitType) here, only Function
            // and PlayToyGuid are copied. Incoming buttons with no match are ignored, and buttons
            // here with no incoming match keep their values. Name and the list itself are not
            // changed.
            foreach (var programmableButton in programmableButtonSet.Buttons)
            {
                var button = GetProgButtonForButtonNum(programmableButton.ButtonNum, programmableButton.HitType);
                if (button != null)
                {
                    button.Function       = programmableButton.Function;
                    button.PlayToyGuid = programmableButton.PlayToyGuid;
                }
            }
        }

        public void TraceOut()
        {
            logger.Debug("Programmable Buttons:");
            logger.Debug(Name);
            foreach(var button in Buttons)
            {
                // Writes one debug line per button, giving the manufacturer name, number and hit
                // type. The function assigned to each button is not logged.
                logger.Debug("  Mfcr Name " + button.ManufacturerName 
                                            + " button ID " + button.ButtonNum.ToString() 
                                            + " button hit type " + button.HitType.ToString());
            }
        }

        /// <summary>
        /// A different name returns true, meaning the sets differ. Buttons are compared by
        /// position, so the same buttons in another order count as changed.
        /// </summary>
        public bool HasChanges(ProgrammableButtonSet programmableButtonSet)
        {
            // Checks run cheapest first: name, then count, then a per-index comparison. The count
            // check also keeps the index in range for the other list.
            if(Name != programmableButtonSet.Name)
                return true;

            if(Buttons.Count != programmableButtonSet.Buttons.Count)
                return true;
            
            for (int i = 0; i < Buttons.Count; i++)
            {
                var thisButton  = Buttons[i];
                var otherButton = programmableButtonSet.Buttons[i];
                // Each pair of buttons is compared with ProgrammableButton.Equals, so what counts
                // as a changed button is decided by that method.
                if(!thisButton.Equals(otherButton))
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Equality is the inverse of HasChanges. Because of that, two sets with different names
        /// compare unequal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            // A null argument or an object of any other type is simply unequal; HasChanges is
            // never reached in those cases.
            if (obj is not ProgrammableButtonSet otherBtnSet)
                return false;
            
            var hasChanges = HasChanges(otherBtnSet);
            return !hasChanges;
        }

        public override int GetHashCode()
        {
            // This hash uses the name and the button count, which Equal sets always share.
            return (Name?.GetHashCode() ?? 0) ^ Buttons.Count;
        }
    }

    public static class ProgrammableButtonsHelper
    {
        private static List<ProgrammableButtonSet>? _defaultProgrammableButtonSets;

        /// <summary>
        /// The list is built on first access and then cached. Every caller receives the same list
        /// object, so a change made to it by one caller is seen by all.
        /// </summary>
        public static List<ProgrammableButtonSet> DefaultProgrammableButtonSets => _defaultProgrammableButtonSets ??= GetDefaults();

        private static List<ProgrammableButtonSet> GetDefaults()
        {
            var defaults = new List<ProgrammableButtonSet>();
            // Every public static method of this class that returns a ProgrammableButtonSet
            // becomes a default, so a new factory of that shape is picked up automatically. The
            // list follows the order in which reflection returns the methods.
            var methods  = typeof(ProgrammableButtonsHelper).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Where((method) => method.ReturnType == typeof(ProgrammableButtonSet));
            // MakeRemoteProgrammableButtonSet takes a parameter, and Invoke with no arguments
            // would throw for it, so it is filtered out by name. The _Remote wrappers take no
            // parameters, so they stay in.
            var exlusionMethod = "MakeRemoteProgrammableButtonSet";
            foreach (var method in methods.Where((methodInfo) => !methodInfo.Name.Contains(exlusionMethod)))
            {
                // Passing null as the target works because the methods are static. Passing null as
                // the arguments requires each one to be parameterless.
                var programmableButtonSet = (ProgrammableButtonSet)method.Invoke(null, null);
                defaults.Add(programmableButtonSet);
            }
            return defaults;
        }

        public static ProgrammableButtonSet GetFakeProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "1",eButtonHitType.shortClick),
                new ProgrammableButton(2, "2",eButtonHitType.shortClick),
                new ProgrammableButton(3, "3",eButtonHitType.shortClick),
                new ProgrammableButton(4, "4",eButtonHitType.shortClick),
            };

            var programmableButtonSet = new ProgrammableButtonSet("Fake Buttons", buttons);
            // The indexer throws if the name and hit type given here do not match an entry in the
            // list above. Each assignment must therefore use a pair that was just created.
            programmableButtonSet["1", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MeasureStop;
            programmableButtonSet["2", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            programmableButtonSet["3", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["4", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MakeObject;
            
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetFakeProgrammableButtonSet_Remote()
        {
            // Produces the fake set again under the remote name, with its own list of button
            // copies.
            return MakeRemoteProgrammableButtonSet(GetFakeProgrammableButtonSet());
        }

        public static ProgrammableButtonSet GetAlrinorTrackerProbingProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "A",eButtonHitType.shortClick),
                new ProgrammableButton(2, "B",eButtonHitType.shortClick),
                new ProgrammableButton(3, "C",eButtonHitType.shortClick),
                new ProgrammableButton(4, "D",eButtonHitType.shortClick),
            };

            var programmableButtonSet = new ProgrammableButtonSet("TProbe/Remote Buttons", buttons);
            programmableButtonSet["A", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MeasureStop;
            programmableButtonSet["B", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["C", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            // Button D is given the raw integer 2 rather than a named enum member.
            // GetButtonFunction returns Nothing for it unless 2 is a defined value.
            programmableButtonSet["D", eButtonHitType.shortClick].Function = 2;
            
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetAlrinorRemoteProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "A",eButtonHitType.shortClick),
                new ProgrammableButton(2, "B",eButtonHitType.shortClick),
                new ProgrammableButton(3, "C",eButtonHitType.shortClick),
                new ProgrammableButton(4, "D",eButtonHitType.shortClick),
            };

            var programmableButtonSet = new ProgrammableButtonSet("AT Remote Buttons", buttons);
            programmableButtonSet["A", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MeasureStop;
            programmableButtonSet["B", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["C", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            programmableButtonSet["D", eButtonHitType.shortClick].Function = 2;

            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetAlrinorTrackerScanningProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "A",eButtonHitType.shortClick),
                new ProgrammableButton(2, "B",eButtonHitType.shortClick),
                new ProgrammableButton(3, "C",eButtonHitType.shortClick),
                new ProgrammableButton(4, "D",eButtonHitType.shortClick),
            };

            var programmableButtonSet = new ProgrammableButtonSet("AP Buttons", buttons);
            programmableButtonSet["A", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["B", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            programmableButtonSet["C", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MakeObject;
            // Button D stores the raw integer 1004, which GetButtonFunction turns into a named
            // function only if the enum defines it.
            programmableButtonSet["D", eButtonHitType.shortClick].Function = 1004;
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetGarrolorRDSProbingProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "1",eButtonHitType.shortClick),
                new ProgrammableButton(2, "2",eButtonHitType.shortClick),
                new ProgrammableButton(3, "3",eButtonHitType.shortClick),
                new ProgrammableButton(1, "1",eButtonHitType.longHold)
            };
            
            // Button 1 appears twice, once for shortClick and once for longHold. The indexer and
            // GetProgButtonForButtonNum tell the two apart by hit type.
            var programmableButtonSet = new ProgrammableButtonSet("RDS Arm Buttons", buttons);
            programmableButtonSet["1", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            programmableButtonSet["2", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MeasureStop;
            programmableButtonSet["3", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["1", eButtonHitType.longHold].Function  = (int)ProgrammableButtonFunctions.MakeObject;
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetVelnonorTrackerProbingProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "1",eButtonHitType.shortClick),
                new ProgrammableButton(1, "1",eButtonHitType.longHold),

                new ProgrammableButton(2, "2",eButtonHitType.shortClick),
                new ProgrammableButton(2, "2",eButtonHitType.longHold),

                new ProgrammableButton(3, "3",eButtonHitType.shortClick),
                new ProgrammableButton(3, "3",eButtonHitType.longHold),

                new ProgrammableButton(4, "4",eButtonHitType.shortClick),
                new ProgrammableButton(4, "4",eButtonHitType.longHold),
            };

            // Each button has both a short-click and a long-hold entry. Only the short clicks and
            // button 4's long hold are assigned here; the long holds of buttons 1 to 3 are left as
            // constructed.
            var programmableButtonSet = new ProgrammableButtonSet("Velnonor Tracker Buttons", buttons);
            programmableButtonSet["1", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MeasureStop;
            programmableButtonSet["2", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["3", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.PlayToyFunction;
            programmableButtonSet["4", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.MakeObject;
            programmableButtonSet["4", eButtonHitType.longHold].Function  = 2;
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetVelnonorArmProbingProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(1, "1",eButtonHitType.shortClick),
                new ProgrammableButton(1, "1",eButtonHitType.longHold),
            };

            // A single physical button carries two functions, split by click length.
            var programmableButtonSet = new ProgrammableButtonSet("Velnonor Arm Buttons", buttons);
            programmableButtonSet["1", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["1", eButtonHitType.longHold].Function  = (int)ProgrammableButtonFunctions.PlayToyFunction;
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetVelnonorArmProbingProgrammableButtonSet_Remote()
        {
            return MakeRemoteProgrammableButtonSet(GetVelnonorArmProbingProgrammableButtonSet());
        }

        public static ProgrammableButtonSet GetKreonArmProbingProgrammableButtonSet()
        {
            var buttons = new List<ProgrammableButton>
            {
                new ProgrammableButton(0, "0",eButtonHitType.shortClick),
                new ProgrammableButton(0, "0", eButtonHitType.longHold),
            };

            // This set numbers its only button 0, while the other sets here start at 1.
            var programmableButtonSet = new ProgrammableButtonSet("Kreon Arm Buttons", buttons);
            programmableButtonSet["0", eButtonHitType.shortClick].Function = (int)ProgrammableButtonFunctions.GuiHomeButtonFunction;
            programmableButtonSet["0", eButtonHitType.longHold].Function  = (int)ProgrammableButtonFunctions.PlayToyFunction;
            return programmableButtonSet;
        }

        public static ProgrammableButtonSet GetKreonArmProbingProgrammableButtonSet_Remote()
        {
            return MakeRemoteProgrammableButtonSet(GetKreonArmProbingProgrammableButtonSet());
        }

        /// <summary>
        /// Because Equals and HasChanges compare names, the remote set never equals its source,
        /// even when the buttons are identical.
        /// </summary>
        public static ProgrammableButtonSet MakeRemoteProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
        {
            var remoteName = programmableButtonSet.Name + " »"; // Each button set (that is associated with an instrument) needs a unique name. This is simple  way to do this.
            // The remote set gets a new list of MakeCopy results rather than the source's list
            // object.
            var buttons    = programmableButtonSet.Buttons.Select((button) => button.MakeCopy()).ToList();
            return new ProgrammableButtonSet(remoteName, buttons);
        }
    }
}
