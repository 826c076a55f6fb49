// Stand-in for XAMLMarkupExtensions.Base.NestedMarkupExtension: remembers its targets and writes new values into them.
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace XAMLMarkupExtensions.Base
{
    public abstract class NestedMarkupExtension : MarkupExtension, IDisposable
    {
        private readonly List<(WeakReference Target, object Property, Type Type, int Index)> _targets = new();

        public abstract object FormatOutput(TargetInfo endPoint, TargetInfo info);

        protected abstract bool UpdateOnEndpoint(TargetInfo endpoint);

        protected virtual void OnFirstTargetAdded()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var service = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            object target = service?.TargetObject;
            object property = service?.TargetProperty;
            if (target == null || target.GetType().FullName == "System.Windows.SharedDp")
                return this;
            Type type = property switch
            {
                DependencyProperty dp => dp.PropertyType,
                PropertyInfo pi => pi.PropertyType,
                _ => typeof(object)
            };
            int index = -1;
            if (target is System.Collections.IList list)
            {
                index = list.Count;
                type = list.GetType();
            }
            _targets.Add((new WeakReference(target), property, type, index));
            if (_targets.Count == 1)
                OnFirstTargetAdded();
            var info = new TargetInfo(target, property, type, index);
            // Each target is passed as its own endpoint here, even when the target is another
            // NestedMarkupExtension, whereas the library's class follows such nesting through to
            // the end target.
            return FormatOutput(info, info);
        }

        /// <summary>Re-evaluates and writes the value of every live target that takes updates.</summary>
        public void UpdateNewValue()
        {
            _targets.RemoveAll(t => !t.Target.IsAlive);
            foreach (var t in _targets.ToList())
            {
                var info = new TargetInfo(t.Target.Target, t.Property, t.Type, t.Index);
                if (info.TargetObject == null || !UpdateOnEndpoint(info))
                    continue;
                object value = FormatOutput(info, info);
                if (info.TargetObject is DependencyObject d && t.Property is DependencyProperty dp)
                    d.Dispatcher.Invoke(() => d.SetValue(dp, value));
                else if (t.Property is PropertyInfo pi)
                    pi.SetValue(info.TargetObject, value);
                else if (info.TargetObject is System.Collections.IList list && t.Index >= 0 && t.Index < list.Count)
                    list[t.Index] = value;
            }
        }

        public void Dispose()
        {
            _targets.Clear();
        }
    }
}
