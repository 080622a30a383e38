/*
 * Builds Avalonia styles for the NumericUpDown and AutoCompleteBox controls, appending one root
 * Style per control to a Styles collection; warning 1591 (missing XML docs) is disabled for the
 * members that have none. Each Populate method creates a context for its resource path. It then
 * walks the style tree, pushing each style, setter and template onto the context's parent stack
 * before filling it and popping it afterwards, so markup extensions see the right parent chain.
 * Theme brushes become dynamic resource bindings, sizes are literal values, and each template is a
 * deferred factory. Each Create method runs its Populate method on a fresh Styles instance.
 */
#pragma warning disable 1591

namespace CompiledAvaloniaXaml
{
    using global::System;

    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Fills the given collection with one style for NumericUpDown: themed brushes, a 1-pixel
        /// border with 6-pixel rounded corners, a 32 minimum height, horizontal padding, clipping,
        /// the control template, and nested states for disabled and focused. The styles argument
        /// must not be null, because styles.Add at the end dereferences it.
        /// </summary>
        public static unsafe void PopulateNumericUpDownStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles? styles)
        {
            // The context carries the service provider, the shared services and this resource
            // path, and supplies the parent stack and the name scope used throughout the method.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/NumericUpDown.axaml", styles);
            global::Avalonia.Styling.Style style;
            // The target collection is the outermost parent; it stays on the stack until after the
            // finished style is added to it, and is popped just before the name scope is handled.
            context.PushParent(styles);
            {
                style = new global::Avalonia.Styling.Style();
                context.PushParent(style);
                // A null previous selector makes this a top-level selector; OfType matches by
                // exact style key, so it styles NumericUpDown itself and not a subclass whose
                // style key differs.
                style.Selector = global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.NumericUpDown));
                // One setter variable is reused for every context-built setter, so each must be
                // added to the style before the variable is reassigned.
                global::Avalonia.Styling.Setter setter;
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
                    // The brush is looked up by key when the style applies and follows later
                    // changes to that resource, so swapping theme dictionaries recolours the
                    // control without rebuilding the style.
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
                    // The extension reads this target property while producing its value, so it
                    // knows it is feeding Setter.Value; it is reset to null right after so the
                    // next extension call does not see a stale target.
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                // The setter is added only after it has been popped, which keeps every push
                // matched by a pop within its own block.
                style.Add(setter);
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryBackgroundBrush");
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                style.Add(setter);
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryBorderBrush");
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                style.Add(setter);
                // Literal setters hold no markup extensions, so they are built inline without
                // touching the context's parent stack.
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
                    Value = new global::Avalonia.Thickness(1.0, 1.0, 1.0, 1.0)
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                    Value = new global::Avalonia.CornerRadius(6.0, 6.0, 6.0, 6.0)
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Layout.Layoutable.MinHeightProperty,
                    Value = 32.0
                });
                // Thickness takes left, top, right, bottom: 10 pixels of padding on each side and
                // none above or below, leaving the 32-pixel minimum height to set the vertical
                // size.
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                    Value = new global::Avalonia.Thickness(10.0, 0.0, 10.0, 0.0)
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    // Children are clipped to the control's bounds.
                    Property = global::Avalonia.Visual.ClipToBoundsProperty,
                    Value = true
                });
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
                    var template = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
                    // The template is pushed so the deferred factory below captures a parent chain
                    // that ends at the template.
                    context.PushParent(template);
                    // The visual tree is not built here: the function pointer and the context are
                    // wrapped in a factory, and the tree is built only when the template is
                    // instantiated for a control.
                    template.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)&ControlStyleLoader.NumericUpDownTemplateClosure.BuildNumericUpDownTemplate, context);
                    context.PopParent();
                    // The template is assigned after it has been popped, so the setter is again
                    // the top parent when it, too, is popped.
                    setter.Value = template;
                    context.PopParent();
                }
                style.Add(setter);
                // Nesting(null) stands for the enclosing NumericUpDown selector, so this matches a
                // NumericUpDown with the :disabled pseudo-class and fades it to 55% opacity.
                style.Add(new global::Avalonia.Styling.Style()
                {
                    Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":disabled"),
                    Setters = { new global::Avalonia.Styling.Setter()
                    {
                        Property = global::Avalonia.Visual.OpacityProperty,
                        Value = 0.55
                    } }
                });
                global::Avalonia.Styling.Style focusStyle;
                {
                    focusStyle = new global::Avalonia.Styling.Style();
                    context.PushParent(focusStyle);
                    // Read inside out: a NumericUpDown holding focus within itself, then into its
                    // template, then the Border named PART_RootBorder there. The accent therefore
                    // lands on the template's border, not on the control's own BorderBrush.
                    focusStyle.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":focus-within")), typeof(global::Avalonia.Controls.Border)), "PART_RootBorder");
                    {
                        setter = new global::Avalonia.Styling.Setter();
                        context.PushParent(setter);
                        setter.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                        // The brush is set on Border.BorderBrush of the template part, which
                        // overrides what the border receives from the control while focus stays
                        // inside.
                        var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("AccentBorderBrush");
                        context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                        var binding = resource.ProvideValue(context);
                        context.ProvideTargetProperty = null;
                        setter.Value = binding;
                        context.PopParent();
                    }
                    focusStyle.Add(setter);
                    context.PopParent();
                }
                // The focus style goes in after the base setters and the disabled style.
                style.Add(focusStyle);
                context.PopParent();
            }
            // A null styles argument throws here, after the whole style has already been built.
            styles.Add(style);
            context.PopParent();
            // The cast to object allows a type test against StyledElement; only such a root gets
            // the name scope attached, otherwise the scope is just completed.
            if ((object?)styles is global::Avalonia.StyledElement styledElement)
                global::Avalonia.Controls.NameScope.SetNameScope(styledElement, context.AvaloniaNameScope);
            // Completing the scope marks it finished after all names in the loaded content have
            // been registered.
            context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Gives callers a ready collection holding the single NumericUpDown style; the null check
        /// in Populate never matters here, since the collection is always newly created.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateNumericUpDownStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new global::Avalonia.Styling.Styles();
            PopulateNumericUpDownStyles(serviceProvider, styles);
            return styles;
        }
        /// <summary>
        /// Builds the AutoCompleteBox style in the same order as the NumericUpDown one: theme
        /// brushes, border, corner radius, minimum height, padding and template, then disabled and
        /// focus states. Unlike it, no ClipToBounds setter is added.
        /// </summary>
        public static unsafe void PopulateAutoCompleteBoxStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles? styles)
        {
            // Same context setup as for NumericUpDown, but with this control's own resource path.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/AutoCompleteBox.axaml", styles);
            global::Avalonia.Styling.Style style;
            context.PushParent(styles);
            {
                style = new global::Avalonia.Styling.Style();
                context.PushParent(style);
                // OfType matches AutoCompleteBox by exact style key, like the NumericUpDown
                // selector.
                style.Selector = global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.AutoCompleteBox));
                global::Avalonia.Styling.Setter setter;
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
                    // Same foreground key as NumericUpDown, so both controls change together when
                    // that resource changes.
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                style.Add(setter);
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryBackgroundBrush");
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                style.Add(setter);
                {
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
                    var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryBorderBrush");
                    context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                    var binding = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    setter.Value = binding;
                    context.PopParent();
                }
                style.Add(setter);
                // Border thickness, corner radius, minimum height and padding repeat the
                // NumericUpDown values (1, 6, 32 and 10 horizontal), so the two controls line up
                // when placed side by side.
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
                    Value = new global::Avalonia.Thickness(1.0, 1.0, 1.0, 1.0)
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                    Value = new global::Avalonia.CornerRadius(6.0, 6.0, 6.0, 6.0)
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Layout.Layoutable.MinHeightProperty,
                    Value = 32.0
                });
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                    Value = new global::Avalonia.Thickness(10.0, 0.0, 10.0, 0.0)
                });
                // The template is built inline without being pushed, so the deferred factory
                // captures the context with the style as its innermost parent rather than the
                // setter and template.
                style.Add(new global::Avalonia.Styling.Setter()
                {
                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                    Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate()
                    {
                        // As with NumericUpDown, the factory builds the template tree only when it
                        // is instantiated, through the builder method it points to.
                        Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)&ControlStyleLoader.AutoCompleteBoxTemplateClosure.BuildAutoCompleteBoxTemplate, context)
                    }
                });
                // The disabled style is built through the parent stack here, though its value is
                // the same literal 0.55 opacity used for NumericUpDown.
                global::Avalonia.Styling.Style disabledStyle;
                {
                    disabledStyle = new global::Avalonia.Styling.Style();
                    context.PushParent(disabledStyle);
                    // Nesting(null) refers to the enclosing AutoCompleteBox selector.
                    disabledStyle.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":disabled");
                    setter = new global::Avalonia.Styling.Setter();
                    context.PushParent(setter);
                    setter.Property = global::Avalonia.Visual.OpacityProperty;
                    setter.Value = 0.55;
                    context.PopParent();
                    disabledStyle.Add(setter);
                    // Pops the disabled style so the root style is again the top parent before the
                    // focus style is pushed.
                    context.PopParent();
                }
                style.Add(disabledStyle);
                global::Avalonia.Styling.Style focusStyle;
                {
                    focusStyle = new global::Avalonia.Styling.Style();
                    context.PushParent(focusStyle);
                    // As in the NumericUpDown style, the template's PART_RootBorder takes the accent
                    // while focus is anywhere within the box (:focus-within): focus sits on its
                    // inner text box, never on the AutoCompleteBox itself.
                    focusStyle.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":focus-within")), typeof(global::Avalonia.Controls.Border)), "PART_RootBorder");
                    {
                        setter = new global::Avalonia.Styling.Setter();
                        context.PushParent(setter);
                        setter.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                        // Same accent key as the NumericUpDown focus state, so both controls share
                        // one focus colour.
                        var resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("AccentBorderBrush");
                        context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                        var binding = resource.ProvideValue(context);
                        context.ProvideTargetProperty = null;
                        setter.Value = binding;
                        context.PopParent();
                    }
                    // The setter is added after its pop and before the focus style itself is
                    // popped.
                    focusStyle.Add(setter);
                    context.PopParent();
                }
                style.Add(focusStyle);
                context.PopParent();
            }
            // As in the NumericUpDown method, a null styles argument throws here after all
            // building is done.
            styles.Add(style);
            context.PopParent();
            // Same rule as before: the name scope is attached only if the root object is a
            // StyledElement.
            if ((object?)styles is global::Avalonia.StyledElement styledElement)
                global::Avalonia.Controls.NameScope.SetNameScope(styledElement, context.AvaloniaNameScope);
            // Completes the name scope after the style tree is fully built, as for NumericUpDown.
            context.AvaloniaNameScope.Complete();
        }
        /// <summary>
        /// Returns a new collection holding only the AutoCompleteBox style, built by the Populate
        /// method.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateAutoCompleteBoxStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new global::Avalonia.Styling.Styles();
            PopulateAutoCompleteBoxStyles(serviceProvider, styles);
            return styles;
        }
    }
}
