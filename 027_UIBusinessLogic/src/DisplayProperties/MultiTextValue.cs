/*
 * Combines several TextValue instances, one for each selected object, into one text field. The
 * constructor takes the first source's label and makes the field read-only if any source is
 * read-only. It then sets delegates that read every source, flag differing text, push edits to
 * each source, and bundle their commands into one MultiPropertyPanelCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiTextValue : TextValue, IMultiValue
    {
        public MultiTextValue(IFacade facade, IEnumerable<TextValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false)
        {
            Panel = panel;
            var values = valuesIn as IList<TextValue> ?? valuesIn.ToList();
            var first = values.FirstOrDefault();

            if (first == null)
                return;

            _labelFunc = () => first.Label;
            IsReadOnly = values.Any(d => d._isReadOnly);

            Func<string> updateDataSource = () =>
            {
                // The flag is recomputed on every read: any source whose text differs from the
                // first source's text sets it.
                RepresentsDifferentValues = values.Any(v => v.DataSource?.Invoke() != first.DataSource?.Invoke());
                return values.Select(v => v.DataSource?.Invoke()).Define(v => v);
            };

            OnUserChanged = () =>
            {
                RepresentsDifferentValues = false;
                var cmds = new List<ICommandBase>();
                foreach (var val in values)
                {
                    // Each source receives the edited text before its own handler runs, so its
                    // command is built from the new text.
                    val.DisplayValue = BindableText;
                    var c = val.OnUserChanged();
                    if (c == null) continue;
                    cmds.Add(c);
                }

                if (!cmds.Any()) return null;
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(cmds[0].Facade, cmds, Panel(), null);
            };

            var cmdWhenChanged = values.Select(v => v.CommandWhenChanged).ToList();
            // The combined command is created only when every source has one; otherwise
            // CommandWhenChanged stays unset.
            if (cmdWhenChanged.All(c => c != null))
                CommandWhenChanged = CreateMultiCommand(facade, panel, cmdWhenChanged);

            EnabledCheck = MultiHelperMethods.IsEnabled(values);

            VisibilityCheck = MultiHelperMethods.IsVisible(values);

            // The first non-null message from any source becomes the field's validation message.
            ValidChange = s => values.Select(v => v.ValidChange?.Invoke(s)).FirstOrDefault(msg => msg != null);

            DataSource = updateDataSource;
        }

        public Func<IMultiPanel> Panel { get; }
    }
}
