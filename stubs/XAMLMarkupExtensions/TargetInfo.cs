// Stand-in for XAMLMarkupExtensions.Base.TargetInfo: one target (object, property, index) of a nested markup extension.
namespace XAMLMarkupExtensions.Base
{
    public class TargetInfo
    {
        public TargetInfo(object targetObject, object targetProperty, Type targetPropertyType, int targetPropertyIndex)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
            TargetPropertyType = targetPropertyType;
            TargetPropertyIndex = targetPropertyIndex;
        }

        public object TargetObject { get; }
        public object TargetProperty { get; }
        public Type TargetPropertyType { get; }
        public int TargetPropertyIndex { get; }
        public bool IsDependencyObject => TargetObject is System.Windows.DependencyObject;
        public bool IsEndpoint => !(TargetObject is NestedMarkupExtension);
    }
}
