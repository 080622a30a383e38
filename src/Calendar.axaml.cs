/*
 * Builds Avalonia styles in code for the Calendar, its CalendarItem and its CalendarDayButton
 * cells, and adds them to a caller-supplied Styles collection. Brushes come from
 * DynamicResourceExtension lookups made through the service provider, and sizes, borders and
 * corners are fixed values. Day buttons get a control template whose tree is built by
 * CalendarDayButtonTemplateClosure.BuildContent. Nested styles under the day-button style change
 * its Background, Foreground or Opacity for the pointer-over, selected, inactive and disabled
 * pseudoclasses.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Adds three top-level styles in a fixed order: Calendar, then CalendarItem, then
        /// CalendarDayButton. Each DynamicResourceExtension resolves its brush key at runtime, so a
        /// theme that replaces a brush under the same key restyles the calendar.
        /// </summary>
        public static void PopulateCalendarStyles(IServiceProvider serviceProvider, Styles styles)
        {
            /* Calendar */
            var calendarStyle = new Style();
            calendarStyle.Selector = Selectors.OfType(null, typeof(Calendar));
            calendarStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush").ProvideValue(serviceProvider)));
            calendarStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush").ProvideValue(serviceProvider)));
            // The Calendar draws the only outer frame: a 1-pixel border with 6-pixel corners
            // around 8 pixels of padding.
            calendarStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            calendarStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6, 6, 6, 6)));
            calendarStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush").ProvideValue(serviceProvider)));
            calendarStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 8, 8, 8)));
            styles.Add(calendarStyle);

            /* CalendarItem */
            var calendarItemStyle = new Style();
            calendarItemStyle.Selector = Selectors.OfType(null, typeof(CalendarItem));
            calendarItemStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush").ProvideValue(serviceProvider)));
            calendarItemStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush").ProvideValue(serviceProvider)));
            // CalendarItem sets zero thickness, so it draws no frame inside the Calendar's own
            // border even though it is given a border brush.
            calendarItemStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0, 0, 0, 0)));
            calendarItemStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush").ProvideValue(serviceProvider)));
            styles.Add(calendarItemStyle);

            /* CalendarDayButton */
            var dayButtonStyle = new Style();
            dayButtonStyle.Selector = Selectors.OfType(null, typeof(CalendarDayButton));
            // A transparent base Background lets an unhovered, unselected day show the calendar
            // behind it, while the cell can still carry the brushes set by the nested states.
            dayButtonStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            dayButtonStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush").ProvideValue(serviceProvider)));
            // With MinWidth and MinHeight of 32 and a 1-pixel margin on each side, every day cell
            // takes at least 34 by 34 pixels.
            dayButtonStyle.Add(new Setter(Layoutable.MinWidthProperty, 32d));
            dayButtonStyle.Add(new Setter(Layoutable.MinHeightProperty, 32d));
            dayButtonStyle.Add(new Setter(Layoutable.MarginProperty, new Thickness(1, 1, 1, 1)));
            dayButtonStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4, 4, 4, 4)));
            dayButtonStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(CalendarDayButtonTemplateClosure.BuildContent, serviceProvider)
            }));

            var pointerOverStyle = new Style();
            // The Nesting selector makes this style match the day button the enclosing style
            // matches, but only while the ":pointerover" pseudoclass is set.
            pointerOverStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":pointerover");
            pointerOverStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("AccentSubtleBrush").ProvideValue(serviceProvider)));
            dayButtonStyle.Add(pointerOverStyle);

            // This style is added after the pointer-over style, so for a selected day under the
            // pointer the accent Background set here takes precedence over the subtle hover brush.
            var selectedStyle = new Style();
            selectedStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":selected");
            selectedStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("AccentBackgroundBrush").ProvideValue(serviceProvider)));
            selectedStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("AccentForegroundBrush").ProvideValue(serviceProvider)));
            dayButtonStyle.Add(selectedStyle);

            var inactiveStyle = new Style();
            inactiveStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":inactive");
            // Inactive and disabled both set Opacity to 0.4. A day in both states still shows at
            // 0.4, because the two setters target one property and do not multiply.
            inactiveStyle.Add(new Setter(Visual.OpacityProperty, 0.4));
            dayButtonStyle.Add(inactiveStyle);

            var disabledStyle = new Style();
            disabledStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":disabled");
            disabledStyle.Add(new Setter(Visual.OpacityProperty, 0.4));
            dayButtonStyle.Add(disabledStyle);

            styles.Add(dayButtonStyle);
        }

        /// <summary>
        /// Returns a fresh Styles collection on every call, filled in the order PopulateCalendarStyles
        /// adds the styles.
        /// </summary>
        public static Styles CreateCalendarStyles(IServiceProvider serviceProvider)
        {
            var instance = new Styles();
            PopulateCalendarStyles(serviceProvider, instance);
            return instance;
        }

        /// <summary>
        /// Holds the builder for the day button's template tree, which is referenced from the
        /// Template setter above.
        /// </summary>
        private static class CalendarDayButtonTemplateClosure
        {
            /// <summary>
            /// CalendarDayButton: a rounded cell in the button's Background (which the
            /// :pointerover and :selected styles set) around the day number.
            /// </summary>
            public static object BuildContent(IServiceProvider serviceProvider)
            {
                // The context is created before any element, and the root Border is stored in it
                // before naming, so that names such as DayBackground are recorded against this
                // template's tree.
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                // BeginInit and EndInit bracket each element's setup. The presenter's pair closes
                // inside the root's pair, so the child finishes initializing before its parent.
                root.BeginInit();
                Name(context, root, "DayBackground");
                // Background and CornerRadius are taken from the templated day button, so the
                // pointer-over and selected brushes and the 4-pixel corners appear on this Border.
                BindTemplate(root, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(root, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);

                var presenter = new ContentPresenter();
                presenter.BeginInit();
                root.Child = presenter;
                Name(context, presenter, "DayPresenter");
                BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(presenter, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(presenter, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                // Binding the presenter's Margin to the button's Padding insets the day number
                // inside the rounded background by whatever Padding the button has.
                BindTemplate(presenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                presenter.EndInit();

                root.EndInit();
                return root;
            }
        }
    }
}
