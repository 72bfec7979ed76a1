/*
 * Describes each measurement: its display name, unit, value format, axis and curve style, and its
 * calculation mode with the counter pair used for ratio values. MeasurementDetailInfo combines a
 * CurveInfo, a MovingWindowInfo and a FractionParts. Its axis-name lookup, like the window-type
 * lookup, reads a static dictionary on MeasurementDetails and gives an empty string for a missing
 * key instead of throwing. MeasurementDetailMapping keys these records by MEASUREMENTSCONTROL,
 * which is how the measurement classes find a measurement's mode and counters.
 */
using BriroZo;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using static SELRIRA.GUI_Elements.BoardModel.MeasurementDetails;

namespace SELRIRA.GUI_Elements.BoardModel
{
    public static partial class MeasurementDetails
    {
        public class YAxisInfo
        {
            public string Name;
            public AxisNumericType Type;
            public string format;
            /// <summary>
            /// Defaults to true, so an axis scales itself unless a caller turns this off.
            /// </summary>
            public bool AutoRange = true;

            public string GetName()
            {
                return Name;
            }
        }

        public struct CurveInfo
        {
            public AnnotationType annotationType;
            public PointShape pointMarker;
            public double[] dashArray;
            public byte opacity;
            public Color? color;
            public bool fill;

            /// <summary>
            /// Only the annotation type is required. The defaults are a Point marker, no dash
            /// pattern, no fixed colour, opacity 255 (the byte maximum, fully opaque) and fill on.
            /// </summary>
            public CurveInfo(AnnotationType annotationType_, PointShape shape_ = PointShape.Point, double[] dashArray_ = null, Color? color_ = null, byte opacity_ = 255, bool fill_ = true)
            {
                annotationType = annotationType_;
                pointMarker = shape_;
                dashArray = dashArray_;
                opacity = opacity_;
                color = color_;
                fill = fill_;
            }
        }

        public struct MovingWindowInfo
        {
            public bool Enabled;
            public MovingWindowType type;
            public int minimumSize;
            public int factor;

            public string GetTypeName()
            {
                string str = "";

                // A type missing from MovingWindowTypeMapping yields an empty name rather than a
                // KeyNotFoundException.
                if (MeasurementDetails.MovingWindowTypeMapping.ContainsKey(type))
                {
                    str = MeasurementDetails.MovingWindowTypeMapping[type];
                }

                return str;
            }
        }

        public class MeasurementDetailInfo
        {
            public string NameKey;
            public string ValueFormat;
            public string MeasurementUnitKey;
            public MEASUREMENTSAXIS AxisKey;
            public CurveInfo curveInfo;
            public MEASUREMENTMODE CalculationMode;
            public double factor;
            public AXISTYPE AxisType;
            public COMBINATIONSGRP[] XGroups;
            public COMBINATIONSGRP[] YGroups;
            public FractionParts CalculationElements;
            public MovingWindowInfo MovingWindowSettings;
            /// <summary>
            /// A double that defaults to 1, unlike the byte opacity in CurveInfo, which runs from 0
            /// to 255.
            /// </summary>
            public double Opacity = 1;
            public int StrokeThickness = 4;

            public bool IsMeasurementVisible { get; set; } = true;

            public string GetName()
            {
                return NameKey;
            }

            public string GetUnit()
            {
                return MeasurementUnitKey;
            }

            public string GetFormattedValue(double value)
            {
                // A null or empty ValueFormat gives the general "G" format for double.ToString.
                return value.ToString(ValueFormat);
            }

            public string GetAxisName()
            {
                string str = "";

                if (MeasurementDetails.MeasurementAxisMapping.ContainsKey(AxisKey))
                {
                    // Gives the Name of the mapped YAxisInfo. An unmapped axis key gives an empty
                    // string.
                    str = MeasurementDetails.MeasurementAxisMapping[AxisKey].GetName();
                }

                return str;
            }

            public double GetDivisionFactor()
            {
                // A factor left at its default 0 becomes 1, so dividing by it never divides by
                // zero. For example, 1000 returns 1000 and 0 returns 1.
                return (factor == 0) ? 1 : factor;
            }

        }

        public class MeasurementDetailMapping : Dictionary<MEASUREMENTSCONTROL, MeasurementDetailInfo>
        {
        }

        /// <summary>
        /// CombinedIntervalMeasurement reads these two keys as the counters whose interval changes
        /// form the ratio, numerator over denominator.
        /// </summary>
        public struct FractionParts
        {
            public MEASUREMENTSCONTROL Numerator;
            public MEASUREMENTSCONTROL Denominator;
        }
    }
}
