/*
 * Renames a list of toys to numbered names built from one pattern. The input is parsed into
 * prefix, start value, zero padding and suffix by BulkRenameInputInfo. NameIterator turns that
 * into successive names, and NumericStringIterator does the padded counting. Do snapshots the
 * sibling names, moves the targets to GUID names, then runs one nested RenameToyCommand per
 * changed toy and keeps them for Undo. The GUID step frees the old names while the new ones are
 * checked for uniqueness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.UserActions;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	/// <summary>
	/// Bulk renames a set of toys using the input text.
	/// The convension is like this:
	/// Prefix{startingValue}Suffix, where leading zeros in startingValue set the zero padding
	/// ex: RadarPoint{01}XYZ -> RadarPoint01XYZ, RadarPoint02XYZ, ..., RadarPoint99XYZ, RadarPoint100XYZ,
	/// </summary>
	public class BulkRenameCommand : CommandBase
	{
		public static bool CanExecute(IEnumerable<Toy> toys)
		{
			return InnerCanExecuteException(toys) == null;
		}

		/// <summary>
		/// A null or empty list and any locked toy each block the command; null means it can run.
		/// </summary>
		private static Exception InnerCanExecuteException(IEnumerable<Toy> toys)
		{
			if (toys == null || !toys.Any())
				return new CommandFailureException(PropertyStrings.Invalid);
			if (toys.Any(t => t.Locked))
				return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
			return null;
		}

		public override Exception CanExecuteException
		{
			get { return InnerCanExecuteException(ToysToRename); }
		}

		public List<Toy> ToysToRename { get; }
		
		private readonly string _rawInput;
		private NameIterator _nameIterator;
		private List<ICommandBase> _cmds;
		public BulkRenameCommand(IFacade facade, List<Toy> toysToRename, string rawInput) : base(facade)
		{
			_rawInput = rawInput;
			ToysToRename = toysToRename;
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			// Checked again at run time because the list may have changed since the menu was
			// built.
			if (CanExecuteException != null)
				throw CanExecuteException;
			
			//Handle the parsing of the inputs
			var parseInfo = BulkRenameInputInfo.ParseInput(_rawInput);
			if(parseInfo.ErrorMessage != null)
			{
				throw new CommandFailureException(CommandStrings.Could_not_parse_inputs_);
			}
			
			// A fresh iterator per Do, so a repeated Do numbers from the start value again.
			_nameIterator = new NameIterator(parseInfo);

			//Gather the names of it's siblings
			var siblingDictionary = GetSiblingNames(ToysToRename);

			//To avoid collisions, rename the toys to happy guids
			RenameToysToGuids(ToysToRename);
			
			//Rename the toys pursuant to the BulkRenameInputInfo
			_cmds = new List<ICommandBase>();
			foreach (var toyToRename in ToysToRename)
			{
				// The name is taken before the skip below, so a skipped toy still uses up one
				// number.
				var name = _nameIterator.GetNextName();
				if (!siblingDictionary.ContainsKey(toyToRename))
					continue;

				// Stars are appended until the name is unique, e.g. a clash on Pt01 tries Pt01*,
				// then Pt01**.
				while (!toyToRename.WillNameBeUniqueInFirstHolderLocation(name))
				{
					name = name + "*";
				}

				// Puts the pre-GUID name back first, so the comparison and the nested rename start
				// from the toy's real old name.
				toyToRename.Name = siblingDictionary[toyToRename];
				// A toy whose new name equals its old one gets no command, so it adds nothing to
				// _cmds or Undo.
				if (!string.Equals(toyToRename.Name, name))
				{
					var cmd = new RenameToyCommand(Facade, toyToRename,
						name, true, false);
					DoNestedCommand(cmd, cancelToken);
					_cmds.Add(cmd);
				}
				// Removing the entry leaves only toys that were not renamed here for the loop
				// below.
				siblingDictionary.Remove(toyToRename);
			}
			
			// Resets every remaining sibling to its snapshot name.
			foreach (var kvp in siblingDictionary)
			{
				kvp.Key.Name = kvp.Value;
			}

			// Throws after all names have been restored when not one toy actually changed name.
			if (!_cmds.Any())
			{
				throw new CommandFailureException(CommandStrings.Nothing_to_be_renamed_);
			}

			RequestDirtSweep();
		}

		public override void Undo()
		{
			// Undoes the nested renames in reverse order of how they were done.
			_cmds.Reverse();
			foreach (ICommandBase cmds in _cmds)
			{
				cmds.Undo();
			}
			RequestDirtSweep();
		}

		public override string Description { get; set; }



		/// <summary>
		/// Gives each toy a unique throwaway name so no target still holds a name another target is
		/// about to take.
		/// </summary>
		private void RenameToysToGuids(List<Toy> toys)
		{
			foreach (var toy in toys)
			{
				toy.Name = Guid.NewGuid().ToString();
			}
		}

		/// <summary>
		/// Collects every direct child toy of the parent of each cubby that holds any given toy,
		/// mapped to its current name. A toy reached more than once keeps the first name recorded.
		/// </summary>
		public static Dictionary<Toy, string> GetSiblingNames(List<Toy> toys)
		{
			var retVal = new Dictionary<Toy, string>();
			foreach (var aPtToy in toys)
			{
				var cubbiesWhoHoldMe = aPtToy.GetCubbiesWhoHoldMe();
				foreach (var aCubby in cubbiesWhoHoldMe)
				{
					var parent = aCubby.Parent;
					var directChildToys = parent.GetDirectChildToys();
					foreach (var aChildToy in directChildToys)
					{
						if (!retVal.ContainsKey(aChildToy))
						{
							retVal.Add(aChildToy, aChildToy.Name);
						}
					}
				}
			}

			return retVal;
		}
	}

	public class BulkRenameInputInfo
	{
		/// <summary>
		/// The defaults make input without braces become prefix plus 1, 2, 3 with no padding, e.g.
		/// Pt gives Pt1, Pt2.
		/// </summary>
		public string Prefix { get; private set; } = "";
		public string Suffix { get; private set; } = "";
		public int NumericStarting { get; private set; } = 1;
		public int LeadingZeros { get; private set; } = 0;
		public string ErrorMessage { get; private set; } = null;

		/// <summary>
		/// Pursuant to the parsing requirements in BulkRenameCommand, parse out all the various fields.
		/// Validate all inputs, if anything fails, ErrorMessage is set.
		/// </summary>
		public static BulkRenameInputInfo ParseInput(string input)
		{
			// Every failure returns an object with ErrorMessage set instead of throwing, and the
			// other fields are left at their defaults.
			var retVal = new BulkRenameInputInfo();

			if (RenameToyUserAction.IsValidName(input) != null)
			{
				retVal.ErrorMessage = CommandStrings.NotAValidNameError;
				return retVal;
			}
			else if (!input.Contains('{') || !input.Contains('}'))
			{
				//no iterator in the middle of the name, thus we will not mess with it and it'll count as the prefix
				retVal.Prefix = input;
				return retVal;
			}
			
			// Splitting on both braces turns A{007}B into [A, 007, B]. More than three parts means
			// more than one brace pair and is rejected.
			var split = input.Split(new char[] { '{', '}' });
			if (split.Length > 3)
			{
				retVal.ErrorMessage = Strings.Invalid_value_;
				return retVal;
			}
			var numberAndDigitsString = split[1];
			// Empty braces, non-numbers and negative values fail here, e.g. A{}B or A{-3}B.
			if (!int.TryParse(numberAndDigitsString, out int val) || val < 0)
			{
				retVal.ErrorMessage = Strings.Value_is_invalid_;
				return retVal;
			}

			//Let's count the number of leading zeros
			var leadingZeroCount = 0;
			// The last character is never counted, so 0 gives zero leading zeros, 007 gives 2 and
			// 000 gives 2 with value 0.
			for (var i = 0; i < numberAndDigitsString.Length-1; i++)
			{
				if (numberAndDigitsString[i] == '0')
					leadingZeroCount++;
				else
					break;
			}
			
			retVal.Prefix = split[0];
			retVal.NumericStarting = val;
			retVal.Suffix = split[2];
			retVal.LeadingZeros = leadingZeroCount;
			return retVal;
		}
	}

	public class NameIterator
	{
		private readonly BulkRenameInputInfo _input;

		public NameIterator(BulkRenameInputInfo input)
		{
			_input = input;
		}

		private NumericStringIterator _numericStringIterator;

		/// <summary>
		/// The first call returns the start value itself, and each later call first adds one.
		/// </summary>
		public string GetNextName()
		{
			if (_numericStringIterator == null)
			{
				_numericStringIterator = new NumericStringIterator(_input.NumericStarting, _input.LeadingZeros);
				return _input.Prefix + _numericStringIterator.GetStringBasedOnDecimalValue() + _input.Suffix;
			}

			return _input.Prefix + _numericStringIterator.IterateToNextDecimalValue() + _input.Suffix;
		}
	}

	/// <summary>
	/// Maintains a faithful leading zero filled string and allows string increment
	/// </summary>
	class NumericStringIterator
	{
		private readonly double _zeroContainer;
		int _totalStartDigits = 0;
		int CurrentValue { get; set; }

		/// <summary>
		/// The width is the start value's digit count plus its leading zeros, e.g. 7 with 2 zeros
		/// gives width 3.
		/// </summary>
		public NumericStringIterator(int startingNumber, int leadingZeros)
		{
			_zeroContainer = 10 * leadingZeros;
			_totalStartDigits = startingNumber.ToString().Length + leadingZeros;
			this.CurrentValue = startingNumber;
		}

		/// <summary>
		/// Pads on the left to the starting width and never cuts, e.g. width 3 gives 007, 010, 099,
		/// then 100, 1000.
		/// </summary>
		public string GetStringBasedOnDecimalValue()
		{
			var val = CurrentValue.ToString("D");
			var digits = val.Length;
			var addZero = 0;
			if (digits < _totalStartDigits)
			{
				addZero = _totalStartDigits - digits;
			}

			var startZeros = "";
			for (var i = 0; i < addZero; i++)
			{
				startZeros += "0";
			}
			
			return val.Insert(0, startZeros);
		}

		public string IterateToNextDecimalValue()
		{
			CurrentValue += 1;
			return GetStringBasedOnDecimalValue();
		}
	}
}
