/*
 * Builds Avalonia style sets in code for menu bars, their top-level items, nested menu items,
 * submenu popup borders and context menus. Each Populate method creates a context tied to a
 * resource URI and the target Styles, then pushes each style, setter or template as the current
 * parent while it is built and pops it afterwards, so every push must be matched by a pop. Brush
 * values come from CreateDynamicResourceSetter with a resource key, while sizes, padding and
 * corner radii are fixed numbers. Control templates are deferred: a function pointer to a builder
 * in MenuTemplateClosure or ContextMenuTemplateClosure is wrapped into the template content rather
 * than being run while the styles are built. The Create methods wrap the matching Populate method
 * around a new Styles instance.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml {
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Fills the given Styles with the Menu, menu bar item, MenuItem and submenu popup Border
        /// styles, in that insertion order. The parent stack opened at the next lines is balanced
        /// by the final pop before the name scope is set, so a new style must add its own push and
        /// pop pair.
        /// </summary>
        public static unsafe void PopulateMenuStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/Menu.axaml", styles);
            context.PushParent(styles);

            var menuStyle = new Style();
            context.PushParent(menuStyle);
            // Matches every Menu, the bar itself; a null first argument means no preceding
            // selector.
            menuStyle.Selector = Selectors.OfType(null, typeof(Menu));
            menuStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "BackgroundSecondaryBrush"));
            menuStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
            // Uniform 1 pixel border, 6 corner radius and 4 padding frame the whole bar.
            menuStyle.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(1d, 1d, 1d, 1d) });
            menuStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 6d, 6d) });
            menuStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(4d, 4d, 4d, 4d) });
            // FluentTheme fixes the bar at 32 high; this padding needs the bar to size to its items.
            menuStyle.Add(new Setter { Property = Avalonia.Layout.Layoutable.HeightProperty, Value = double.NaN });
            menuStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = CreateDeferredTemplate(&MenuTemplateClosure.BuildMenuTemplate, context) });
            context.PopParent();
            styles.Add(menuStyle);

            var menuBarItemStyle = new Style();
            context.PushParent(menuBarItemStyle);
            // "Menu > MenuItem": only items that are direct children of a Menu, so nested submenu
            // items are not matched by this style.
            menuBarItemStyle.Selector = Selectors.OfType(Selectors.Child(Selectors.OfType(null, typeof(Menu))), typeof(MenuItem));
            // A transparent brush: only the hover and open states below paint a visible header.
            menuBarItemStyle.Add(new Setter { Property = TemplatedControl.BackgroundProperty, Value = new ImmutableSolidColorBrush(Colors.Transparent) });
            menuBarItemStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            // Horizontal padding 10 and vertical 6 give each bar header its width around the text.
            menuBarItemStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(10d, 6d, 10d, 6d) });
            menuBarItemStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(4d, 4d, 4d, 4d) });
            menuBarItemStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = CreateDeferredTemplate(&MenuTemplateClosure.BuildMenuBarItemTemplate, context) });

            var headerHoverStyle = new Style();
            context.PushParent(headerHoverStyle);
            // The nested selector reads as "this item while hovered, then any descendant Border
            // named PART_Header". It depends on the template from BuildMenuBarItemTemplate containing a Border with
            // that name.
            headerHoverStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.Nesting(null), ":pointerover")), typeof(Border)), "PART_Header");
            // The nested hover and open styles are added after the base setters, so their
            // background replaces the transparent one while the state holds.
            headerHoverStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentSubtleBrush"));
            context.PopParent();
            menuBarItemStyle.Add(headerHoverStyle);

            var headerOpenStyle = new Style();
            context.PushParent(headerOpenStyle);
            // Same shape as the hover selector, but keyed to the open state so the header stays
            // highlighted while its submenu is shown.
            headerOpenStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Descendant(Selectors.Class(Selectors.Nesting(null), ":open")), typeof(Border)), "PART_Header");
            headerOpenStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentSubtlePressedBrush"));
            context.PopParent();
            menuBarItemStyle.Add(headerOpenStyle);

            // Nesting makes this apply to disabled bar items; opacity 0.5 halves their visibility
            // rather than recoloring them.
            var menuBarItemDisabledStyle = new Style { Selector = Selectors.Class(Selectors.Nesting(null), ":disabled") };
            menuBarItemDisabledStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.5 });
            menuBarItemStyle.Add(menuBarItemDisabledStyle);
            // This pop closes the bar item style, but the style itself is added to the collection
            // only after the MenuItem style further down.
            context.PopParent();

            var menuItemStyle = new Style();
            context.PushParent(menuItemStyle);
            // Matches every MenuItem, including top-level bar items and nested submenu rows.
            menuItemStyle.Selector = Selectors.OfType(null, typeof(MenuItem));
            menuItemStyle.Add(new Setter { Property = TemplatedControl.BackgroundProperty, Value = new ImmutableSolidColorBrush(Colors.Transparent) });
            menuItemStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
            menuItemStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(10d, 6d, 10d, 6d) });
            menuItemStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(4d, 4d, 4d, 4d) });

            // Built inline rather than through CreateDeferredTemplate, with both the setter and
            // the template on the parent stack while the deferred content factory is created; the
            // resulting template is still deferred in the same way.
            var templateSetter = new Setter();
            context.PushParent(templateSetter);
            templateSetter.Property = TemplatedControl.TemplateProperty;
            var menuItemTemplate = new ControlTemplate();
            context.PushParent(menuItemTemplate);
            // The builder is passed as a function pointer cast to nint, and the context serves as
            // the service provider the builder receives later.
            menuItemTemplate.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&MenuTemplateClosure.BuildMenuItemTemplate, context);
            context.PopParent();
            templateSetter.Value = menuItemTemplate;
            context.PopParent();
            menuItemStyle.Add(templateSetter);

            var rootHoverStyle = new Style();
            context.PushParent(rootHoverStyle);
            // "^:pointerover /template/ Border#PART_Root": only the hovered item's own row, not the
            // rows of its open submenu (its descendants). The template built by BuildMenuItemTemplate must contain
            // a Border with that name, or hovering shows no highlight.
            rootHoverStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":pointerover")), typeof(Border)), "PART_Root");
            rootHoverStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentSubtleBrush"));
            context.PopParent();
            menuItemStyle.Add(rootHoverStyle);

            // Same half-opacity rule as the bar item disabled style, but for every MenuItem.
            var menuItemDisabledStyle = new Style { Selector = Selectors.Class(Selectors.Nesting(null), ":disabled") };
            menuItemDisabledStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.5 });
            menuItemStyle.Add(menuItemDisabledStyle);
            context.PopParent();
            // Both this style and the bar item style match top-level items; setters they share
            // with equal values, such as padding and corner radius, give the same result whichever
            // applies.
            styles.Add(menuItemStyle);
            // After the MenuItem style, so that its template (BuildMenuBarItemTemplate) wins for the top items.
            styles.Add(menuBarItemStyle);

            var popupBorderStyle = new Style();
            context.PushParent(popupBorderStyle);
            // "MenuItem > Popup > Border": a Border that is a direct child of a Popup that is
            // itself a direct child of a MenuItem, which frames the submenu panel.
            popupBorderStyle.Selector = Selectors.OfType(Selectors.Child(Selectors.OfType(Selectors.Child(Selectors.OfType(null, typeof(MenuItem))), typeof(Popup))), typeof(Border));
            // The tertiary background, rather than the bar's secondary one, sets the dropdown
            // apart from the bar.
            popupBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "BackgroundTertiaryBrush"));
            popupBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BorderBrushProperty, "PrimaryBorderBrush"));
            popupBorderStyle.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(1d, 1d, 1d, 1d) });
            popupBorderStyle.Add(new Setter { Property = Border.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 6d, 6d) });
            popupBorderStyle.Add(new Setter { Property = Decorator.PaddingProperty, Value = new Thickness(4d, 4d, 4d, 4d) });
            context.PopParent();
            styles.Add(popupBorderStyle);
            // Pops the Styles root pushed at the start, leaving the parent stack empty.
            context.PopParent();

            // The name scope is attached only when the styles object is a StyledElement; otherwise
            // it is still completed below.
            if ((object)styles is StyledElement element) {
                NameScope.SetNameScope(element, context.AvaloniaNameScope);
            }
            // Completed last, after every style and template factory has been created.
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Convenience wrapper that returns a fresh Styles holding exactly what PopulateMenuStyles
        /// adds.
        /// </summary>
        public static Styles CreateMenuStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulateMenuStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Same pattern as PopulateMenuStyles, with one ContextMenu style under its own resource
        /// URI and its own balanced push and pop of the Styles root.
        /// </summary>
        public static unsafe void PopulateContextMenuStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ContextMenu.axaml", styles);
            context.PushParent(styles);

            var contextMenuStyle = new Style();
            context.PushParent(contextMenuStyle);
            contextMenuStyle.Selector = Selectors.OfType(null, typeof(ContextMenu));
            // Uses the same tertiary background, border brush, 1 pixel border, 6 corner radius and
            // 4 padding as the submenu popup Border, so both kinds of dropdown share one frame.
            contextMenuStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "BackgroundTertiaryBrush"));
            contextMenuStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
            contextMenuStyle.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(1d, 1d, 1d, 1d) });
            contextMenuStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 6d, 6d) });
            contextMenuStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(4d, 4d, 4d, 4d) });
            contextMenuStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = CreateDeferredTemplate(&ContextMenuTemplateClosure.BuildContextMenuTemplate, context) });
            context.PopParent();
            styles.Add(contextMenuStyle);
            context.PopParent();

            if ((object)styles is StyledElement element) {
                NameScope.SetNameScope(element, context.AvaloniaNameScope);
            }
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Convenience wrapper that returns a fresh Styles holding exactly what
        /// PopulateContextMenuStyles adds.
        /// </summary>
        public static Styles CreateContextMenuStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulateContextMenuStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Wraps a builder function pointer in a ControlTemplate whose content is a deferred
        /// factory; the pointer is stored together with the service provider, so the builder runs
        /// when the template content is produced rather than when this method is called.
        /// </summary>
        private static unsafe ControlTemplate CreateDeferredTemplate(delegate*<IServiceProvider, object> build, IServiceProvider serviceProvider)
        {
            return new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)build, serviceProvider) };
        }
    }
}
