#nullable enable
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Order matters: later styles in one collection override earlier ones. The hover and focus
        /// button styles therefore come after the base button style.
        /// </summary>
        public static void PopulateDatePickerStyles(IServiceProvider? nameScopeServiceProvider, Styles styles)
        {
            var datePickerStyle = new Style();
            datePickerStyle.Selector = Selectors.OfType(null, typeof(DatePicker));
            // Dynamic resources resolve by key at run time, so a theme switch repaints the picker
            // without rebuilding these styles.
            datePickerStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush")));
            datePickerStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            datePickerStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            datePickerStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            datePickerStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")));
            datePickerStyle.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            styles.Add(datePickerStyle);

            var flyoutButtonStyle = new Style();
            // The template combinator limits this to the Button named PART_FlyoutButton inside a
            // DatePicker's template. Buttons elsewhere, or with another name, are untouched.
            flyoutButtonStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(DatePicker))), typeof(Button)), "PART_FlyoutButton");
            flyoutButtonStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush")));
            flyoutButtonStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            flyoutButtonStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            flyoutButtonStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            flyoutButtonStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(10d, 4d, 10d, 4d)));
            flyoutButtonStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")));
            styles.Add(flyoutButtonStyle);

            var flyoutButtonPointerOverStyle = new Style();
            flyoutButtonPointerOverStyle.Selector = Selectors.Class(Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(DatePicker))), typeof(Button)), "PART_FlyoutButton"), ":pointerover");
            // Added after the base button style, so while the pointer is over it these brushes win
            // over the ones set there.
            flyoutButtonPointerOverStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush")));
            flyoutButtonPointerOverStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("AccentBorderBrush")));
            styles.Add(flyoutButtonPointerOverStyle);

            var flyoutButtonFocusStyle = new Style();
            flyoutButtonFocusStyle.Selector = Selectors.Class(Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(DatePicker))), typeof(Button)), "PART_FlyoutButton"), ":focus");
            // Focus changes only the border brush. The background stays whatever the base or hover
            // style gives it.
            flyoutButtonFocusStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("AccentBorderBrush")));
            styles.Add(flyoutButtonFocusStyle);

            var disabledStyle = new Style();
            disabledStyle.Selector = Selectors.Class(Selectors.OfType(null, typeof(DatePicker)), ":disabled");
            // Opacity on the DatePicker dims its whole template, flyout button included.
            disabledStyle.Add(new Setter(Visual.OpacityProperty, 0.55d));
            styles.Add(disabledStyle);

            var popupBorderStyle = new Style();
            // Matches a Border that is a direct child of a Popup in the picker's template. A
            // Border nested deeper in the popup is not affected.
            popupBorderStyle.Selector = Selectors.OfType(Selectors.Child(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(DatePicker))), typeof(Popup))), typeof(Border));
            popupBorderStyle.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")));
            popupBorderStyle.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            popupBorderStyle.Add(new Setter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            popupBorderStyle.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            popupBorderStyle.Add(new Setter(Decorator.PaddingProperty, new Thickness(6d, 6d, 6d, 6d)));
            styles.Add(popupBorderStyle);
        }

        /// <summary>
        /// Each call builds a new Styles collection, so callers never share one instance.
        /// </summary>
        public static Styles CreateDatePickerStyles(IServiceProvider nameScopeServiceProvider)
        {
            var styles = new Styles();
            PopulateDatePickerStyles(nameScopeServiceProvider, styles);
            return styles;
        }
    }
}
