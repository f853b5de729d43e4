/*
 * Reads and writes LightSwitch entity and workspace properties by name. Every accessor goes
 * through GetPropertyDef, which picks a details set with a caller-supplied selector, scans it, and
 * throws an ArgumentException when no name matches, so a missing property never yields a default
 * value.
 */
using System;
using Microsoft.LightSwitch.Details;
using System.Windows;
using Microsoft.LightSwitch;
using DevExpress.XtraReports.Native;

namespace DevExpress.XtraReports.LightSwitch {
    static class DetailObjectHelper {
        internal static IDetailsSet EntityObjectProperties(Microsoft.LightSwitch.IEntityObject obj) {
            return obj.Details.Properties;
        }
        /// <summary>
        /// obj is cast to T before the selector runs, and that cast throws if obj is not a T. The
        /// names are compared with a linear, case-sensitive scan, and the first match is returned.
        /// </summary>
        internal static Microsoft.LightSwitch.Details.IProperty GetPropertyDef<T>(Microsoft.LightSwitch.IObjectWithDetails obj, Func<T, IDetailsSet> properties, string propertyName) {
            var propertyCollection = properties((T)obj).All();
            foreach(Microsoft.LightSwitch.Details.IProperty item in propertyCollection) {
                if(item.Name == propertyName)
                    return item;
            }
            // A missing report service property gets a message asking the user to add that data
            // source to the application. Any other name gets a generic message.
            string message = propertyName == LSConstants.XtraReportsDomainServicePropertyName ? 
                "Cannot find the XtraReportService data source. Please make sure that you added it to the application data sources." :
                string.Format("Cannot find propertyName {0}", propertyName);
            throw new ArgumentException(message);
        }
        internal static T GetProperty<T>(this IEntityObject obj, string propertyName) {
            return GetProperty<IEntityObject, T>(obj, EntityObjectProperties, propertyName);
        }
        internal static void SetProperty(this IEntityObject obj, string propertyName, object value) {
            var prop = GetPropertyDef<IEntityObject>(obj, EntityObjectProperties, propertyName);
            prop.Value = value;
        }
        internal static T GetProperty<O, T>(this O obj, Func<O, IDetailsSet> properties, string propertyName) where O : IObjectWithDetails {
            var prop = GetPropertyDef(obj, properties, propertyName);
            // The value is cast directly, so a stored value of another type throws
            // InvalidCastException.
            return (T)prop.Value;           
        }
        internal static T GetProperty_<T>(this System.Collections.Generic.IEnumerable<IProperty> properties, string propertyName) {
            var prop = GetPropertyDef(null, (IEntityDetails details) => details.Properties, propertyName);
            return (T)prop.Value;           
        }
    }
}
