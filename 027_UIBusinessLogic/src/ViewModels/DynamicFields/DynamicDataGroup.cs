/*
 * Holds a named, ordered, read-only collection of dynamic data items, together with the
 * drop-context provider used for drag and drop. The name is translated once, at construction. The
 * items are copied into a list, so later changes to the source sequence do not reach the group.
 * CreateForCriteria nests one CriteriaRowDynamicDataFieldGroup per criteria detail inside a single
 * criteria group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Provider;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    public class DynamicDataGroup : IDynamicDataGroup
    {
        public string Name { get; }

        public IDropContext GetDropContext(bool showHeaders) => DropContextProvider.GetDropContext(showHeaders);

        public IGroupDropContextProvider DropContextProvider { get; }

        public DynamicDataFieldGroup FieldGroup { get; }

        private readonly List<IDynamicData> _fields;
        public IReadOnlyList<IDynamicData> Fields => _fields.AsReadOnly();

        public DynamicDataGroup(string name, DynamicDataFieldGroup fieldGroup, IEnumerable<IDynamicData> fields, IGroupDropContextProvider? dropContextProvider = null)
        {
            Name = name.Translate();
            FieldGroup = fieldGroup;
            _fields = fields.ToList();
            // When no provider is passed, a GroupDropContextProvider is built over the same
            // internal list.
            DropContextProvider = dropContextProvider ?? new GroupDropContextProvider(_fields);
        }

        public static DynamicDataGroup CreateForCriteria(IFacade facade, CriteriaSetViewModel critSetVm)
        {
            // This works on a copy of the criteria details. The same row list is shared by the
            // group and its CriteriaGroupDropContextProvider.
            var criteriaRows = critSetVm.GetCopyOfCriteriaDetails().
                Select(c => new CriteriaRowDynamicDataFieldGroup(facade, c)).ToList();

            return new DynamicDataGroup(Strings.Criteria, DynamicDataFieldGroup.Criteria, criteriaRows,
                new CriteriaGroupDropContextProvider(criteriaRows));
        }

        public IEnumerator<IDynamicData> GetEnumerator() => _fields.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int Count => _fields.Count;

        public IDynamicData this[int index]
        {
            get
            {
                // The explicit range check makes an invalid index report the index parameter name.
                if (index < 0 || index >= _fields.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return _fields[index];
            }
        }
    }
}
