/*
 * Collects a rename format for a list of toys and applies it with BulkRenameCommand. The format is
 * kept in _renameFormat, which both the RenameFormat property and the Rename text field write.
 * Each checks the text with BulkRenameInputInfo.ParseInput, and ValidRename is true only when no
 * error message comes back. Apply builds the command from the format current when it runs and
 * closes the window after the command finishes; Cancel only closes.
 */
using System.Collections.Generic;
using System.Windows;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using UI.Interfaces.Attributes;
using UI.Localization;

using System.Windows.Input;

namespace UI.BusinessLogic.ViewModels
{
    public class BulkRenameViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        private string _renameFormat;
        private TextValue _rename;

        private List<Toy> ToysToRename { get; }

        public BulkRenameViewModel(IFacade facade, List<Toy> toysToRename)
            : base(new WindowParameters {AllowOutOfBoundsMoves = true, IsResizable = true}, null, true, true, true, false, facade)
        {
            ToysToRename = toysToRename;
            _facade = facade;
            // Set through the property so the default format is parsed at once and ValidRename,
            // which starts false, reflects it.
            RenameFormat = "Prefix{1}Suffix";
        }

        public string RenameFormat
        {
            get => _renameFormat;
            set
            {
                // An unchanged format skips re-parsing.
                if (value == _renameFormat)
                    return;
                _renameFormat = value;
                ParseInfo();
            }
        }

        [Refreshable]
        public ITextValue Rename
        {
            get
            {
                if (_rename == null) {
                    _rename = new TextValue(() => _facade, () => Strings.Format_For_Rename) {
                        DataSource = () => _renameFormat,
                        ValidChange = input => {
                            // A null message accepts the input, and any message rejects it.
                            // ValidRename follows the latest typed text, including text that is
                            // rejected.
                            string parseResult = BulkRenameInputInfo.ParseInput(input).ErrorMessage;
                            ValidRename = parseResult == null;
                            return parseResult;
                        },
                        OnUserChanged = () => {
                            // Writes the field directly and skips the RenameFormat setter, since
                            // ValidChange has already parsed this text.
                            _renameFormat = _rename.BuildingValue;
                            return null;
                        }
                    };
                }

                return _rename;
            }
        }

        private bool _validRename = false;
        public bool ValidRename
        {
            get => _validRename;
            set
            {
                if (value == _validRename)
                    return;
                _validRename = value;
                RaisePropertyChanged(nameof(ValidRename));
            }
        }

        private void ParseInfo()
        {
            var input = BulkRenameInputInfo.ParseInput(_renameFormat);
            ValidRename = input.ErrorMessage == null;
        }

        public ICommand Apply
        {
            get
            {
                // A new command is built on each read, and it uses _renameFormat as it is at
                // execution time.
                return new AsyncDelegateCommand<object>(async _ => {
                                                            var renameCommand = new BulkRenameCommand(_facade, ToysToRename, _renameFormat);
                                                            await renameCommand.Run();
                                                            ForceClose();
                                                        });
            }
        }

        public ICommand Cancel
        {
            get
            {
                return new AsyncDelegateCommand(async _ => ForceClose());
            }
        }

        public override string Title => PropertyStrings.Bulk_Rename;
    }
}
