/*
 * Builds, in code, the Avalonia styles for TimePicker: the picker itself, the named flyout button
 * in its template with hover and focus states, a disabled fade, and the Border inside its popup.
 * CreateTimePickerStyles makes an empty Styles and hands it to PopulateTimePickerStyles, which
 * appends six Style objects in a fixed order, so the state styles come after the base button style
 * they adjust. Colors come from DynamicResourceExtension lookups by key, so brushes follow
 * whatever resources are in scope when a control is styled.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
#nullable enable
namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        public static void PopulateTimePickerStyles(global::System.IServiceProvider serviceProvider, Styles styles)
        {
            // Local factories build a fresh Selector on each call, so every Style gets its own
            // selector chain rather than sharing one instance.
            Selector TimePickerSelector() => Selectors.OfType(null, typeof(TimePicker));
            // Matches only a Button named PART_FlyoutButton that lives inside a TimePicker's
            // template, not buttons placed elsewhere in the visual tree.
            Selector FlyoutButtonSelector() => Selectors.Name(Selectors.OfType(Selectors.Template(TimePickerSelector()), typeof(Button)), "PART_FlyoutButton");

            Style timePicker = new Style
            {
                Selector = TimePickerSelector()
            };
            timePicker.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush")));
            timePicker.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            timePicker.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            timePicker.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6.0, 6.0, 6.0, 6.0)));
            timePicker.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")));
            // Left alignment keeps the picker at its desired width instead of stretching it across
            // its parent.
            timePicker.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            styles.Add(timePicker);

            Style flyoutButton = new Style
            {
                Selector = FlyoutButtonSelector()
            };
            flyoutButton.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush")));
            flyoutButton.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            flyoutButton.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            flyoutButton.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6.0, 6.0, 6.0, 6.0)));
            // With 10 horizontal and 4 vertical, the button's content sits 10 in from each side
            // edge and 4 in from the top and bottom.
            flyoutButton.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(10.0, 4.0, 10.0, 4.0)));
            flyoutButton.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")));
            styles.Add(flyoutButton);

            // Adds :pointerover to the button selector, so while the pointer is over the button
            // these setters take the place of the base Background and BorderBrush.
            Style flyoutButtonPointerOver = new Style
            {
                Selector = Selectors.Class(FlyoutButtonSelector(), ":pointerover")
            };
            flyoutButtonPointerOver.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush")));
            flyoutButtonPointerOver.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("AccentBorderBrush")));
            styles.Add(flyoutButtonPointerOver);

            // Focus changes only the border, so a focused button keeps whichever background the
            // base or hover style gives it.
            Style flyoutButtonFocus = new Style
            {
                Selector = Selectors.Class(FlyoutButtonSelector(), ":focus")
            };
            flyoutButtonFocus.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("AccentBorderBrush")));
            styles.Add(flyoutButtonFocus);

            Style timePickerDisabled = new Style
            {
                Selector = Selectors.Class(TimePickerSelector(), ":disabled")
            };
            // Setting opacity on the picker itself fades every template part with it, the flyout
            // button included, to 55 percent.
            timePickerDisabled.Add(new Setter(Visual.OpacityProperty, 0.55));
            styles.Add(timePickerDisabled);

            Style popupBorder = new Style
            {
                Selector = Selectors.OfType(Selectors.Child(Selectors.OfType(Selectors.Template(TimePickerSelector()), typeof(Popup))), typeof(Border))
            };
            popupBorder.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")));
            popupBorder.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            popupBorder.Add(new Setter(Border.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            popupBorder.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(6.0, 6.0, 6.0, 6.0)));
            popupBorder.Add(new Setter(Decorator.PaddingProperty, new Thickness(6.0, 6.0, 6.0, 6.0)));
            styles.Add(popupBorder);
        }

        /// <summary>
        /// Each call returns a new, filled Styles collection, so callers can add it to any owner
        /// without sharing instances.
        /// </summary>
        public static Styles CreateTimePickerStyles(global::System.IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulateTimePickerStyles(serviceProvider, styles);
            return styles;
        }
    }
}
