/*
 * Builds two Avalonia style collections in code, one for ComboBox and one for Slider, and fills a
 * caller's Styles object with them. Each Populate method creates a context, pushes the target onto
 * that context's parent stack and builds every Style, Setter and template in a fixed sequence. It
 * pushes and pops the context around any value that is produced from the context, then adds the
 * Style to the target. When all styles are in place it pops the target, attaches the context's
 * name scope if the target is a StyledElement, and completes that scope. Template content is not
 * built here: each ControlTemplate holds a deferred factory that points at a static builder
 * method. The Create methods wrap the Populate methods around a new, empty Styles.
 */
namespace CompiledAvaloniaXaml
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Appends five ComboBox styles to target, in this sequence: a base style for every
        /// ComboBox, then four state styles that reach into its template. The order matters,
        /// because later styles in a collection override earlier ones for the same property.
        /// </summary>
        private static unsafe void PopulateComboBoxStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles target)
        {
            // The context receives the service provider, the shared services, the style resource
            // address and target as the root object. Every later push, pop, ProvideValue and
            // ConvertFrom call in this method works on this one context.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ComboBox.axaml", target);
            // Target stays at the bottom of the parent stack until the final pop below. Every push
            // in between is matched by a pop, so the stack is back to empty before the name scope
            // step.
            context.PushParent(target);

            var style_1 = new global::Avalonia.Styling.Style();
            context.PushParent(style_1);
            // A null previous selector starts the chain, so this style matches every ComboBox with
            // no class or state condition.
            style_1.Selector = global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.ComboBox));
            var style_1_setter_0 = new global::Avalonia.Styling.Setter();
            style_1_setter_0.Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty;
            // Thickness takes (left, top, right, bottom), so the content gets 12 on the left, 5 on
            // top, nothing on the right and 7 at the bottom.
            style_1_setter_0.Value = new global::Avalonia.Thickness(12, 5, 0, 7);
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_0);
            var style_1_setter_1 = new global::Avalonia.Styling.Setter();
            style_1_setter_1.Property = global::Avalonia.Controls.Control.FocusAdornerProperty;
            // A null focus adorner means no focus visual is drawn around the ComboBox when it gets
            // keyboard focus.
            style_1_setter_1.Value = null;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_1);
            var style_1_setter_2 = new global::Avalonia.Styling.Setter();
            style_1_setter_2.Property = global::Avalonia.Controls.ComboBox.MaxDropDownHeightProperty;
            // Caps the height of the open drop-down at 504 device-independent pixels; a longer
            // item list has to scroll.
            style_1_setter_2.Value = 504d;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_2);
            var style_1_setter_3 = new global::Avalonia.Styling.Setter();
            // The setter is pushed before the markup extension runs, so that ProvideValue sees
            // which setter it is producing a value for.
            context.PushParent(style_1_setter_3);
            var style_1_setter_3_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_1_setter_3_value.ResourceKey = "PrimaryForegroundBrush";
            style_1_setter_3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            // Setter.Value is named as the target property only for the duration of this
            // ProvideValue call. Clearing it right after stops the next setter from seeing a stale
            // target.
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            // A dynamic resource yields a value that follows whatever resource currently has this
            // key. Replacing that resource later restyles every matching ComboBox without
            // rebuilding these styles.
            style_1_setter_3.Value = style_1_setter_3_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_3);
            var style_1_setter_4 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_1_setter_4);
            var style_1_setter_4_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_1_setter_4_value.ResourceKey = "PrimaryBackgroundBrush";
            // Uses the same pattern as the foreground: push the setter, set the target property,
            // call ProvideValue, clear it and pop. Here it produces the background from its own
            // resource key.
            style_1_setter_4.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            style_1_setter_4.Value = style_1_setter_4_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_4);
            var style_1_setter_5 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_1_setter_5);
            var style_1_setter_5_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_1_setter_5_value.ResourceKey = "PrimaryBorderBrush";
            style_1_setter_5.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            style_1_setter_5.Value = style_1_setter_5_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_5);
            var style_1_setter_6 = new global::Avalonia.Styling.Setter();
            style_1_setter_6.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty;
            // Gives a uniform one-unit border on all four sides. The border brush comes from the
            // dynamic resource just above.
            style_1_setter_6.Value = new global::Avalonia.Thickness(1, 1, 1, 1);
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_6);
            var style_1_setter_7 = new global::Avalonia.Styling.Setter();
            style_1_setter_7.Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty;
            style_1_setter_7.Value = new global::Avalonia.CornerRadius(6, 6, 6, 6);
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_7);
            var style_1_setter_8 = new global::Avalonia.Styling.Setter();
            // These are ScrollViewer attached properties set on the ComboBox itself: horizontal
            // scrolling is switched off, and vertical scrollbars appear only when needed.
            style_1_setter_8.Property = global::Avalonia.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty;
            style_1_setter_8.Value = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_8);
            var style_1_setter_9 = new global::Avalonia.Styling.Setter();
            style_1_setter_9.Property = global::Avalonia.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty;
            style_1_setter_9.Value = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Auto;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_9);
            var style_1_setter_10 = new global::Avalonia.Styling.Setter();
            // MinHeight keeps the control at least 32 units tall even when the selected item's
            // content is shorter.
            style_1_setter_10.Property = global::Avalonia.Layout.Layoutable.MinHeightProperty;
            style_1_setter_10.Value = 32d;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_10);
            var style_1_setter_11 = new global::Avalonia.Styling.Setter();
            // The content-alignment pair places the selected item inside the box. The alignment
            // pair further down places the ComboBox itself within its parent.
            style_1_setter_11.Property = global::Avalonia.Controls.ComboBox.HorizontalContentAlignmentProperty;
            style_1_setter_11.Value = global::Avalonia.Layout.HorizontalAlignment.Left;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_11);
            var style_1_setter_12 = new global::Avalonia.Styling.Setter();
            style_1_setter_12.Property = global::Avalonia.Controls.ComboBox.VerticalContentAlignmentProperty;
            style_1_setter_12.Value = global::Avalonia.Layout.VerticalAlignment.Center;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_12);
            var style_1_setter_13 = new global::Avalonia.Styling.Setter();
            style_1_setter_13.Property = global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty;
            style_1_setter_13.Value = global::Avalonia.Layout.HorizontalAlignment.Left;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_13);
            var style_1_setter_14 = new global::Avalonia.Styling.Setter();
            style_1_setter_14.Property = global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty;
            style_1_setter_14.Value = global::Avalonia.Layout.VerticalAlignment.Top;
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_14);
            var style_1_setter_15 = new global::Avalonia.Styling.Setter();
            style_1_setter_15.Property = global::Avalonia.Controls.ComboBox.PlaceholderForegroundProperty;
            // The placeholder foreground is a fixed colour given as a packed integer, not a
            // resource key. Unlike the brushes above, it does not change when resources change.
            style_1_setter_15.Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4287137928);
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_15);
            var style_1_setter_16 = new global::Avalonia.Styling.Setter();
            // The nesting order is setter, then ControlTemplate, then factory. The pops run in
            // reverse, so the stack holds exactly style_1 again before the setter is added.
            context.PushParent(style_1_setter_16);
            style_1_setter_16.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var style_1_setter_16_value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(style_1_setter_16_value);
            // The content is a factory, not a built control tree. The unsafe function pointer to
            // the static builder is passed as an nint together with the context, and the builder
            // runs only when a ComboBox applies the template.
            style_1_setter_16_value.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&ComboBoxTemplateClosure.BuildComboBoxTemplate), context);
            context.PopParent();
            style_1_setter_16.Value = style_1_setter_16_value;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_16);
            // Pops style_1 before adding it, so target is again the top of the stack when the next
            // styles are built.
            context.PopParent();
            target.Add(style_1);

            var style_2 = new global::Avalonia.Styling.Style();
            // Read from the innermost call outward: ComboBox, in state :pointerover, then inside
            // its template, a Border named Path_Background. While the pointer is over the box,
            // that Border drops to 0.3 opacity.
            style_2.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.ComboBox)), ":pointerover")), typeof(global::Avalonia.Controls.Border)), "Path_Background");
            var style_2_setter_0 = new global::Avalonia.Styling.Setter();
            style_2_setter_0.Property = global::Avalonia.Visual.OpacityProperty;
            style_2_setter_0.Value = 0.3d;
            ((global::Avalonia.Styling.StyleBase)style_2).Add(style_2_setter_0);
            target.Add(style_2);
            var style_3 = new global::Avalonia.Styling.Style();
            // This style comes after the pointerover style, and a press normally happens with the
            // pointer over the control. In that case both styles match, and the later one wins:
            // opacity 1, not 0.3.
            style_3.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.ComboBox)), ":pressed")), typeof(global::Avalonia.Controls.Border)), "Path_Background");
            var style_3_setter_0 = new global::Avalonia.Styling.Setter();
            style_3_setter_0.Property = global::Avalonia.Visual.OpacityProperty;
            style_3_setter_0.Value = 1d;
            ((global::Avalonia.Styling.StyleBase)style_3).Add(style_3_setter_0);
            target.Add(style_3);
            var style_4 = new global::Avalonia.Styling.Style();
            // Matches the Border named PATH_Cross in the template while the ComboBox is pressed.
            // No parent is pushed because the value is a plain Thickness built directly.
            style_4.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.ComboBox)), ":pressed")), typeof(global::Avalonia.Controls.Border)), "PATH_Cross");
            var style_4_setter_0 = new global::Avalonia.Styling.Setter();
            style_4_setter_0.Property = global::Avalonia.Layout.Layoutable.MarginProperty;
            style_4_setter_0.Value = new global::Avalonia.Thickness(0, 4, 12, 0);
            ((global::Avalonia.Styling.StyleBase)style_4).Add(style_4_setter_0);
            target.Add(style_4);
            var style_5 = new global::Avalonia.Styling.Style();
            context.PushParent(style_5);
            // While the drop-down is open, PATH_Cross is rotated and given a margin. The parent is
            // pushed here because the converter below reads the context.
            style_5.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.ComboBox)), ":dropdownopen")), typeof(global::Avalonia.Controls.Border)), "PATH_Cross");
            var style_5_setter_0 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_5_setter_0);
            var style_5_setter_0_value = new global::Avalonia.Media.TransformConverter();
            style_5_setter_0.Property = global::Avalonia.Visual.RenderTransformProperty;
            // TransformConverter parses the transform text with the invariant culture and gets the
            // context as its descriptor context. The result is cast to ITransform, a rotation of
            // 135 degrees.
            style_5_setter_0.Value = (global::Avalonia.Media.ITransform?)style_5_setter_0_value.ConvertFrom((global::System.ComponentModel.ITypeDescriptorContext)context, global::System.Globalization.CultureInfo.InvariantCulture, "rotate(135deg)");
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_5).Add(style_5_setter_0);
            var style_5_setter_1 = new global::Avalonia.Styling.Setter();
            style_5_setter_1.Property = global::Avalonia.Layout.Layoutable.MarginProperty;
            // The margin equals the one in the pressed style, so PATH_Cross sits at the same
            // offset whether the box is pressed, open or both.
            style_5_setter_1.Value = new global::Avalonia.Thickness(0, 4, 12, 0);
            ((global::Avalonia.Styling.StyleBase)style_5).Add(style_5_setter_1);
            context.PopParent();
            target.Add(style_5);

            // The last pop removes target itself, which balances the push at the start of the
            // method.
            context.PopParent();
            // The name scope is attached only when target is a StyledElement; for any other target
            // the scope is completed without being attached.
            if ((object)target is global::Avalonia.StyledElement targetStyledElement)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(targetStyledElement, context.AvaloniaNameScope);
            }
            // Completing the scope marks that no further names will be registered in it. It runs
            // after every style has been added.
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Returns a new Styles object that holds exactly the ComboBox styles. Each call builds a
        /// separate set.
        /// </summary>
        internal static global::Avalonia.Styling.Styles CreateComboBoxStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new global::Avalonia.Styling.Styles();
            PopulateComboBoxStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Appends nine Slider styles to target. The first two replace the Slider template, the
        /// third adds an animation, and the rest restyle named template parts by state or restyle
        /// the repeat buttons. The same later-wins rule applies to how these are ordered.
        /// </summary>
        public static unsafe void PopulateSliderStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles target)
        {
            // Uses the same context setup as the ComboBox method but with the slider style
            // resource address. This context is not shared with any other Populate call.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/Slider.axaml", target);
            context.PushParent(target);

            var style_1 = new global::Avalonia.Styling.Style();
            context.PushParent(style_1);
            // :horizontal, as FluentTheme's own Slider template has it, so that this template wins over Fluent's.
            style_1.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), ":horizontal");
            var style_1_setter_0 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_1_setter_0);
            style_1_setter_0.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var style_1_setter_0_value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(style_1_setter_0_value);
            // The horizontal Slider template is also deferred: BuildSliderTemplate runs when a
            // matching Slider is templated, not while the styles are loaded.
            style_1_setter_0_value.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&SliderTemplateClosure.BuildSliderTemplate), context);
            context.PopParent();
            style_1_setter_0.Value = style_1_setter_0_value;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_1).Add(style_1_setter_0);
            context.PopParent();
            target.Add(style_1);
            var style_2 = new global::Avalonia.Styling.Style();
            context.PushParent(style_2);
            // "Number" has no leading colon, so it is a style class set on the Slider, not a
            // pseudo-class. A horizontal Slider with this class matches both template styles, and
            // this later one wins, so it gets the number template.
            style_2.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), "Number");
            var style_2_setter_0 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_2_setter_0);
            style_2_setter_0.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var style_2_setter_0_value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(style_2_setter_0_value);
            style_2_setter_0_value.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&SliderTemplateClosure.BuildNumberSliderTemplate), context);
            context.PopParent();
            style_2_setter_0.Value = style_2_setter_0_value;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_2).Add(style_2_setter_0);
            context.PopParent();
            target.Add(style_2);

            var style_3 = new global::Avalonia.Styling.Style();
            // Matches a Border named PART_Thumb_Border anywhere below any Slider, whatever the
            // Slider's state, so the transition is present in every state.
            style_3.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider))), typeof(global::Avalonia.Controls.Border)), "PART_Thumb_Border");
            var style_3_setter_0 = new global::Avalonia.Styling.Setter();
            var style_3_setter_0_value = new global::Avalonia.Animation.Transitions();
            style_3_setter_0.Property = global::Avalonia.Animation.Animatable.TransitionsProperty;
            style_3_setter_0.Value = style_3_setter_0_value;
            // The transition animates only BorderThickness. This is the property that the
            // pointerover and pressed styles below change, so every change between 3 and 6
            // animates, in either direction.
            var transitions_0 = new global::Avalonia.Animation.ThicknessTransition();
            transitions_0.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
            // BackEaseOut moves slightly past the new value before settling on it, which gives the
            // thumb border a small overshoot.
            var transitions_0_value = new global::Avalonia.Animation.Easings.BackEaseOut();
            transitions_0.Easing = transitions_0_value;
            // A tick is 100 nanoseconds, so 2,000,000 ticks is 0.2 seconds for each thickness
            // change.
            transitions_0.Duration = global::System.TimeSpan.FromTicks(2000000L);
            style_3_setter_0_value.Add(transitions_0);
            ((global::Avalonia.Styling.StyleBase)style_3).Add(style_3_setter_0);
            target.Add(style_3);
            var style_4 = new global::Avalonia.Styling.Style();
            context.PushParent(style_4);
            // On a disabled Slider, the decrease-side Border gets its background from a dynamic
            // resource. The setter targets Border.BackgroundProperty because the matched element
            // is a Border.
            style_4.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), ":disabled")), typeof(global::Avalonia.Controls.Border)), "PART_DecreaseButton_Border");
            var style_4_setter_0 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_4_setter_0);
            var style_4_setter_0_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_4_setter_0_value.ResourceKey = "PrimaryDisabled2ForegroundBrush";
            style_4_setter_0.Property = global::Avalonia.Controls.Border.BackgroundProperty;
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            style_4_setter_0.Value = style_4_setter_0_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_4).Add(style_4_setter_0);
            context.PopParent();
            target.Add(style_4);
            var style_5 = new global::Avalonia.Styling.Style();
            context.PushParent(style_5);
            // A disabled Slider's thumb border takes both its background and its border brush from
            // dynamic resources. The property is cleared after each ProvideValue, so the two
            // setters do not share a target property.
            style_5.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), ":disabled")), typeof(global::Avalonia.Controls.Border)), "PART_Thumb_Border");
            var style_5_setter_0 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_5_setter_0);
            var style_5_setter_0_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_5_setter_0_value.ResourceKey = "PrimaryDisabled2ForegroundBrush";
            style_5_setter_0.Property = global::Avalonia.Controls.Border.BackgroundProperty;
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            style_5_setter_0.Value = style_5_setter_0_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_5).Add(style_5_setter_0);
            var style_5_setter_1 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_5_setter_1);
            var style_5_setter_1_value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension();
            style_5_setter_1_value.ResourceKey = "PrimaryDisabledBorderBrush";
            style_5_setter_1.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            style_5_setter_1.Value = style_5_setter_1_value.ProvideValue(context);
            context.ProvideTargetProperty = null;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_5).Add(style_5_setter_1);
            context.PopParent();
            target.Add(style_5);
            var style_6 = new global::Avalonia.Styling.Style();
            style_6.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), ":pointerover")), typeof(global::Avalonia.Controls.Border)), "PART_Thumb_Border");
            var style_6_setter_0 = new global::Avalonia.Styling.Setter();
            style_6_setter_0.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
            // While the pointer is over the Slider, the thumb border is 3 units thick on every
            // side. The transition animates the change.
            style_6_setter_0.Value = new global::Avalonia.Thickness(3, 3, 3, 3);
            ((global::Avalonia.Styling.StyleBase)style_6).Add(style_6_setter_0);
            target.Add(style_6);
            var style_7 = new global::Avalonia.Styling.Style();
            // This comes after the pointerover style, so a press with the pointer over the Slider
            // gives 6, not 3. Releasing goes back to 3, and that change is also animated over 0.2
            // seconds.
            style_7.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider)), ":pressed")), typeof(global::Avalonia.Controls.Border)), "PART_Thumb_Border");
            var style_7_setter_0 = new global::Avalonia.Styling.Setter();
            style_7_setter_0.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
            style_7_setter_0.Value = new global::Avalonia.Thickness(6, 6, 6, 6);
            ((global::Avalonia.Styling.StyleBase)style_7).Add(style_7_setter_0);
            target.Add(style_7);
            var style_8 = new global::Avalonia.Styling.Style();
            context.PushParent(style_8);
            // Only inside a Slider: a ButtonSpinner's repeat buttons bear the same name.
            style_8.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider))), typeof(global::Avalonia.Controls.RepeatButton)), "PART_DecreaseButton");
            var style_8_setter_0 = new global::Avalonia.Styling.Setter();
            style_8_setter_0.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            // A transparent brush, unlike a null background, is still hit-testable wherever the
            // template paints it. The area can take clicks while showing nothing.
            style_8_setter_0.Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(global::Avalonia.Media.Colors.Transparent);
            ((global::Avalonia.Styling.StyleBase)style_8).Add(style_8_setter_0);
            var style_8_setter_1 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_8_setter_1);
            style_8_setter_1.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var style_8_setter_1_value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(style_8_setter_1_value);
            // The decrease button's template comes from its own builder, separate from the Slider
            // template. It replaces whatever template the RepeatButton would otherwise get.
            style_8_setter_1_value.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&SliderTemplateClosure.BuildDecreaseButtonTemplate), context);
            context.PopParent();
            style_8_setter_1.Value = style_8_setter_1_value;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_8).Add(style_8_setter_1);
            context.PopParent();
            target.Add(style_8);
            var style_9 = new global::Avalonia.Styling.Style();
            context.PushParent(style_9);
            // Like the decrease button, only inside a Slider.
            style_9.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Descendant(global::Avalonia.Styling.Selectors.OfType(null, typeof(global::Avalonia.Controls.Slider))), typeof(global::Avalonia.Controls.RepeatButton)), "PART_IncreaseButton");
            var style_9_setter_0 = new global::Avalonia.Styling.Setter();
            style_9_setter_0.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            style_9_setter_0.Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(global::Avalonia.Media.Colors.Transparent);
            ((global::Avalonia.Styling.StyleBase)style_9).Add(style_9_setter_0);
            var style_9_setter_1 = new global::Avalonia.Styling.Setter();
            context.PushParent(style_9_setter_1);
            style_9_setter_1.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var style_9_setter_1_value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(style_9_setter_1_value);
            // The increase button uses the same pattern with its own builder. Both buttons get a
            // transparent background before their template is set.
            style_9_setter_1_value.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&SliderTemplateClosure.BuildIncreaseButtonTemplate), context);
            context.PopParent();
            style_9_setter_1.Value = style_9_setter_1_value;
            context.PopParent();
            ((global::Avalonia.Styling.StyleBase)style_9).Add(style_9_setter_1);
            context.PopParent();
            target.Add(style_9);

            // This final pop balances the push of target at the start; every style push in between
            // has already been popped.
            context.PopParent();
            // The name scope is handled the same way as for the ComboBox: it is attached only when
            // target is a StyledElement and is completed in either case.
            if ((object)target is global::Avalonia.StyledElement targetStyledElement)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(targetStyledElement, context.AvaloniaNameScope);
            }
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// This is the public counterpart of CreateComboBoxStyles. Callers that already hold a
        /// Styles object can call PopulateSliderStyles directly, since both Slider methods are
        /// public.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateSliderStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new global::Avalonia.Styling.Styles();
            PopulateSliderStyles(serviceProvider, styles);
            return styles;
        }
    }
}
