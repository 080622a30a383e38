/*
 * Builds the ProgressBar theme in code. One root Style matches every ProgressBar: it sets the base
 * look, supplies the control template, and nests child styles for the :horizontal, :vertical and
 * :indeterminate pseudo-classes. PopulateProgressBarStyles puts that tree together and adds it to
 * the given Styles. The helper methods build the repeated indicator styles, whose key frames and
 * sizes bind through BindToProgressBarTemplateSettings to the TemplateSettings of the owning
 * ProgressBar. ProgressBarTemplateClosure builds the template tree, and the nested styles reach
 * into that tree by element name, so names in the template and in the selectors must match
 * exactly.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        // Styles loaded from avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ProgressBar.axaml
        public static void PopulateProgressBarStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The three DynamicResourceExtension setters below look up their values by resource
            // key at run time, so a theme or resource change reaches bars that already exist.
            var progressBarStyle = new Style(x => x.OfType<ProgressBar>());
            progressBarStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6)));
            progressBarStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("AccentBackgroundBrush")));
            progressBarStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            progressBarStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("ProgressBarBorderThemeThickness")));
            progressBarStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("SystemControlHighlightTransparentBrush")));
            progressBarStyle.Add(new Setter(Layoutable.MinHeightProperty, new DynamicResourceExtension("ProgressBarThemeMinHeight")));
            // The :vertical style further down sets MinWidth 4 and MinHeight 200 for vertical
            // bars, in place of these horizontal-oriented minimums.
            progressBarStyle.Add(new Setter(Layoutable.MinWidthProperty, 100d));
            progressBarStyle.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            // The template content is a deferred factory that captures serviceProvider, so
            // BuildProgressBarTemplate runs to produce a separate tree for each ProgressBar that
            // applies the template.
            progressBarStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                TargetType = typeof(ProgressBar),
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ProgressBarTemplateClosure.BuildProgressBarTemplate, serviceProvider)
            }));

            // Nesting() stands for the ProgressBar matched by the root style, and Template() steps
            // into its template. This rule therefore reaches only the PART_Indicator Border inside
            // a horizontal bar. Left alignment anchors the fill at the left edge while the control
            // sizes its width.
            var horizontalIndicator = new Style(x => x.Nesting().Class(":horizontal").Template().OfType<Border>().Name("PART_Indicator"));
            horizontalIndicator.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            horizontalIndicator.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            progressBarStyle.Add(horizontalIndicator);

            // For vertical bars the fill stretches across the bar and is anchored at the bottom,
            // so it grows upward as the control increases its height.
            var verticalIndicator = new Style(x => x.Nesting().Class(":vertical").Template().OfType<Border>().Name("PART_Indicator"));
            verticalIndicator.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            verticalIndicator.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom));
            progressBarStyle.Add(verticalIndicator);

            var horizontal = new Style(x => x.Nesting().Class(":horizontal"));
            horizontal.Add(new Setter(Layoutable.MinHeightProperty, 4d));
            progressBarStyle.Add(horizontal);

            var vertical = new Style(x => x.Nesting().Class(":vertical"));
            vertical.Add(new Setter(Layoutable.MinWidthProperty, 4d));
            vertical.Add(new Setter(Layoutable.MinHeightProperty, 200d));
            progressBarStyle.Add(vertical);

            // LayoutTransformControl applies its transform during layout, so the 90 degree turn
            // makes the progress text run along a vertical bar, measured with its width and height
            // swapped.
            var verticalLayoutTransform = new Style(x => x.Nesting().Class(":vertical").Template().OfType<LayoutTransformControl>().Name("PART_LayoutTransformControl"));
            var rotateTransform = new RotateTransform();
            rotateTransform.SetValue(RotateTransform.AngleProperty, 90d, BindingPriority.Template);
            verticalLayoutTransform.Add(new Setter(LayoutTransformControl.LayoutTransformProperty, rotateTransform));
            progressBarStyle.Add(verticalLayoutTransform);

            // In the :indeterminate state these two rules invert the template's opacities, 1 for
            // DeterminateRoot and 0 for IndeterminateRoot. The DoubleTransition on each panel
            // turns the switch into a short fade instead of a jump.
            var indeterminateDeterminateRoot = new Style(x => x.Nesting().Class(":indeterminate").Template().OfType<Panel>().Name("DeterminateRoot"));
            indeterminateDeterminateRoot.Add(new Setter(Visual.OpacityProperty, 0d));
            progressBarStyle.Add(indeterminateDeterminateRoot);

            var indeterminateRoot = new Style(x => x.Nesting().Class(":indeterminate").Template().OfType<Panel>().Name("IndeterminateRoot"));
            indeterminateRoot.Add(new Setter(Visual.OpacityProperty, 1d));
            progressBarStyle.Add(indeterminateRoot);

            // Each call adds an endless 2 s animation to one indicator. For indicator 1 the middle
            // and end frames bind the same end position, so it moves from start to end between 0 s
            // and 1.5 s, then holds there until 2 s. Indicator 2's start and middle frames share
            // the start position, so it waits until 0.75 s and then moves to its end by 2 s.
            progressBarStyle.Add(CreateIndeterminateIndicatorStyle(":horizontal", "IndeterminateProgressBarIndicator", TranslateTransform.XProperty,
                TimeSpan.FromSeconds(1.5),
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationEndPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationEndPositionProperty));
            progressBarStyle.Add(CreateIndeterminateIndicatorStyle(":horizontal", "IndeterminateProgressBarIndicator2", TranslateTransform.XProperty,
                TimeSpan.FromSeconds(0.75),
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationEndPositionProperty));
            // Vertical bars reuse the same positions and timings but drive TranslateTransform.Y
            // instead of X.
            progressBarStyle.Add(CreateIndeterminateIndicatorStyle(":vertical", "IndeterminateProgressBarIndicator", TranslateTransform.YProperty,
                TimeSpan.FromSeconds(1.5),
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationEndPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerAnimationEndPositionProperty));
            progressBarStyle.Add(CreateIndeterminateIndicatorStyle(":vertical", "IndeterminateProgressBarIndicator2", TranslateTransform.YProperty,
                TimeSpan.FromSeconds(0.75),
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationStartPositionProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2AnimationEndPositionProperty));

            // These size rules carry no :indeterminate class, so they apply in both states; in the
            // determinate state the indicators are hidden by their panel's opacity. Vertical bars
            // feed the ContainerWidth values into Height, so the length still runs along the bar's
            // long axis.
            progressBarStyle.Add(CreateIndicatorSizeStyle(":horizontal", "IndeterminateProgressBarIndicator", Layoutable.WidthProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerWidthProperty));
            progressBarStyle.Add(CreateIndicatorSizeStyle(":horizontal", "IndeterminateProgressBarIndicator2", Layoutable.WidthProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2WidthProperty));
            progressBarStyle.Add(CreateIndicatorSizeStyle(":vertical", "IndeterminateProgressBarIndicator", Layoutable.HeightProperty,
                ProgressBar.ProgressBarTemplateSettings.ContainerWidthProperty));
            progressBarStyle.Add(CreateIndicatorSizeStyle(":vertical", "IndeterminateProgressBarIndicator2", Layoutable.HeightProperty,
                ProgressBar.ProgressBarTemplateSettings.Container2WidthProperty));

            // Only the root style is added. All nested styles live inside it, which is what makes
            // their Nesting() selectors resolve to ProgressBar.
            styles.Add(progressBarStyle);
        }

        /// <summary>
        /// The selector joins the orientation class with :indeterminate, so the animation runs only
        /// while the bar is indeterminate in that orientation. Key times are 0, middleKeyTime and 2
        /// s against a 2 s duration, so middleKeyTime has to fall between 0 and 2 s to keep the
        /// frames in order.
        /// </summary>
        private static Style CreateIndeterminateIndicatorStyle(string orientationClass, string indicatorName, AvaloniaProperty translateProperty,
            TimeSpan middleKeyTime, IPropertyInfo startPosition, IPropertyInfo middlePosition, IPropertyInfo endPosition)
        {
            var style = new Style(x => x.Nesting().Class(orientationClass).Class(":indeterminate").Template().OfType<Border>().Name(indicatorName));
            var animation = new Animation
            {
                IterationCount = IterationCount.Infinite,
                Duration = TimeSpan.FromSeconds(2)
            };
            animation.Children.Add(CreateIndicatorKeyFrame(TimeSpan.Zero, translateProperty, startPosition));
            animation.Children.Add(CreateIndicatorKeyFrame(middleKeyTime, translateProperty, middlePosition));
            animation.Children.Add(CreateIndicatorKeyFrame(TimeSpan.FromSeconds(2), translateProperty, endPosition));
            style.Animations.Add(animation);
            return style;
        }

        /// <summary>
        /// KeySpline (0.4, 0, 0.6, 1) gives the Bézier control points for an ease-in, ease-out
        /// curve between frames. The setter value is a binding rather than a constant, so positions
        /// follow whatever the ProgressBar computes into its TemplateSettings.
        /// </summary>
        private static KeyFrame CreateIndicatorKeyFrame(TimeSpan keyTime, AvaloniaProperty translateProperty, IPropertyInfo position)
        {
            var keyFrame = new KeyFrame
            {
                KeySpline = new KeySpline(0.4, 0, 0.6, 1),
                KeyTime = keyTime
            };
            keyFrame.Setters.Add(new Setter(translateProperty, BindToProgressBarTemplateSettings(position)));
            return keyFrame;
        }

        /// <summary>
        /// Builds a style that binds one size property of a named indicator to a TemplateSettings
        /// value for a given orientation.
        /// </summary>
        private static Style CreateIndicatorSizeStyle(string orientationClass, string indicatorName, AvaloniaProperty sizeProperty, IPropertyInfo size)
        {
            var style = new Style(x => x.Nesting().Class(orientationClass).Template().OfType<Border>().Name(indicatorName));
            style.Add(new Setter(sizeProperty, BindToProgressBarTemplateSettings(size)));
            return style;
        }

        /// <summary>
        /// The path starts at the nearest ProgressBar ancestor (level 0). It reads that bar's
        /// TemplateSettings through an INotifyPropertyChanged accessor, then reads the given
        /// Avalonia property on the settings object. The result is a binding that follows both
        /// layers.
        /// </summary>
        private static CompiledBindingExtension BindToProgressBarTemplateSettings(IPropertyInfo property)
        {
            return new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Ancestor(typeof(ProgressBar), 0)
                .Property(XamlIlHelpers.TemplateSettingsProperty(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Property(property, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor)
                .Build());
        }

        /// <summary>
        /// Holds the template factory and the helpers it uses to create the named state panels and
        /// indicator Borders.
        /// </summary>
        private static class ProgressBarTemplateClosure
        {
            /// <summary>
            /// ProgressBar: a rounded track holding DeterminateRoot (PART_Indicator, sized by the
            /// control from Value), IndeterminateRoot (the two sliding indicators that the style
            /// animates) and the progress text in PART_LayoutTransformControl.
            /// </summary>
            public static object BuildProgressBarTemplate(IServiceProvider serviceProvider)
            {
                // Each PushParent below is matched by a PopParent before the same element's
                // EndInit. The helpers CreateStatePanel and CreateIndicator build their elements
                // without pushing a parent.
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);
                Name(context, root, "ProgressBarRoot");
                BindFrame(root);
                // Clipping keeps the indeterminate indicators from drawing outside the bar while
                // they are translated past its ends.
                root.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

                var panel = new Panel();
                panel.BeginInit();
                root.Child = panel;
                context.PushParent(panel);

                // The track: a faint layer of the theme's border brush under the indicators.
                var track = new Border();
                track.BeginInit();
                panel.Children.Add(track);
                context.PushParent(track);
                BindTemplate(track, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindResource(context, track, Border.BackgroundProperty, "PrimaryBorderBrush");
                context.PopParent();
                track.EndInit();

                // Panel draws children in the order they are added. The track is drawn at the
                // bottom, then the determinate layer, then the indeterminate layer, with the text
                // on top.
                var determinateRoot = CreateStatePanel(context, "DeterminateRoot", 1d);
                panel.Children.Add(determinateRoot);
                determinateRoot.Children.Add(CreateIndicator(context, "PART_Indicator"));
                // EndInit is called here rather than in CreateStatePanel, because the panel must
                // stay open until its indicator children are added.
                determinateRoot.EndInit();

                var indeterminateRoot = CreateStatePanel(context, "IndeterminateRoot", 0d);
                panel.Children.Add(indeterminateRoot);
                indeterminateRoot.Children.Add(CreateIndicator(context, "IndeterminateProgressBarIndicator"));
                indeterminateRoot.Children.Add(CreateIndicator(context, "IndeterminateProgressBarIndicator2"));
                indeterminateRoot.EndInit();

                var layoutTransform = new LayoutTransformControl();
                layoutTransform.BeginInit();
                panel.Children.Add(layoutTransform);
                context.PushParent(layoutTransform);
                Name(context, layoutTransform, "PART_LayoutTransformControl");
                layoutTransform.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                layoutTransform.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // The text's container is shown only while the bar's ShowProgressText is true.
                BindTemplate(layoutTransform, Visual.IsVisibleProperty, ProgressBar.ShowProgressTextProperty);

                var text = new TextBlock();
                text.BeginInit();
                layoutTransform.Child = text;
                context.PushParent(text);
                BindResource(context, text, TextBlock.ForegroundProperty, "PrimaryForegroundBrush");
                // ProgressTextFormat filled with {0} Value, {1} Percentage, {2} Minimum, {3} Maximum.
                var textValue = new MultiBinding { Converter = new StringFormatConverter() };
                textValue.Bindings.Add(new TemplateBinding(ProgressBar.ProgressTextFormatProperty).ProvideValue());
                textValue.Bindings.Add(new TemplateBinding(RangeBase.ValueProperty).ProvideValue());
                textValue.Bindings.Add(new TemplateBinding(ProgressBar.PercentageProperty).ProvideValue());
                textValue.Bindings.Add(new TemplateBinding(RangeBase.MinimumProperty).ProvideValue());
                textValue.Bindings.Add(new TemplateBinding(RangeBase.MaximumProperty).ProvideValue());
                // For example, a ProgressTextFormat of "{1:0}%" with Percentage 42.4 renders as
                // "42%".
                text.Bind(TextBlock.TextProperty, textValue);
                // These pops close text, then layoutTransform, then panel, then root, in the
                // reverse of the order they were pushed.
                context.PopParent();
                text.EndInit();
                context.PopParent();
                layoutTransform.EndInit();

                context.PopParent();
                panel.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }

            // A named Panel whose opacity the :indeterminate styles switch, with a short fade.
            private static Panel CreateStatePanel(XamlIlContext.Context<Styles> context, string name, double opacity)
            {
                // The panel is returned still open after BeginInit. The caller adds its children
                // and then calls EndInit.
                var statePanel = new Panel();
                statePanel.BeginInit();
                Name(context, statePanel, name);
                statePanel.SetValue(Visual.OpacityProperty, opacity, BindingPriority.Template);
                // The 197 ms transition animates the opacity changes that the :indeterminate
                // styles make to this panel.
                var transitions = new Transitions { new DoubleTransition { Property = Visual.OpacityProperty, Duration = TimeSpan.FromMilliseconds(197) } };
                statePanel.SetValue(Animatable.TransitionsProperty, transitions, BindingPriority.Template);
                return statePanel;
            }

            // An indicator Border drawn in the bar's Foreground (the accent).
            private static Border CreateIndicator(XamlIlContext.Context<Styles> context, string name)
            {
                // The indicator's Margin takes the bar's Padding, which insets the fill from the
                // track edge. Its CornerRadius follows the bar's, so the fill matches the track's
                // rounding. The indicator has no children, so it is closed with EndInit here.
                var indicator = new Border();
                indicator.BeginInit();
                Name(context, indicator, name);
                BindTemplate(indicator, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(indicator, Border.BackgroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(indicator, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                indicator.EndInit();
                return indicator;
            }
        }
    }
}
