#pragma warning disable 1591
namespace CompiledAvaloniaXaml {
    public partial class ControlStyleLoader {
        /// <summary>
        /// Fills root in place and returns nothing; each call appends four new Style objects, so
        /// calling it twice on one collection adds the same rules twice. The unsafe modifier is
        /// needed because the templates are referenced by taking the address of static methods as
        /// managed function pointers.
        /// </summary>
        public static unsafe void PopulateListBoxStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles root) {
            // The context gets the caller's serviceProvider, an array holding
            // SharedServices.Singleton, and a string naming the resource these styles belong to;
            // from here on it is the IServiceProvider or ITypeDescriptorContext handed to every
            // markup extension, converter and template factory in this method.
            global::XamlIlContext.Context<global::Avalonia.Styling.Styles> context =
                new global::XamlIlContext.Context<global::Avalonia.Styling.Styles>(serviceProvider,
                    new object[] { SharedServices.Singleton },
                    "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ListBox.axaml");
            // RootObject and IntermediateRoot both point at root before any value is provided, so
            // a provider that asks the context for its root gets the Styles collection being
            // filled.
            context.RootObject = root;
            context.IntermediateRoot = root;
            // root is the bottom of the parent stack and is popped only after the last style is
            // added, so every push in between lands above it and the stack is empty again before
            // the name scope is handled.
            context.PushParent(root);

            // ListBox
            global::Avalonia.Styling.Style listBoxStyle = new global::Avalonia.Styling.Style();
            // listBoxStyle stays the current parent while its setters are built, so the resource
            // lookups below run with this style as the innermost parent; it is popped right before
            // the style is added to root.
            context.PushParent(listBoxStyle);
            // OfType with no previous selector matches a control whose style key is exactly
            // ListBox; a subclass that reports its own style key is not matched.
            listBoxStyle.Selector =
                global::Avalonia.Styling.Selectors.OfType((global::Avalonia.Styling.Selector)null,
                    typeof(global::Avalonia.Controls.ListBox));

            // Setters whose value comes from a resource follow a fixed order: create the setter,
            // push it, set Property, set ProvideTargetProperty, call ProvideValue, clear
            // ProvideTargetProperty, store the value, pop, then add the setter to its style.
            // Keeping every push paired with a pop matters because each later provider sees
            // whatever is left on the parent stack.
            global::Avalonia.Styling.Setter borderThicknessSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(borderThicknessSetter);
            // Property is assigned before the value is provided, so the setter already names its
            // target while it is the innermost parent during the lookup.
            borderThicknessSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty;
            // The extension is built from the resource key alone. A dynamic resource reference
            // keeps following that key, so a control styled by this setter picks up a new value
            // when the resource it resolves to changes, for example on a theme switch.
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension borderThicknessResource =
                new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(
                    (object)("ListBoxBorderThemeThickness"));
            // Naming Setter.Value as the target property tells the extension that its result goes
            // into a setter rather than straight onto a control property, which decides what kind
            // of value it hands back.
            context.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
            object borderThicknessValue = borderThicknessResource.ProvideValue((global::System.IServiceProvider)context);
            // Cleared right after the call so the next provider does not see this setter's target;
            // each resource setter below sets and clears it around its own ProvideValue call.
            context.ProvideTargetProperty = null;
            borderThicknessSetter.Value = borderThicknessValue;
            // Popped before the setter is added, so listBoxStyle is again the innermost parent
            // when the next setter is built.
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add((global::Avalonia.Styling.SetterBase)borderThicknessSetter);

            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Disabled means no horizontal scrolling at all: the content is measured against
                // the viewport width, so wide items are clipped or wrap instead of scrolling
                // sideways.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty,
                Value = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled
            });
            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Auto shows the vertical scroll bar only while the content is taller than the
                // viewport.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty,
                Value = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Auto
            });
            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // With chaining on, a scroll that reaches the top or bottom of the list is passed
                // on to an enclosing scroll viewer instead of stopping there.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ScrollViewer.IsScrollChainingEnabledProperty,
                Value = true
            });
            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Inertia lets a touch or touchpad flick keep scrolling and slow down after
                // release.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ScrollViewer.IsScrollInertiaEnabledProperty,
                Value = true
            });

            // Same resource-setter order as the border thickness above, here for the font size
            // key.
            global::Avalonia.Styling.Setter fontSizeSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(fontSizeSetter);
            fontSizeSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty;
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension fontSizeResource =
                new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(
                    (object)("ControlContentThemeFontSize"));
            // Set and cleared around the call exactly as for the border thickness, so the font
            // size lookup also knows it fills a setter.
            context.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
            object fontSizeValue = fontSizeResource.ProvideValue((global::System.IServiceProvider)context);
            context.ProvideTargetProperty = null;
            fontSizeSetter.Value = fontSizeValue;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add((global::Avalonia.Styling.SetterBase)fontSizeSetter);

            ((global::Avalonia.Styling.StyleBase)listBoxStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Replaces the ListBox's whole visual template. A ListBox with the Segmented class
                // gets its template from the ListBox.Segmented style instead, since that style is
                // added later and its selector depends on a class.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate()
                {
                    // The address of BuildListBoxTemplate is cast to a function pointer taking an
                    // IServiceProvider and returning object, then to nint.
                    // DeferredTransformationFactoryV3 keeps it with the context and calls it each
                    // time the template is applied, so no visuals are created while the styles are
                    // built.
                    Content = (object)global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers
                        .DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                            (nint)(delegate*<global::System.IServiceProvider, object>)(&ListBoxTemplateClosure.BuildListBoxTemplate),
                            (global::System.IServiceProvider)context)
                }
            });
            // Pops listBoxStyle so root is again the innermost parent for the next top-level
            // style.
            context.PopParent();
            // The order of root.Add matters: among styles of the same kind, one added later takes
            // precedence where both set a property. For example, a ListBox with the Segmented
            // class matches this style and ListBox.Segmented, and its BorderThickness comes out as
            // 1 on each side, not the ListBoxBorderThemeThickness resource.
            root.Add((global::Avalonia.Styling.IStyle)listBoxStyle);

            // ListBoxItem:not(DateTimePickerPanel > ListBoxItem): the items of the DatePicker's and
            // TimePicker's flyout columns keep FluentTheme's item theme, which fits their narrow columns.
            global::Avalonia.Styling.Style itemStyle = new global::Avalonia.Styling.Style();
            context.PushParent(itemStyle);
            // Not takes the ListBoxItem selector as its base and excludes items matching
            // DateTimePickerPanel > ListBoxItem. Child tests only the direct logical parent, so an
            // item whose parent is a DateTimePickerPanel is skipped, while an item nested deeper
            // beneath such a panel still matches.
            itemStyle.Selector = global::Avalonia.Styling.Selectors.Not(
                global::Avalonia.Styling.Selectors.OfType((global::Avalonia.Styling.Selector)null,
                    typeof(global::Avalonia.Controls.ListBoxItem)),
                global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Child(
                    global::Avalonia.Styling.Selectors.OfType((global::Avalonia.Styling.Selector)null,
                        typeof(global::Avalonia.Controls.Primitives.DateTimePickerPanel))),
                    typeof(global::Avalonia.Controls.ListBoxItem)));
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // 6 on each corner; items that also carry the Segmented class get 4 from the
                // ListBoxItem.Segmented style.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                Value = new global::Avalonia.CornerRadius(6d, 6d, 6d, 6d)
            });

            // Same resource-setter order, here for the item's foreground brush; segmented items
            // set no Foreground of their own and so keep this one.
            global::Avalonia.Styling.Setter foregroundSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(foregroundSetter);
            foregroundSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension foregroundResource =
                new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(
                    (object)("PrimaryForegroundBrush"));
            context.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
            object foregroundValue = foregroundResource.ProvideValue((global::System.IServiceProvider)context);
            context.ProvideTargetProperty = null;
            foregroundSetter.Value = foregroundValue;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add((global::Avalonia.Styling.SetterBase)foregroundSetter);

            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Left 16, top 0, right 12, bottom 0. Vertical room comes from MinHeight 48 with
                // VerticalContentAlignment Center instead, so one line of content sits in the
                // middle of a 48-high item. ListBoxItem.Segmented sets no Padding, so its items
                // keep these values.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                Value = new global::Avalonia.Thickness(16d, 0d, 12d, 0d)
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Adds 5 above and below each item. Avalonia layout does not merge adjacent
                // margins, so in a stacking panel with no spacing two items are 10 apart and each
                // row takes at least 48 + 10 = 58.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.MarginProperty,
                Value = new global::Avalonia.Thickness(0d, 5d, 0d, 5d)
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Stretch lets the content take the full width left inside the padding.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
                Value = global::Avalonia.Layout.HorizontalAlignment.Stretch
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                Value = global::Avalonia.Layout.VerticalAlignment.Center
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // At least 120 wide; the ListBoxItem.Segmented style lowers this to 50 for
                // segmented items.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.MinWidthProperty,
                Value = 120d
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // At least 48 high; segmented items get 28 instead.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.MinHeightProperty,
                Value = 48d
            });

            // The template setter pushes both itself and the ControlTemplate. The template factory
            // is therefore created while the template is the innermost parent with the setter
            // directly below it, and the two pops then run in reverse order before the setter is
            // added.
            global::Avalonia.Styling.Setter itemTemplateSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(itemTemplateSetter);
            itemTemplateSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate itemTemplate =
                new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(itemTemplate);
            // BuildItemTemplate is passed the same way as the ListBox template and is called
            // whenever an item applies this template.
            itemTemplate.Content = (object)global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers
                .DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)(&ListBoxTemplateClosure.BuildItemTemplate),
                    (global::System.IServiceProvider)context);
            context.PopParent();
            // The value is stored only after the template has been popped, so the stack is back to
            // setter over itemStyle when the setter itself is popped.
            itemTemplateSetter.Value = itemTemplate;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add((global::Avalonia.Styling.SetterBase)itemTemplateSetter);

            // Nesting with :disabled matches the same item while it is disabled. Opacity
            // multiplies down the visual tree, so a disabled selected item whose PART_Background
            // is at 0.8 shows that background at 0.5 × 0.8 = 0.4.
            global::Avalonia.Styling.Style itemDisabledStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Class(
                    global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":disabled")
            };
            ((global::Avalonia.Styling.StyleBase)itemDisabledStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 0.5
            });
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add((global::Avalonia.Styling.IStyle)itemDisabledStyle);

            // Everything under this style applies only while the pointer is over the item; its two
            // child styles target named parts inside the item's template rather than the item
            // itself.
            global::Avalonia.Styling.Style itemPointerOverStyle = new global::Avalonia.Styling.Style();
            context.PushParent(itemPointerOverStyle);
            itemPointerOverStyle.Selector = global::Avalonia.Styling.Selectors.Class(
                global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":pointerover");
            // Template(Nesting) crosses into the item's own template, and the part must be a Grid
            // named PART_Background. A part with that name but another type is not matched and
            // gets no opacity from here. On hover the background drops to 0.3.
            global::Avalonia.Styling.Style pointerOverBackgroundStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Grid)), "PART_Background")
            };
            ((global::Avalonia.Styling.StyleBase)pointerOverBackgroundStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 0.3
            });
            ((global::Avalonia.Styling.StyleBase)itemPointerOverStyle).Add((global::Avalonia.Styling.IStyle)pointerOverBackgroundStyle);

            // Shows the Rectangle named SelectionIndicator while hovering, at reduced height.
            global::Avalonia.Styling.Style pointerOverIndicatorStyle = new global::Avalonia.Styling.Style();
            context.PushParent(pointerOverIndicatorStyle);
            pointerOverIndicatorStyle.Selector = global::Avalonia.Styling.Selectors.Name(
                global::Avalonia.Styling.Selectors.OfType(
                    global::Avalonia.Styling.Selectors.Template(
                        global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                    typeof(global::Avalonia.Controls.Shapes.Rectangle)), "SelectionIndicator");
            ((global::Avalonia.Styling.StyleBase)pointerOverIndicatorStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.IsVisibleProperty,
                Value = true
            });
            global::Avalonia.Styling.Setter pointerOverTransformSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(pointerOverTransformSetter);
            pointerOverTransformSetter.Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.RenderTransformProperty;
            // TransformConverter parses the transform text with the invariant culture, so the
            // decimal point in 0.7 reads the same under any user locale. scaleY(0.7) scales around
            // RenderTransformOrigin, the center by default: a 20-high indicator draws 14 high
            // around the same middle line.
            pointerOverTransformSetter.Value = (global::Avalonia.Media.ITransform)new global::Avalonia.Media.TransformConverter()
                .ConvertFrom((global::System.ComponentModel.ITypeDescriptorContext)context,
                    global::System.Globalization.CultureInfo.InvariantCulture, "scaleY(0.7)");
            // Pops the transform setter, then the indicator style and then the pointerover style,
            // the reverse of the order they were pushed.
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)pointerOverIndicatorStyle).Add((global::Avalonia.Styling.SetterBase)pointerOverTransformSetter);
            // The indicator style comes off before it is added to the pointerover style.
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemPointerOverStyle).Add((global::Avalonia.Styling.IStyle)pointerOverIndicatorStyle);
            // The pointerover style comes off before it is added to itemStyle, leaving itemStyle
            // as the innermost parent.
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add((global::Avalonia.Styling.IStyle)itemPointerOverStyle);

            // Styles for the selected state, added to itemStyle after the pointerover group. Where
            // both set the same property on the same part, the selected value wins.
            global::Avalonia.Styling.Style itemSelectedStyle = new global::Avalonia.Styling.Style();
            context.PushParent(itemSelectedStyle);
            itemSelectedStyle.Selector = global::Avalonia.Styling.Selectors.Class(
                global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":selected");

            // Selected items show the indicator at full height, scaleY(1), which overrides the 0.7
            // from hover.
            global::Avalonia.Styling.Style selectedIndicatorStyle = new global::Avalonia.Styling.Style();
            context.PushParent(selectedIndicatorStyle);
            selectedIndicatorStyle.Selector = global::Avalonia.Styling.Selectors.Name(
                global::Avalonia.Styling.Selectors.OfType(
                    global::Avalonia.Styling.Selectors.Template(
                        global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                    typeof(global::Avalonia.Controls.Shapes.Rectangle)), "SelectionIndicator");
            ((global::Avalonia.Styling.StyleBase)selectedIndicatorStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.IsVisibleProperty,
                Value = true
            });
            global::Avalonia.Styling.Setter selectedTransformSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(selectedTransformSetter);
            selectedTransformSetter.Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.RenderTransformProperty;
            selectedTransformSetter.Value = (global::Avalonia.Media.ITransform)new global::Avalonia.Media.TransformConverter()
                .ConvertFrom((global::System.ComponentModel.ITypeDescriptorContext)context,
                    global::System.Globalization.CultureInfo.InvariantCulture, "scaleY(1)");
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)selectedIndicatorStyle).Add((global::Avalonia.Styling.SetterBase)selectedTransformSetter);
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedIndicatorStyle);

            // :pointerover sits before /template/, so it tests the item, not the rectangle: this
            // matches only a selected item that is also under the pointer. Added after the plain
            // selected rule, it wins there. A 20-high indicator then draws 14 on hover, 20 when
            // selected and 30 when selected and hovered.
            global::Avalonia.Styling.Style selectedPointerOverIndicatorStyle = new global::Avalonia.Styling.Style();
            context.PushParent(selectedPointerOverIndicatorStyle);
            selectedPointerOverIndicatorStyle.Selector = global::Avalonia.Styling.Selectors.Name(
                global::Avalonia.Styling.Selectors.OfType(
                    global::Avalonia.Styling.Selectors.Template(
                        global::Avalonia.Styling.Selectors.Class(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null),
                            ":pointerover")),
                    typeof(global::Avalonia.Controls.Shapes.Rectangle)), "SelectionIndicator");
            ((global::Avalonia.Styling.StyleBase)selectedPointerOverIndicatorStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.IsVisibleProperty,
                Value = true
            });
            global::Avalonia.Styling.Setter selectedPointerOverTransformSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(selectedPointerOverTransformSetter);
            selectedPointerOverTransformSetter.Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.RenderTransformProperty;
            selectedPointerOverTransformSetter.Value = (global::Avalonia.Media.ITransform)new global::Avalonia.Media.TransformConverter()
                .ConvertFrom((global::System.ComponentModel.ITypeDescriptorContext)context,
                    global::System.Globalization.CultureInfo.InvariantCulture, "scaleY(1.5)");
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)selectedPointerOverIndicatorStyle).Add((global::Avalonia.Styling.SetterBase)selectedPointerOverTransformSetter);
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedPointerOverIndicatorStyle);

            // Selected background opacity 0.8, added after the hover rule, so a selected item
            // under the pointer keeps 0.8 instead of 0.3.
            global::Avalonia.Styling.Style selectedBackgroundStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Grid)), "PART_Background")
            };
            ((global::Avalonia.Styling.StyleBase)selectedBackgroundStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 0.8
            });
            ((global::Avalonia.Styling.StyleBase)itemSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedBackgroundStyle);
            // Pops itemSelectedStyle before it is added to itemStyle.
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)itemStyle).Add((global::Avalonia.Styling.IStyle)itemSelectedStyle);
            // Pops itemStyle, leaving only root on the stack.
            context.PopParent();
            // Added after the ListBox style and before the two Segmented styles, which override
            // parts of it for items with the Segmented class.
            root.Add((global::Avalonia.Styling.IStyle)itemStyle);

            // ListBox.Segmented
            global::Avalonia.Styling.Style segmentedListStyle = new global::Avalonia.Styling.Style();
            context.PushParent(segmentedListStyle);
            // Class on top of OfType matches a ListBox that has Segmented in its Classes; adding
            // or removing the class at runtime turns the style on or off for that control.
            segmentedListStyle.Selector = global::Avalonia.Styling.Selectors.Class(
                global::Avalonia.Styling.Selectors.OfType((global::Avalonia.Styling.Selector)null,
                    typeof(global::Avalonia.Controls.ListBox)), "Segmented");
            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // 1 on each side, replacing the ListBoxBorderThemeThickness resource from the base
                // ListBox style.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
                Value = new global::Avalonia.Thickness(1d, 1d, 1d, 1d)
            });
            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // 6 on each corner; the base ListBox style sets no CornerRadius.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                Value = new global::Avalonia.CornerRadius(6d, 6d, 6d, 6d)
            });
            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                Value = new global::Avalonia.Thickness(0d, 0d, 0d, 0d)
            });

            // Same resource-setter order for the border brush key; the base ListBox style sets no
            // border brush.
            global::Avalonia.Styling.Setter borderBrushSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(borderBrushSetter);
            borderBrushSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
            global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension borderBrushResource =
                new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension(
                    (object)("PrimaryBorderBrush"));
            context.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
            object borderBrushValue = borderBrushResource.ProvideValue((global::System.IServiceProvider)context);
            context.ProvideTargetProperty = null;
            borderBrushSetter.Value = borderBrushValue;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add((global::Avalonia.Styling.SetterBase)borderBrushSetter);

            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Replaces the ListBox's items panel; the ItemsPanelTemplate calls
                // BuildSegmentedItemsPanel when the list creates the panel that hosts its items.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ItemsControl.ItemsPanelProperty,
                Value = new global::Avalonia.Markup.Xaml.Templates.ItemsPanelTemplate()
                {
                    Content = (object)global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers
                        .DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                            (nint)(delegate*<global::System.IServiceProvider, object>)(&ListBoxTemplateClosure.BuildSegmentedItemsPanel),
                            (global::System.IServiceProvider)context)
                }
            });
            ((global::Avalonia.Styling.StyleBase)segmentedListStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // The segmented template, which takes precedence over the base ListBox template
                // for these lists.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate()
                {
                    Content = (object)global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers
                        .DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                            (nint)(delegate*<global::System.IServiceProvider, object>)(&ListBoxTemplateClosure.BuildSegmentedListBoxTemplate),
                            (global::System.IServiceProvider)context)
                }
            });
            context.PopParent();
            // Added after the general item style, so segmented lists are styled before the
            // segmented item rules.
            root.Add((global::Avalonia.Styling.IStyle)segmentedListStyle);

            // ListBoxItem.Segmented
            global::Avalonia.Styling.Style segmentedItemStyle = new global::Avalonia.Styling.Style();
            context.PushParent(segmentedItemStyle);
            // Matches items that carry the Segmented class themselves. Nothing in the
            // ListBox.Segmented style above puts that class on items, so a segmented list's items
            // get these rules only if they have the class.
            segmentedItemStyle.Selector = global::Avalonia.Styling.Selectors.Class(
                global::Avalonia.Styling.Selectors.OfType((global::Avalonia.Styling.Selector)null,
                    typeof(global::Avalonia.Controls.ListBoxItem)), "Segmented");
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // 28 and, below, 50 replace the 48 and 120 of the general item style, which still
                // matches these items. A segmented item is therefore at least 50 × 28 and still
                // gets 16/12 horizontal padding and a 5 top and bottom margin from the general
                // style.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.MinHeightProperty,
                Value = 28d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.MinWidthProperty,
                Value = 50d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Centers the item within the height its panel gives it.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty,
                Value = global::Avalonia.Layout.VerticalAlignment.Center
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Centers the content within the item.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                Value = global::Avalonia.Layout.VerticalAlignment.Center
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // Transparent, so nothing is drawn. The brush is still non-null, which
                // gives the 80 ms background transition a start value to animate from.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty,
                Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(global::Avalonia.Media.Colors.Transparent)
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add(new global::Avalonia.Styling.Setter()
            {
                // 4 on each corner instead of the general item's 6.
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                Value = new global::Avalonia.CornerRadius(4d, 4d, 4d, 4d)
            });

            // Both transitions go into one Transitions collection assigned as this setter's value,
            // so animated changes apply only on items this style matches.
            global::Avalonia.Styling.Setter transitionsSetter = new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Animation.Animatable.TransitionsProperty
            };
            global::Avalonia.Animation.Transitions transitions = new global::Avalonia.Animation.Transitions();
            global::Avalonia.Animation.BrushTransition foregroundTransition = new global::Avalonia.Animation.BrushTransition();
            // Foreground changes animate over 250 ms with an exponential ease-out: most of the
            // change happens early and the end slows down.
            foregroundTransition.Duration = global::System.TimeSpan.FromMilliseconds(250);
            foregroundTransition.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            // Easing.Parse turns the easing name into an easing instance; the name has to match an
            // easing type known to Parse.
            foregroundTransition.Easing = global::Avalonia.Animation.Easings.Easing.Parse("ExponentialEaseOut");
            transitions.Add((global::Avalonia.Animation.ITransition)foregroundTransition);
            global::Avalonia.Animation.BrushTransition backgroundTransition = new global::Avalonia.Animation.BrushTransition();
            // Background changes take 80 ms. No Easing is assigned, so the transition's default
            // easing applies.
            backgroundTransition.Duration = global::System.TimeSpan.FromMilliseconds(80);
            backgroundTransition.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            transitions.Add((global::Avalonia.Animation.ITransition)backgroundTransition);
            transitionsSetter.Value = transitions;
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add((global::Avalonia.Styling.SetterBase)transitionsSetter);

            // Same push order as the general item template: setter, then template, popped in
            // reverse. This template replaces the general one for segmented items.
            global::Avalonia.Styling.Setter segmentedTemplateSetter = new global::Avalonia.Styling.Setter();
            context.PushParent(segmentedTemplateSetter);
            segmentedTemplateSetter.Property =
                (global::Avalonia.AvaloniaProperty)global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            global::Avalonia.Markup.Xaml.Templates.ControlTemplate segmentedTemplate =
                new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(segmentedTemplate);
            segmentedTemplate.Content = (object)global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers
                .DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                    (nint)(delegate*<global::System.IServiceProvider, object>)(&ListBoxTemplateClosure.BuildSegmentedItemTemplate),
                    (global::System.IServiceProvider)context);
            context.PopParent();
            segmentedTemplateSetter.Value = segmentedTemplate;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add((global::Avalonia.Styling.SetterBase)segmentedTemplateSetter);

            // Disabled segmented items are drawn at half opacity, including every part of their
            // template.
            global::Avalonia.Styling.Style segmentedDisabledStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Class(
                    global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":disabled")
            };
            ((global::Avalonia.Styling.StyleBase)segmentedDisabledStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 0.5
            });
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add((global::Avalonia.Styling.IStyle)segmentedDisabledStyle);

            // This state style and the others below are not pushed onto the context, since nothing
            // inside them provides a value through it.
            global::Avalonia.Styling.Style segmentedPointerOverStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Class(
                    global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":pointerover")
            };
            // On hover, PART_Background goes to 0.8. Here it must be a Border, so the general
            // item's hover rule, which looks for a Grid with that name, does not match it.
            global::Avalonia.Styling.Style pointerOverSegmentBackgroundStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Border)), "PART_Background")
            };
            ((global::Avalonia.Styling.StyleBase)pointerOverSegmentBackgroundStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 0.8
            });
            ((global::Avalonia.Styling.StyleBase)segmentedPointerOverStyle).Add((global::Avalonia.Styling.IStyle)pointerOverSegmentBackgroundStyle);
            // Hover also shows PART_SelectedBorder 8 wide at full opacity.
            global::Avalonia.Styling.Style pointerOverSelectedBorderStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Border)), "PART_SelectedBorder")
            };
            ((global::Avalonia.Styling.StyleBase)pointerOverSelectedBorderStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.WidthProperty,
                Value = 8d
            });
            ((global::Avalonia.Styling.StyleBase)pointerOverSelectedBorderStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 1d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedPointerOverStyle).Add((global::Avalonia.Styling.IStyle)pointerOverSelectedBorderStyle);
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add((global::Avalonia.Styling.IStyle)segmentedPointerOverStyle);

            // The selected group is added after the hover group, so where both match a selected,
            // hovered item takes the selected values.
            global::Avalonia.Styling.Style segmentedSelectedStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Class(
                    global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), ":selected")
            };
            // A selected item's PART_SelectedBorder is 20 wide and fully opaque.
            global::Avalonia.Styling.Style selectedSelectedBorderStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Border)), "PART_SelectedBorder")
            };
            ((global::Avalonia.Styling.StyleBase)selectedSelectedBorderStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.WidthProperty,
                Value = 20d
            });
            ((global::Avalonia.Styling.StyleBase)selectedSelectedBorderStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 1d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedSelectedBorderStyle);

            // PART_Background goes to full opacity when selected, overriding the 0.8 from hover.
            global::Avalonia.Styling.Style selectedSegmentBackgroundStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Border)), "PART_Background")
            };
            ((global::Avalonia.Styling.StyleBase)selectedSegmentBackgroundStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 1d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedSegmentBackgroundStyle);

            // PART_Border, another Border part, is also fully opaque while selected.
            global::Avalonia.Styling.Style selectedBorderStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)),
                        typeof(global::Avalonia.Controls.Border)), "PART_Border")
            };
            ((global::Avalonia.Styling.StyleBase)selectedBorderStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Visual.OpacityProperty,
                Value = 1d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedBorderStyle);

            // :pressed before /template/ means the item must be pressed; the selected border
            // narrows to 14.
            global::Avalonia.Styling.Style selectedPressedStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Class(
                                global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null),
                                ":pressed")),
                        typeof(global::Avalonia.Controls.Border)), "PART_SelectedBorder")
            };
            ((global::Avalonia.Styling.StyleBase)selectedPressedStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.WidthProperty,
                Value = 14d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedPressedStyle);

            // Selected and hovered gives 28. Added after the pressed rule, so when both match, for
            // example while pressing with the pointer over the item, 28 applies. Widths traced:
            // unselected hovered 8, selected 20, selected hovered 28, selected pressed with the
            // pointer elsewhere 14.
            global::Avalonia.Styling.Style selectedPointerOverStyle = new global::Avalonia.Styling.Style()
            {
                Selector = global::Avalonia.Styling.Selectors.Name(
                    global::Avalonia.Styling.Selectors.OfType(
                        global::Avalonia.Styling.Selectors.Template(
                            global::Avalonia.Styling.Selectors.Class(
                                global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null),
                                ":pointerover")),
                        typeof(global::Avalonia.Controls.Border)), "PART_SelectedBorder")
            };
            ((global::Avalonia.Styling.StyleBase)selectedPointerOverStyle).Add(new global::Avalonia.Styling.Setter()
            {
                Property = (global::Avalonia.AvaloniaProperty)global::Avalonia.Layout.Layoutable.WidthProperty,
                Value = 28d
            });
            ((global::Avalonia.Styling.StyleBase)segmentedSelectedStyle).Add((global::Avalonia.Styling.IStyle)selectedPointerOverStyle);
            ((global::Avalonia.Styling.StyleBase)segmentedItemStyle).Add((global::Avalonia.Styling.IStyle)segmentedSelectedStyle);
            // Pops segmentedItemStyle before adding it, so root is the only entry left.
            context.PopParent();
            root.Add((global::Avalonia.Styling.IStyle)segmentedItemStyle);
            // Pops root, the last entry, which empties the parent stack.
            context.PopParent();

            // The context's name scope is attached to root only when root is a StyledElement, the
            // type that can hold an attached NameScope; the scope is completed either way.
            global::Avalonia.StyledElement styledRoot;
            if ((styledRoot = (object)root as global::Avalonia.StyledElement) != null) {
                global::Avalonia.Controls.NameScope.SetNameScope(styledRoot, context.AvaloniaNameScope);
            }
            // Runs last, after every style and setter has been built, so the scope is marked
            // complete only once all of them are in place.
            context.AvaloniaNameScope.Complete();
        }
    }
}
#pragma warning restore 1591
