/*
 * Three one-way WPF converters that turn a bound value into a resource looked up by key in the
 * application's resources: an instrument action's type becomes an icon, an instrument state
 * becomes a status overlay path, and a scan mode becomes a brush. Each converter chooses a
 * resource key with a switch or if and returns the looked-up object directly. The converters share
 * no state. Every ConvertBack throws, so they only work in bindings that never write back to the
 * source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.BusinessLogic.Bindables.Instruments;
using UI.Interfaces.InstrumentInterfaces;
using InstrumentState = UI.Interfaces.InstrumentInterfaces.InstrumentState;

namespace UI.WpfCore.InstrumentTemplates
{
    // Defines Converters for Instrument icon bindings
    public class AcqProfileIconConverters : IValueConverter
    {
        /// <summary>
        /// The logger name is the class name with ".xaml" appended, and only Convert's type check
        /// writes to it.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(AcqProfileIconConverters) + ".xaml");

        /// <summary>
        /// Takes an InstrumentActionViewModel and Returns an ImageSource for an appropriate instrument acquisition mode icon.
        /// </summary>
        /// <param name="value"> The Acquisition Mode. </param>
        /// 
        /// <returns> An acquisition mode icon. </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or any other value type ends up here. It logs an error and returns the blank
            // template instead of an icon.
            if (value is not InstrumentActionViewModel actionViewModel)
            {
                logger.Error("Data binding is not InstrumentActionViewModel!!");
                // FindResource throws if the key is absent from the application resources. The
                // other two converters use TryFindResource, which returns null instead.
                return Application.Current.FindResource("BlankControlTemplate");
            }

            // Several action types share one key. For example, PowerSearch, SMArTSearch and the
            // four Ladar types all show "TotalStationAutoscanIcon". Any type not listed falls to
            // "UnknownInstrumentAction".
            switch (actionViewModel.InstActionType)
            {
                case AcType.SinglePoint:
                    return Application.Current.FindResource("SinglePointButton");
                case AcType.SpatialScan:
                    return Application.Current.FindResource("SpatialScanButton");
                case AcType.StablePoint:
                    return Application.Current.FindResource("StablePointButton");
                case AcType.TemporalScan:
                    return Application.Current.FindResource("TemporalScanButton");
                case AcType.SurfaceScanSpec:
                    return Application.Current.FindResource("ConfigAcqProfileButton");
                case AcType.ExternalTrigger:
                    return Application.Current.FindResource("ExternalTriggerButton");
                case AcType.PowerSearch:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.SMArTSearch:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.LadarMTF:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.LadarVelocitySearch:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.LadarRangeSearch:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.LadarBeamCheck:
                    return Application.Current.FindResource("TotalStationAutoscanIcon");
                case AcType.SurfacePointsFinderMethod:
                    return Application.Current.FindResource("SurfacePointsAcqusitionIcon");
                default:
                    return Application.Current.FindResource("UnknownInstrumentAction");
            }
        }

        /// <summary>
        /// Throwing here means a TwoWay or OneWayToSource binding that uses this converter fails
        /// when the target pushes a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MeasurementStatusIconConverter : IValueConverter
    {
        /// <summary>
        /// Takes a measurement status and returns status appended icon.
        /// </summary>
        /// <param name="value"> Current Instrument state. </param>
        /// <returns> Status appending icon. </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-InstrumentState value returns null, so the bound property gets no icon
            // rather than an error.
            if (value is not InstrumentState state)
            {
                return null;
            }

            // Only four states have an overlay. Every other state returns null, and so does a
            // listed state whose resource key is missing.
            switch (state)
            {
                case InstrumentState.SearchingTarget:
                    return Application.Current.TryFindResource("SearchingPath");
                case InstrumentState.WaitingForNextMeasurement:
                    return Application.Current.TryFindResource("WaitingForMovePath");
                case InstrumentState.WaitingForStablePoint:
                    return Application.Current.TryFindResource("WaitingForStablePath");
                case InstrumentState.TotalStationLaserTrackerSmr:
                    return Application.Current.TryFindResource("TrackerSmrIconPath");
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SelectableTargetIconColor : IMultiValueConverter
    {
        /// <summary>
        /// Takes an instrument aqcuisition mode and returns an intended icon color.
        /// </summary>
        /// <param name="values"> Current selected instrument id and acquisition mode. </param>
        /// <returns> An intended icon color brush. </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the second binding value is inspected. The MultiBinding must therefore supply
            // at least two values, or indexing throws. Any non-ScanMode value, including null,
            // gets the subdued brush.
            if (values[1] is not ScanMode scanMode)
            {
                return Application.Current.TryFindResource("ControlForegroundSubduedBrush");
            }

            // ScanningTarget is the only mode that gets the active brush. Every other mode falls
            // through to the same subdued brush as the type-check failure.
            if (scanMode == ScanMode.ScanningTarget)
            {
                return Application.Current.TryFindResource("HudActiveScanningBrush");
            }
            else
            {
                return Application.Current.TryFindResource("ControlForegroundSubduedBrush");
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
