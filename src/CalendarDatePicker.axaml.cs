#pragma warning disable 1591

using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Adds seven styles in order. Where two match one control with equal specificity, the
        /// later one wins, so the :pointerover and :focus styles come after the base part styles
        /// they override.
        /// </summary>
        public static void PopulateCalendarDatePickerStyles(IServiceProvider serviceProvider, Styles styles)
        {
            styles.Add(CalendarDatePickerStyle(
                CalendarDatePickerSelector(),
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush")),
                new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6.0, 6.0, 6.0, 6.0)),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)));

            // The text box and button are transparent and borderless, so the picker's own
            // background and 1-pixel border show as one field. The text box rounds only its left
            // corners (6,0,0,6) and the button only its right (0,6,6,0), together matching the
            // picker's radius of 6.
            styles.Add(CalendarDatePickerStyle(
                Selectors.Name(Selectors.OfType(Selectors.Template(CalendarDatePickerSelector()), typeof(TextBox)), "PART_TextBox"),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)),
                new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(Colors.Transparent)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6.0, 0.0, 0.0, 6.0)),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush"))));

            styles.Add(CalendarDatePickerStyle(
                Selectors.Name(Selectors.OfType(Selectors.Template(CalendarDatePickerSelector()), typeof(Button)), "PART_Button"),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(0.0, 6.0, 6.0, 0.0)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8.0, 0.0, 8.0, 0.0)),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundSecondaryBrush")),
                // FluentTheme draws the calendar glyph in this button's own theme, whose template the
                // Button style replaces: the glyph comes back as content, in the button's Foreground.
                new Setter(ContentControl.ContentProperty, new FuncTemplate<Control>(() => new Path
                {
                    Width = 14, Height = 14, Stretch = Stretch.Uniform, StrokeThickness = 1.2,
                    Data = Geometry.Parse("M 1,3 H 13 V 13 H 1 Z M 1,6 H 13 M 4,1 V 4 M 10,1 V 4"),
                    [!Shape.StrokeProperty] = new Binding("Foreground") { RelativeSource = new RelativeSource { AncestorType = typeof(Button) } }
                }))));

            // The glyph's stroke is bound to the Button's Foreground, so this one setter turns
            // both the button and its glyph to the accent brush on hover.
            styles.Add(CalendarDatePickerStyle(
                Selectors.Class(Selectors.Name(Selectors.OfType(Selectors.Template(CalendarDatePickerSelector()), typeof(Button)), "PART_Button"), ":pointerover"),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("AccentBackgroundBrush"))));

            // The selector requires :focus on the picker itself, not on the TextBox, and holds the
            // text at the primary brush while the picker is focused.
            styles.Add(CalendarDatePickerStyle(
                Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(CalendarDatePickerSelector(), ":focus")), typeof(TextBox)), "PART_TextBox"),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush"))));

            // Opacity on the picker dims its whole template at once, including the text box, the
            // button and the glyph.
            styles.Add(CalendarDatePickerStyle(
                Selectors.Class(CalendarDatePickerSelector(), ":disabled"),
                new Setter(Visual.OpacityProperty, 0.55)));

            // Matches only a Border that is a direct child of the template's Popup, which frames
            // the drop-down calendar. A Border nested deeper is not styled by this.
            styles.Add(CalendarDatePickerStyle(
                Selectors.OfType(Selectors.Child(Selectors.OfType(Selectors.Template(CalendarDatePickerSelector()), typeof(Popup))), typeof(Border)),
                new Setter(Border.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")),
                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(6.0, 6.0, 6.0, 6.0)),
                new Setter(Decorator.PaddingProperty, new Thickness(6.0, 6.0, 6.0, 6.0))));
        }

        public static Styles CreateCalendarDatePickerStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulateCalendarDatePickerStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Returns a new selector chain on each call, so each style above builds on its own
        /// instance.
        /// </summary>
        private static Selector CalendarDatePickerSelector()
        {
            return Selectors.OfType(null, typeof(CalendarDatePicker));
        }

        /// <summary>
        /// Adds the setters in the order given. With none, the style still matches but sets
        /// nothing.
        /// </summary>
        private static Style CalendarDatePickerStyle(Selector selector, params SetterBase[] setters)
        {
            Style style = new Style { Selector = selector };
            foreach (SetterBase setter in setters)
            {
                style.Add(setter);
            }

            return style;
        }
    }
}
#pragma warning restore 1591
