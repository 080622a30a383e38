/*
 * Fills a Styles collection with the TextBox look. One TextBox style holds fixed and
 * dynamic-resource setters, the template, and nested styles for :disabled, :focus and :empty.
 * After it come top-level styles that add opacity and thickness transitions to the named template
 * borders and set the fill's pointer-over and focus opacity. The context's parent stack is pushed
 * around each setter, template and nested style so markup extensions and the deferred template see
 * their parents, and it is popped back before the name scope is completed. CreateTextBoxStyles
 * makes a new Styles and fills it this way.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using System;
namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        public unsafe static void PopulateTextBoxStyles(global::System.IServiceProvider serviceProvider, Avalonia.Styling.Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/TextBox.axaml", styles);

            // Each resource setter is pushed as the parent while
            // DynamicResourceExtension.ProvideValue runs, with the target property set to
            // Setter.Value; the target is cleared afterwards so a later call never sees a stale
            // one. The value is a dynamic resource, so it follows later changes to that key.
            void AddResourceSetter(StyleBase style, AvaloniaProperty property, string key)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                var resource = new DynamicResourceExtension(key);
                context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = resource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                style.Add(setter);
            }

            context.PushParent(styles);

            var textBoxStyle = new Style();
            context.PushParent(textBoxStyle);
            // Matches TextBox elements; the nested styles below use Nesting to refer back to this
            // selector.
            textBoxStyle.Selector = Selectors.OfType(null, typeof(TextBox));
            textBoxStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6.00, 6.00, 6.00, 6.00) });
            // This is a plain setter at Style priority; BeginFramelessTextBox's Template-priority
            // NaN outranks it inside framed hosts.
            textBoxStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 32.00 });
            AddResourceSetter(textBoxStyle, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush");
            AddResourceSetter(textBoxStyle, TemplatedControl.BackgroundProperty, "PrimaryBackgroundBrush");
            AddResourceSetter(textBoxStyle, TextBox.CaretBrushProperty, "PrimaryForegroundBrush");
            AddResourceSetter(textBoxStyle, TextBox.SelectionBrushProperty, "AccentBackgroundBrush");
            textBoxStyle.Add(new Setter { Property = TextBox.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Left });
            textBoxStyle.Add(new Setter { Property = TextBox.VerticalContentAlignmentProperty, Value = VerticalAlignment.Center });
            AddResourceSetter(textBoxStyle, TextBox.SelectionForegroundBrushProperty, "PrimaryForegroundBrush");
            textBoxStyle.Add(new Setter { Property = InputElement.CursorProperty, Value = new Cursor(StandardCursorType.Ibeam) });
            // NoWrap keeps the text on one line within the 32 height.
            textBoxStyle.Add(new Setter { Property = TextBox.TextWrappingProperty, Value = TextWrapping.NoWrap });

            var templateSetter = new Setter();
            context.PushParent(templateSetter);
            templateSetter.Property = TemplatedControl.TemplateProperty;
            // The template is pushed as parent before its content factory is made, so the factory
            // is created with it on the context.
            var template = new Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(template);
            // The template tree is built through BuildTextBoxTemplate only when a TextBox applies the template,
            // not while the styles load.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&TextBoxTemplateClosure.BuildTextBoxTemplate, context);
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            textBoxStyle.Add(templateSetter);

            var disabledStyle = new Style();
            context.PushParent(disabledStyle);
            // Nesting refers to the TextBox matched above, so this applies to a disabled TextBox
            // itself.
            disabledStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":disabled");
            AddResourceSetter(disabledStyle, TemplatedControl.ForegroundProperty, "PrimaryDisabledForegroundBrush");
            context.PopParent();
            textBoxStyle.Add(disabledStyle);

            var disabledBackgroundStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.Nesting(null), ":disabled")), typeof(Border)), "Path_Background")
            };
            // The disabled fill shows at 0.30, the same as under the pointer.
            disabledBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.30 });
            textBoxStyle.Add(disabledBackgroundStyle);

            var focusBorderStyle = new Style();
            context.PushParent(focusBorderStyle);
            focusBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.Nesting(null), ":focus")), typeof(Border)), "Path_BackgroundBorder");
            // Left, top and right stay 1 and the bottom becomes 3; the ThicknessTransition on
            // Path_BackgroundBorder animates the change.
            focusBorderStyle.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(1.00, 1.00, 1.00, 3.00) });
            AddResourceSetter(focusBorderStyle, Border.BorderBrushProperty, "AccentBorderBrush");
            context.PopParent();
            textBoxStyle.Add(focusBorderStyle);

            var watermarkStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.Nesting(null), ":empty")), typeof(TextBlock)), "PART_Watermark")
            };
            // Raises the watermark from its template opacity of 0 only while the TextBox has the
            // :empty class.
            watermarkStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 1.00 });
            textBoxStyle.Add(watermarkStyle);

            context.PopParent();
            // Added to styles only after all its setters and nested styles are in place.
            styles.Add(textBoxStyle);

            // Not nested under the TextBox style, so it matches any Border named Path_Background,
            // in this template or elsewhere.
            var backgroundStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(null, typeof(Border)), "Path_Background")
            };
            var backgroundTransitions = new Transitions();
            // 1800000 ticks of 100 ns each make 180 ms.
            backgroundTransitions.Add(new DoubleTransition
            {
                Property = Visual.OpacityProperty,
                Duration = TimeSpan.FromTicks(1800000L),
                Easing = Easing.Parse("QuinticEaseOut")
            });
            backgroundStyle.Add(new Setter { Property = Animatable.TransitionsProperty, Value = backgroundTransitions });
            styles.Add(backgroundStyle);

            var backgroundBorderStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(null, typeof(Border)), "Path_BackgroundBorder")
            };
            var borderTransitions = new Transitions();
            borderTransitions.Add(new ThicknessTransition
            {
                Property = Border.BorderThicknessProperty,
                Duration = TimeSpan.FromTicks(1800000L),
                Easing = Easing.Parse("BackEaseOut")
            });
            backgroundBorderStyle.Add(new Setter { Property = Animatable.TransitionsProperty, Value = borderTransitions });
            styles.Add(backgroundBorderStyle);

            // Added before the focus style: when a focused TextBox is also under the pointer, both
            // match, and the later style's opacity of 1 wins.
            var pointerOverStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.OfType(null, typeof(TextBox)), ":pointerover")), typeof(Border)), "Path_Background")
            };
            pointerOverStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.30 });
            styles.Add(pointerOverStyle);

            var focusBackgroundStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.OfType(null, typeof(TextBox)), ":focus")), typeof(Border)), "Path_Background")
            };
            focusBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 1.00 });
            styles.Add(focusBackgroundStyle);

            context.PopParent();
            // The name scope is attached only when the target is a StyledElement.
            if ((object)styles is StyledElement element)
            {
                NameScope.SetNameScope(element, context.AvaloniaNameScope);
            }
            // Completing the scope ends registration of names into it.
            context.AvaloniaNameScope.Complete();
        }
        public static Avalonia.Styling.Styles CreateTextBoxStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new Avalonia.Styling.Styles();
            PopulateTextBoxStyles(serviceProvider, styles);
            return styles;
        }
    }
}
