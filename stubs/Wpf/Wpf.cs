// Stand-in for the WPF-typed pieces of DevExpress (the product's maker) and of LightSwitch's presentation layer (the host):
// only what the ReportViewer control calls. WPF builds here from its reference assemblies and does not run.
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native {
    public static class LayoutHelper {
        // Walks up the parents of the element until the predicate holds.
        public static DependencyObject FindLayoutOrVisualParentObject(DependencyObject element, Predicate<DependencyObject> predicate) {
            for(DependencyObject parent = Parent(element); parent != null; parent = Parent(parent)) {
                if(predicate(parent))
                    return parent;
            }
            return null;
        }
        static DependencyObject Parent(DependencyObject element) {
            FrameworkElement frameworkElement = element as FrameworkElement;
            return frameworkElement != null && frameworkElement.Parent != null ? frameworkElement.Parent : VisualTreeHelper.GetParent(element);
        }
    }
}

namespace Microsoft.LightSwitch.Presentation {
    // A screen's content item: the screen it is on, and the value it shows.
    public interface IContentItem {
        object Screen { get; }
        object Value { get; }
    }
    public interface IControlFactory {
        DataTemplate DataTemplate { get; }
        DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem);
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class ControlFactoryAttribute : Attribute {
        public ControlFactoryAttribute(string id) {
        }
    }
}
