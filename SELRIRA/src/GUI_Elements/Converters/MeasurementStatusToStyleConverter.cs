/*
 * Builds a TextBlock Style from a multi-binding of two values, a measurement state and an axis
 * type. The state picks the foreground brush and whether the font is italic or normal. The axis
 * matters only for the unavailable case, and Appearance.DarkTheme chooses between two palettes.
 * Font size, weight, family and IsEnabled are set in the same Style, with IsEnabled false only for
 * DISABLED. Input of any other shape leaves the target unchanged.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SELRIRA.GUI_Elements.Converters
{
    /// <summary>
    /// Converter class used in MEASUREMENTCONTROLPANEL's labels, that need to be able to show status and dynamic appearance changes.
    /// </summary>
    public class MeasurementStatusToStyleConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the count and the types must match exactly. A null or partly bound array falls
            // through to Binding.DoNothing.
            if (value != null && value.Length == 2 && value[0] is MEASUREMENTSTATE && value[1] is AXISTYPE)
            {
                MEASUREMENTSTATE measurementState = (MEASUREMENTSTATE)value[0];
                AXISTYPE measurementType = (AXISTYPE)value[1];

                // These two setters start without a value and are filled by the switch, so every
                // branch has to set both.
                Setter foregroundSetter = new Setter {Property = TextBlock.ForegroundProperty};
                Setter fontStyleSetter = new Setter {Property = TextBlock.FontStyleProperty};

                switch (measurementState)
                {
                    case MEASUREMENTSTATE.UNAVAILABLE:
                        // For UNAVAILABLE, one of four brushes is chosen, first by theme and then
                        // by X axis versus any other axis, and the text is italic.
                        foregroundSetter.Value = Appearance.DarkTheme ? (measurementType == AXISTYPE.XAXIS ? new SolidColorBrush(Color.FromRgb(0x98, 0xB2, 0xE6)) : new SolidColorBrush(Color.FromRgb(0x79, 0xD2, 0xA6))) : (measurementType == AXISTYPE.XAXIS ? new SolidColorBrush(Color.FromRgb(0x67, 0x4D, 0x19)) : new SolidColorBrush(Color.FromRgb(0x86, 0x2D, 0x59)));
                        fontStyleSetter.Value = FontStyles.Italic;
                        break;
                    case MEASUREMENTSTATE.DISABLED:
                        foregroundSetter.Value = Brushes.Gray;
                        fontStyleSetter.Value = FontStyles.Normal;
                        break;
                    case MEASUREMENTSTATE.AVAILABLE:
                    // Any state not listed above is styled like AVAILABLE, with an alpha of 220 in
                    // either theme.
                    default:
                        foregroundSetter.Value = Appearance.DarkTheme ? new SolidColorBrush(Color.FromArgb(220, 245, 245, 245)) : new SolidColorBrush(Color.FromArgb(220, 10, 10, 10));
                        fontStyleSetter.Value = FontStyles.Normal;
                        break;
                }

                // A new Style and new brushes are created on every conversion, so each
                // re-evaluation of the binding replaces the label's whole style, including a theme
                // change picked up at that time.
                return new Style(typeof(TextBlock))
                {
                    Setters = {
                        fontStyleSetter,
                        foregroundSetter,
                        new Setter {
                            Property = UIElement.IsEnabledProperty,
                            Value = (measurementState != MEASUREMENTSTATE.DISABLED)
                        },

                        new Setter {
                            Property = TextBlock.FontSizeProperty,
                            Value = 12.0
                        },

                        new Setter {
                            Property = TextBlock.FontWeightProperty,
                            Value = FontWeights.Medium
                        },

                        new Setter {
                            Property = TextBlock.FontFamilyProperty,
                            Value = new FontFamily("Calibri")
                        }
                    }
                    
                };
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Write-back is not possible, so the binding must stay one-way.
            throw new NotSupportedException();
        }
    }
}
