/*
 * Fills a Styles with five Button styles, in this order: plain Button, Button.Accent,
 * Button.Subtle, Button.NoBorder and Button.NoBorderAccent. Local functions share one context.
 * ResourceSetter and TemplateSetter push their setter while building it, and BeginStyle pushes its
 * style, so each BeginStyle must be matched by a PopParent before that style is added to its
 * parent. State styles reach into the template by part name: Path_Border and Path_Background in
 * the bordered templates, PATH_Background in the borderless ones. They change brushes, thickness
 * and opacity, and the Transitions on those parts animate the changes over 180 ms.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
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
        public static unsafe void PopulateButtonStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/Button.axaml", styles);
            context.PushParent(styles);
            // 1,800,000 ticks of 100 ns each is 180 ms, and every transition below uses this
            // duration.
            TimeSpan duration = TimeSpan.FromTicks(1800000L);

            // Pushes the setter while the DynamicResourceExtension resolves, with Setter.Value as
            // the target, so the value stays linked to the resource key and follows later resource
            // changes; the target is cleared and the setter popped before returning.
            Setter ResourceSetter(AvaloniaProperty property, string resourceKey)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                var resource = new DynamicResourceExtension(resourceKey);
                context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = resource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                return setter;
            }

            // A fixed value that needs no context work, so it can be called at any depth of the
            // parent stack.
            Setter ValueSetter(AvaloniaProperty property, object value)
            {
                return new Setter { Property = property, Value = value };
            }

            // Takes a function pointer, which is why the method is unsafe. The build function is
            // not run here: DeferredTransformationFactoryV3 wraps it with this context as the
            // template's content, and it runs when the template is applied.
            Setter TemplateSetter(delegate*<IServiceProvider, object> build)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = TemplatedControl.TemplateProperty;
                var template = new ControlTemplate();
                context.PushParent(template);
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)build, context);
                context.PopParent();
                setter.Value = template;
                context.PopParent();
                return setter;
            }

            // Leaves the style pushed; the caller adds its setters and must call PopParent before
            // adding it anywhere, as after each hover and pressed style below.
            Style BeginStyle(Selector selector)
            {
                var style = new Style();
                context.PushParent(style);
                style.Selector = selector;
                return style;
            }

            // Builds a style without touching the parent stack; it is used here only with
            // ValueSetter setters, which need no context.
            Style NestedStyle(Selector selector, params SetterBase[] setters)
            {
                var style = new Style { Selector = selector };
                foreach (var setter in setters)
                {
                    style.Add(setter);
                }
                return style;
            }

            // For example, ButtonClass("Accent") gives the selector Button.Accent, a Button that
            // carries the class Accent.
            Selector ButtonClass(string className) =>
                Selectors.Class(Selectors.OfType(null, typeof(Button)), className);

            // Matches "^:state /template/ Border#name", that is, the Border with the given name in
            // the button's own template while the button has the pseudo-class.
            Selector StatePart(string pseudoClass, string partName) =>
                Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), pseudoClass)), typeof(Border)), partName);

            // Like StatePart without a pseudo-class: it matches the named Border in any state, so
            // Transitions set through it are always in place.
            Selector TemplatePart(string partName) =>
                Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), partName);

            // Matches the button itself (^:disabled), not a template part, so the opacity it sets
            // dims the whole button.
            Selector Disabled() => Selectors.Class(Selectors.Nesting(null), ":disabled");

            // Default button
            Style buttonStyle = BeginStyle(Selectors.OfType(null, typeof(Button)));
            // This base style matches every Button, including those with the classes below, so its
            // nested state styles also apply to them unless a later style sets the same property.
            buttonStyle.Add(ResourceSetter(TemplatedControl.BackgroundProperty, "PrimaryBackgroundBrush"));
            buttonStyle.Add(ResourceSetter(TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
            buttonStyle.Add(ValueSetter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            buttonStyle.Add(ResourceSetter(TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            buttonStyle.Add(ValueSetter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            buttonStyle.Add(ValueSetter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // Path_Background takes PrimaryBackgroundOverBrush and stays hidden at opacity 0 until
            // a state style below raises it.
            buttonStyle.Add(TemplateSetter(&ButtonTemplateClosure.BuildButtonTemplate));
            buttonStyle.Add(NestedStyle(Disabled(), ValueSetter(Visual.OpacityProperty, 0.6d)));
            // Opacities multiply down the tree: a disabled button at 0.6 shows this layer at 0.6 ×
            // 0.3 = 0.18.
            buttonStyle.Add(NestedStyle(StatePart(":disabled", "Path_Background"), ValueSetter(Visual.OpacityProperty, 0.3d)));

            Style buttonHoverBorder = BeginStyle(StatePart(":pointerover", "Path_Border"));
            buttonHoverBorder.Add(ResourceSetter(Border.BorderBrushProperty, "PrimaryBorderHoverBrush"));
            // Thickness runs left, top, right, bottom, so on hover the bottom edge becomes 2 wide
            // while the others stay 1.
            buttonHoverBorder.Add(ValueSetter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 2d)));
            // Popped before being added to buttonStyle, which becomes the current parent again.
            context.PopParent();
            buttonStyle.Add(buttonHoverBorder);

            buttonStyle.Add(NestedStyle(StatePart(":pointerover", "Path_Background"), ValueSetter(Visual.OpacityProperty, 0.3d)));

            Style buttonPressedBorder = BeginStyle(StatePart(":pressed", "Path_Border"));
            buttonPressedBorder.Add(ResourceSetter(Border.BorderBrushProperty, "AccentBorderBrush"));
            // Back to 1 on every side, so pressing after hovering animates the bottom edge from 2
            // to 1.
            buttonPressedBorder.Add(ValueSetter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            context.PopParent();
            buttonStyle.Add(buttonPressedBorder);

            // Added after the hover layer style. While a button is both hovered and pressed, the
            // later setters win, so the layer shows AccentSubtleBrush at 1 rather than 0.3.
            Style buttonPressedBackground = BeginStyle(StatePart(":pressed", "Path_Background"));
            buttonPressedBackground.Add(ResourceSetter(Border.BackgroundProperty, "AccentSubtleBrush"));
            buttonPressedBackground.Add(ValueSetter(Visual.OpacityProperty, 1d));
            context.PopParent();
            buttonStyle.Add(buttonPressedBackground);

            // Border thickness eases with BackEaseOut, which overshoots before it settles. No
            // transition is set on Path_Background, so the layer's opacity changes at once.
            buttonStyle.Add(NestedStyle(TemplatePart("Path_Border"), ValueSetter(Animatable.TransitionsProperty, new Transitions
            {
                new ThicknessTransition { Property = Border.BorderThicknessProperty, Duration = duration, Easing = Easing.Parse("BackEaseOut") },
                new BrushTransition { Property = Border.BorderBrushProperty, Duration = duration }
            })));
            // Pops buttonStyle, which has stayed pushed since BeginStyle, before it joins styles.
            context.PopParent();
            styles.Add(buttonStyle);

            // Accent button
            Style accentStyle = BeginStyle(ButtonClass("Accent"));
            accentStyle.Add(ResourceSetter(TemplatedControl.BackgroundProperty, "AccentBackgroundBrush"));
            accentStyle.Add(ResourceSetter(TemplatedControl.BorderBrushProperty, "AccentBorderBrush"));
            accentStyle.Add(ValueSetter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            accentStyle.Add(ValueSetter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // The accent template's overlay is a fixed translucent brush rather than a resource
            // key.
            accentStyle.Add(TemplateSetter(&ButtonTemplateClosure.BuildAccentTemplate));
            accentStyle.Add(ValueSetter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            accentStyle.Add(ResourceSetter(TemplatedControl.ForegroundProperty, "AccentForegroundBrush"));
            // 0.55 replaces the base 0.6 for disabled accent buttons; the base rule that dims
            // Path_Background to 0.3 still applies.
            accentStyle.Add(NestedStyle(Disabled(), ValueSetter(Visual.OpacityProperty, 0.55d)));

            Style accentDisabledBorder = BeginStyle(StatePart(":disabled", "Path_Border"));
            // When disabled, Path_Border's accent fill and border are replaced by the disabled
            // brushes.
            accentDisabledBorder.Add(ResourceSetter(Border.BackgroundProperty, "PrimaryDisabledForegroundBrush"));
            accentDisabledBorder.Add(ResourceSetter(Border.BorderBrushProperty, "PrimaryDisabledBorderBrush"));
            context.PopParent();
            accentStyle.Add(accentDisabledBorder);

            Style accentHoverBorder = BeginStyle(StatePart(":pointerover", "Path_Border"));
            accentHoverBorder.Add(ResourceSetter(Border.BorderBrushProperty, "AccentBorderHoverBrush"));
            accentHoverBorder.Add(ValueSetter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 2d)));
            context.PopParent();
            accentStyle.Add(accentHoverBorder);

            // Hover shows the whole overlay, at opacity 1, over the accent fill.
            accentStyle.Add(NestedStyle(StatePart(":pointerover", "Path_Background"), ValueSetter(Visual.OpacityProperty, 1d)));

            Style accentPressedBorder = BeginStyle(StatePart(":pressed", "Path_Border"));
            accentPressedBorder.Add(ResourceSetter(Border.BackgroundProperty, "AccentBackgroundPressedBrush"));
            accentPressedBorder.Add(ValueSetter(Border.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            context.PopParent();
            accentStyle.Add(accentPressedBorder);

            // Hides the overlay while pressed. This style comes later than the base style's
            // pressed opacity of 1 and overrides it, so only AccentBackgroundPressedBrush shows.
            accentStyle.Add(NestedStyle(StatePart(":pressed", "Path_Background"), ValueSetter(Visual.OpacityProperty, 0d)));
            // Unlike the base style, Background is animated too, because the accent states change
            // Path_Border's fill.
            accentStyle.Add(NestedStyle(TemplatePart("Path_Border"), ValueSetter(Animatable.TransitionsProperty, new Transitions
            {
                new BrushTransition { Property = Border.BackgroundProperty, Duration = duration },
                new BrushTransition { Property = Border.BorderBrushProperty, Duration = duration },
                new ThicknessTransition { Property = Border.BorderThicknessProperty, Duration = duration, Easing = Easing.Parse("BackEaseOut") }
            })));
            context.PopParent();
            styles.Add(accentStyle);

            // Subtle button
            Style subtleStyle = BeginStyle(ButtonClass("Subtle"));
            subtleStyle.Add(ResourceSetter(TemplatedControl.BackgroundProperty, "AccentSubtleBrush"));
            subtleStyle.Add(ResourceSetter(TemplatedControl.BorderBrushProperty, "AccentSubtleBrush"));
            subtleStyle.Add(ResourceSetter(TemplatedControl.ForegroundProperty, "AccentBackgroundBrush"));
            subtleStyle.Add(ValueSetter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            subtleStyle.Add(ValueSetter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            subtleStyle.Add(ValueSetter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            // The subtle template's layer is AccentSubtleBrush again, drawn over the same brush on
            // Path_Border.
            subtleStyle.Add(TemplateSetter(&ButtonTemplateClosure.BuildSubtleTemplate));
            subtleStyle.Add(NestedStyle(Disabled(), ValueSetter(Visual.OpacityProperty, 0.5d)));
            // There is no pressed rule for Path_Background here, so the base style's pressed
            // setters (AccentSubtleBrush at 1) still apply to it.
            subtleStyle.Add(NestedStyle(StatePart(":pointerover", "Path_Background"), ValueSetter(Visual.OpacityProperty, 1d)));

            Style subtlePressedBorder = BeginStyle(StatePart(":pressed", "Path_Border"));
            // Pressing swaps both the fill and the border of Path_Border to the pressed brush;
            // thickness is not changed, so only brushes are animated below.
            subtlePressedBorder.Add(ResourceSetter(Border.BackgroundProperty, "AccentSubtlePressedBrush"));
            subtlePressedBorder.Add(ResourceSetter(Border.BorderBrushProperty, "AccentSubtlePressedBrush"));
            context.PopParent();
            subtleStyle.Add(subtlePressedBorder);

            subtleStyle.Add(NestedStyle(TemplatePart("Path_Border"), ValueSetter(Animatable.TransitionsProperty, new Transitions
            {
                new BrushTransition { Property = Border.BackgroundProperty, Duration = duration },
                new BrushTransition { Property = Border.BorderBrushProperty, Duration = duration }
            })));
            context.PopParent();
            styles.Add(subtleStyle);

            // Borderless button
            Style noBorderStyle = BeginStyle(ButtonClass("NoBorder"));
            noBorderStyle.Add(ValueSetter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            noBorderStyle.Add(ResourceSetter(TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            noBorderStyle.Add(ValueSetter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            noBorderStyle.Add(ValueSetter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // A transparent fill leaves only the content visible until the button is pressed.
            noBorderStyle.Add(ValueSetter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            noBorderStyle.Add(TemplateSetter(&ButtonTemplateClosure.BuildNoBorderTemplate));
            // An opacity transition with QuinticEaseOut, so the pressed layer fades in and out
            // over 180 ms instead of jumping.
            noBorderStyle.Add(NestedStyle(TemplatePart("PATH_Background"), ValueSetter(Animatable.TransitionsProperty, new Transitions
            {
                new DoubleTransition { Property = Visual.OpacityProperty, Duration = duration, Easing = Easing.Parse("QuinticEaseOut") }
            })));
            // While pressed, the layer, which has the button's Foreground as its brush, shows at
            // 0.2.
            noBorderStyle.Add(NestedStyle(StatePart(":pressed", "PATH_Background"), ValueSetter(Visual.OpacityProperty, 0.2d)));
            noBorderStyle.Add(NestedStyle(Disabled(), ValueSetter(Visual.OpacityProperty, 0.5d)));
            context.PopParent();
            styles.Add(noBorderStyle);

            // Borderless accent button
            Style noBorderAccentStyle = BeginStyle(ButtonClass("NoBorderAccent"));
            noBorderAccentStyle.Add(ValueSetter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            noBorderAccentStyle.Add(ResourceSetter(TemplatedControl.ForegroundProperty, "AccentBackgroundBrush"));
            noBorderAccentStyle.Add(ValueSetter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            noBorderAccentStyle.Add(ValueSetter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            // The borderless template draws this Background only as the pressed layer, because its
            // own Grid stays transparent.
            noBorderAccentStyle.Add(ResourceSetter(TemplatedControl.BackgroundProperty, "PrimaryForegroundBrush"));
            noBorderAccentStyle.Add(TemplateSetter(&ButtonTemplateClosure.BuildNoBorderAccentTemplate));
            noBorderAccentStyle.Add(NestedStyle(TemplatePart("PATH_Background"), ValueSetter(Animatable.TransitionsProperty, new Transitions
            {
                new DoubleTransition { Property = Visual.OpacityProperty, Duration = duration, Easing = Easing.Parse("QuinticEaseOut") }
            })));
            noBorderAccentStyle.Add(NestedStyle(StatePart(":pressed", "PATH_Background"), ValueSetter(Visual.OpacityProperty, 0.2d)));
            context.PopParent();
            styles.Add(noBorderAccentStyle);

            // Pops styles, the first push, leaving the parent stack empty again.
            context.PopParent();
            if ((object)styles is StyledElement element)
            {
                NameScope.SetNameScope(element, context.AvaloniaNameScope);
            }
            // The name scope is completed only once every style and its nested styles have been
            // added.
            context.AvaloniaNameScope.Complete();
        }
    }
}
