/*
 * Builds Avalonia style sets in code for RepeatButton, ToolTip, PathIcon and Separator. Each
 * Populate method makes a runtime XAML context rooted at the caller's Styles, pushes each object
 * it is filling onto the context's parent stack, and adds setters that are either literal values
 * or dynamic-resource lookups by key. Control templates are deferred: a function pointer to a
 * build method is wrapped in a factory, so each control's visual tree is built later, when the
 * template is applied. Pushes and pops must balance before the name scope is completed. Each
 * Create method is a wrapper that fills a fresh Styles.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// The context gets the resources object as the only element of its object array, and the
        /// target Styles as both root and intermediate root, so values provided during population
        /// resolve against that Styles.
        /// </summary>
        private static XamlIlContext.Context<Styles> CreateBasicControlContext(IServiceProvider serviceProvider, object resources, string uri, Styles styles)
        {
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { resources }, uri);
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            return context;
        }

        /// <summary>
        /// The setter is pushed as parent and ProvideTargetProperty is set to Setter.Value only
        /// while ProvideValue runs, so the extension knows which object and property it is filling.
        /// Both are reset afterwards so the next setter doesn't inherit a stale target. The stored
        /// value is whatever ProvideValue returns for the key, not a brush resolved now.
        /// </summary>
        private static Setter CreateDynamicResourceSetter(XamlIlContext.Context<Styles> context, AvaloniaProperty property, string resourceKey)
        {
            var setter = new Setter { Property = property };
            context.PushParent(setter);
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            setter.Value = new DynamicResourceExtension(resourceKey).ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            return setter;
        }

        /// <summary>
        /// Unlike the RepeatButton template, this path pushes neither the setter nor the template
        /// onto the parent stack before wrapping the build pointer; the pointer is only called once
        /// a control applies the template.
        /// </summary>
        private static unsafe Setter CreateDeferredTemplateSetter(XamlIlContext.Context<Styles> context, delegate*<IServiceProvider, object> build)
        {
            return new Setter
            {
                Property = TemplatedControl.TemplateProperty,
                Value = new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)build, context)
                }
            };
        }

        public static unsafe void PopulateRepeatButtonStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/RepeatButton.axaml", styles);
            // Styles goes on the bottom of the parent stack, so every setter built below sees it
            // as an outer parent.
            context.PushParent(styles);

            var style = new Style();
            context.PushParent(style);
            // A null previous selector makes this a plain type selector, matching every
            // RepeatButton.
            style.Selector = Selectors.OfType(null, typeof(RepeatButton));
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "PrimaryBackgroundBrush"));
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
            // Literal values need no context work: a 1-unit border on all four sides and a corner
            // radius of 6.
            style.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(1.0, 1.0, 1.0, 1.0) });
            style.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6.0, 6.0, 6.0, 6.0) });
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            style.Add(new Setter { Property = ContentControl.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Center });
            style.Add(new Setter { Property = ContentControl.VerticalContentAlignmentProperty, Value = VerticalAlignment.Center });

            // Setter and template are pushed in nesting order while the deferred content is
            // created, then popped in reverse before the setter is added.
            var templateSetter = new Setter { Property = TemplatedControl.TemplateProperty };
            context.PushParent(templateSetter);
            var template = new ControlTemplate();
            context.PushParent(template);
            // BuildRepeatButtonTemplate runs once for each button that applies the template, not here.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&RepeatButtonTemplateClosure.BuildRepeatButtonTemplate, context);
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            style.Add(templateSetter);

            // Nesting(null) stands for the enclosing RepeatButton selector, so this matches a
            // RepeatButton in the :disabled state and dims it to 0.55 opacity. Nothing is pushed
            // because no markup extension is evaluated here.
            var disabledStyle = new Style
            {
                Selector = Selectors.Class(Selectors.Nesting(null), ":disabled")
            };
            disabledStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.55 });
            style.Add(disabledStyle);

            // Pushed only because its setter evaluates a dynamic resource; the hover border brush
            // comes from the accent key.
            var pointerOverBorderStyle = new Style();
            context.PushParent(pointerOverBorderStyle);
            // Path_Border and Path_Background must be element names inside the template from
            // BuildRepeatButtonTemplate. If a name changes there, these styles simply match nothing.
            pointerOverBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":pointerover")), typeof(Border)), "Path_Border");
            pointerOverBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BorderBrushProperty, "AccentBorderBrush"));
            context.PopParent();
            style.Add(pointerOverBorderStyle);

            // Hovering leaves the background element at 0.3 opacity.
            var pointerOverBackgroundStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":pointerover")), typeof(Border)), "Path_Background")
            };
            pointerOverBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.3 });
            style.Add(pointerOverBackgroundStyle);

            // The pressed style is added after the hover style and sets both a pressed brush and
            // opacity 1.0 on the same element.
            var pressedBackgroundStyle = new Style();
            context.PushParent(pressedBackgroundStyle);
            pressedBackgroundStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":pressed")), typeof(Border)), "Path_Background");
            pressedBackgroundStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentSubtlePressedBrush"));
            pressedBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 1.0 });
            context.PopParent();
            style.Add(pressedBackgroundStyle);

            // These pops undo, in reverse, the pushes made for the style and for the Styles. The stack
            // must be empty before the name scope completes.
            context.PopParent();
            styles.Add(style);
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Returns a new Styles holding just the one RepeatButton style and its nested styles.
        /// </summary>
        public static Styles CreateRepeatButtonStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulateRepeatButtonStyles(serviceProvider, styles);
            return styles;
        }

        public static unsafe void PopulateToolTipStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // Same pattern as the RepeatButton method: context, push Styles, push style, setters,
            // pop, complete.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ToolTip.axaml", styles);
            context.PushParent(styles);

            var style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.OfType(null, typeof(ToolTip));
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "BackgroundTertiaryBrush"));
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
            style.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(1.0, 1.0, 1.0, 1.0) });
            style.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6.0, 6.0, 6.0, 6.0) });
            // Thickness takes left, top, right, bottom, so this pads 8 on the sides and 4 above
            // and below.
            style.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(8.0, 4.0, 8.0, 4.0) });
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            style.Add(new Setter { Property = TemplatedControl.FontSizeProperty, Value = 12.0 });
            // The ToolTip template is built per tooltip by BuildToolTipTemplate when applied.
            style.Add(CreateDeferredTemplateSetter(context, &ToolTipTemplateClosure.BuildToolTipTemplate));
            // The style is popped before adding it to Styles, and Styles is popped before
            // completing the name scope, leaving the stack empty.
            context.PopParent();

            styles.Add(style);
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Fills a new Styles with the ToolTip style and returns it.
        /// </summary>
        public static Styles CreateToolTipStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulateToolTipStyles(serviceProvider, styles);
            return styles;
        }

        public static unsafe void PopulatePathIconStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/PathIcon.axaml", styles);
            context.PushParent(styles);

            var style = new Style();
            context.PushParent(style);
            // Only the foreground is styled; the icon's template comes from BuildPathIconTemplate.
            style.Selector = Selectors.OfType(null, typeof(PathIcon));
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            style.Add(CreateDeferredTemplateSetter(context, &PathIconTemplateClosure.BuildPathIconTemplate));
            context.PopParent();

            styles.Add(style);
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Fills a new Styles with the PathIcon style and returns it.
        /// </summary>
        public static Styles CreatePathIconStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulatePathIconStyles(serviceProvider, styles);
            return styles;
        }

        public static unsafe void PopulateSeparatorStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/Separator.axaml", styles);
            context.PushParent(styles);

            var style = new Style();
            context.PushParent(style);
            style.Selector = Selectors.OfType(null, typeof(Separator));
            // The Separator's background uses the border brush key, so the line takes the same
            // color as borders elsewhere.
            style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "PrimaryBorderBrush"));
            // With a margin of 2 on the sides and 4 above and below plus a height of 1, a
            // separator takes 4 + 1 + 4 = 9 units of vertical space.
            style.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(2.0, 4.0, 2.0, 4.0) });
            style.Add(new Setter { Property = Layoutable.HeightProperty, Value = 1.0 });
            style.Add(CreateDeferredTemplateSetter(context, &SeparatorTemplateClosure.BuildSeparatorTemplate));
            context.PopParent();

            styles.Add(style);
            context.PopParent();
            // The name scope is completed only after the last pop, matching the other Populate
            // methods.
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Fills a new Styles with the Separator style and returns it.
        /// </summary>
        public static Styles CreateSeparatorStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulateSeparatorStyles(serviceProvider, styles);
            return styles;
        }
    }
}
