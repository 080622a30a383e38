/*
 * Builds the CheckBox look into a Styles collection. PopulateCheckBoxStyles adds a base style for
 * every CheckBox, with default setters, a control template and nested state styles, and then a
 * separate style that animates border thickness. The template body is not built here: a factory
 * keeps the context and calls BuildCheckBoxTemplate, which creates the named parts
 * Path_BackgroundBorder, Path_Background and Path_Check. The nested :pointerover, :checked,
 * :pressed and :disabled styles restyle those parts by name, so the names in both places must
 * match. Throughout, the shared context's parent stack is pushed and popped in strict pairs around
 * each object whose values it resolves.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Fills the given collection in place with two styles, in this order: the CheckBox style
        /// with its nested states, then the transition style. Every PushParent below has a matching
        /// PopParent before the final name-scope step, so the stack ends where it began.
        /// </summary>
        public static unsafe void PopulateCheckBoxStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/CheckBox.axaml", styles);
            context.PushParent(styles);

            // Pushes the setter as parent and points ProvideTargetProperty at the setter's Value,
            // so the dynamic resource extension knows what it is providing for. Both are reset
            // afterwards so that later setters built without this helper see no stale target.
            void AddResourceSetter(Style style, AvaloniaProperty property, string resourceKey)
            {
                Setter setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension(resourceKey).ProvideValue(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                style.Add(setter);
            }

            // Selector of the form ^pseudoClass /template/ targetType#name: it matches the named
            // template part only while the styled CheckBox has the pseudo-class. For example,
            // NestedStyle(":checked", typeof(Border), "Path_Background") hits the inner layer
            // Border only while the box is checked.
            Style NestedStyle(string pseudoClass, Type targetType, string name)
            {
                return new Style
                {
                    Selector = Selectors.Name(
                        Selectors.OfType(
                            Selectors.Template(
                                Selectors.Class(Selectors.Nesting(null), pseudoClass)),
                            targetType),
                        name)
                };
            }

            // Matches every CheckBox. The Nesting selectors in the styles added to it refer back
            // to this style.
            Style checkBoxStyle = new Style();
            context.PushParent(checkBoxStyle);
            checkBoxStyle.Selector = Selectors.OfType(null, typeof(CheckBox));

            // A dynamic resource, so existing check boxes follow later changes to
            // PrimaryForegroundBrush.
            AddResourceSetter(checkBoxStyle, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush");
            checkBoxStyle.Add(new Setter { Property = ContentControl.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Left });
            checkBoxStyle.Add(new Setter { Property = ContentControl.VerticalContentAlignmentProperty, Value = VerticalAlignment.Center });
            checkBoxStyle.Add(new Setter { Property = TemplatedControl.FontSizeProperty, Value = 13D });
            checkBoxStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(5D, 5D, 5D, 5D) });
            checkBoxStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6D, 6D, 6D, 6D) });

            // The setter and the template stay on the parent stack while the deferred factory
            // receives the context.
            Setter templateSetter = new Setter();
            context.PushParent(templateSetter);
            templateSetter.Property = TemplatedControl.TemplateProperty;
            ControlTemplate template = new ControlTemplate();
            context.PushParent(template);
            // The template body is built lazily by CheckBoxTemplateClosure.BuildCheckBoxTemplate each time the template
            // is applied, rather than once here.
            template.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                (nint)(delegate*<global::System.IServiceProvider, object>)&CheckBoxTemplateClosure.BuildCheckBoxTemplate,
                context);
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            checkBoxStyle.Add(templateSetter);

            // Hover raises the overlay from its template opacity of 0 to 0.3. The next style
            // thickens the bottom edge from 1 to 2.
            Style pointerOverBackground = NestedStyle(":pointerover", typeof(Border), "Path_Background");
            pointerOverBackground.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.3 });
            checkBoxStyle.Add(pointerOverBackground);

            Style pointerOverBorder = NestedStyle(":pointerover", typeof(Border), "Path_BackgroundBorder");
            pointerOverBorder.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(1D, 1D, 1D, 2D) });
            checkBoxStyle.Add(pointerOverBorder);

            // When several states match, the style added later wins for the same property. Here
            // checked (opacity 0) overrides hover, pressed (0.7) overrides checked, and disabled
            // (0) overrides all of them.
            Style checkedBackground = NestedStyle(":checked", typeof(Border), "Path_Background");
            checkedBackground.Add(new Setter { Property = Visual.OpacityProperty, Value = 0D });
            checkBoxStyle.Add(checkedBackground);

            // While checked, the frame takes the accent background and border brushes.
            Style checkedBorder = NestedStyle(":checked", typeof(Border), "Path_BackgroundBorder");
            context.PushParent(checkedBorder);
            AddResourceSetter(checkedBorder, Border.BackgroundProperty, "AccentBackgroundBrush");
            AddResourceSetter(checkedBorder, Border.BorderBrushProperty, "AccentBorderBrush");
            context.PopParent();
            checkBoxStyle.Add(checkedBorder);

            // Colours the check glyph, which the template draws with a Transparent foreground, so
            // the mark only appears while checked.
            Style checkedIcon = NestedStyle(":checked", typeof(global::MivoTix.Avalonia.Styling.Controls.QuaraNixControls.FontIcon), "Path_Check");
            context.PushParent(checkedIcon);
            AddResourceSetter(checkedIcon, TemplatedControl.ForegroundProperty, "AccentForegroundBrush");
            context.PopParent();
            checkBoxStyle.Add(checkedIcon);

            Style checkedGrid = NestedStyle(":checked", typeof(Grid), "Path_Check");
            checkedGrid.Add(new Setter { Property = Visual.IsVisibleProperty, Value = true });
            checkBoxStyle.Add(checkedGrid);

            Style pressedBackground = NestedStyle(":pressed", typeof(Border), "Path_Background");
            pressedBackground.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.7 });
            checkBoxStyle.Add(pressedBackground);

            // Pressing resets the bottom edge to 1. The transition animates this change back from
            // the hover value of 2.
            Style pressedBorder = NestedStyle(":pressed", typeof(Border), "Path_BackgroundBorder");
            pressedBorder.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(1D, 1D, 1D, 1D) });
            checkBoxStyle.Add(pressedBorder);

            Style disabledBackground = NestedStyle(":disabled", typeof(Border), "Path_Background");
            disabledBackground.Add(new Setter { Property = Visual.OpacityProperty, Value = 0D });
            checkBoxStyle.Add(disabledBackground);

            // While disabled, the frame is filled with PrimaryDisabledForegroundBrush and the
            // overlay is hidden by the style above.
            Style disabledBorder = NestedStyle(":disabled", typeof(Border), "Path_BackgroundBorder");
            context.PushParent(disabledBorder);
            AddResourceSetter(disabledBorder, Border.BackgroundProperty, "PrimaryDisabledForegroundBrush");
            context.PopParent();
            checkBoxStyle.Add(disabledBorder);

            // Pops checkBoxStyle before adding it, so the transition style below is a sibling in
            // styles and is not nested inside it.
            context.PopParent();
            styles.Add(checkBoxStyle);

            // Not nested under CheckBox: any Border named Path_BackgroundBorder within reach of
            // these styles gets the transition.
            Style borderTransitionStyle = new Style
            {
                Selector = Selectors.Name(Selectors.OfType(null, typeof(Border)), "Path_BackgroundBorder")
            };
            // Animates BorderThickness changes, such as 1 to 2 at the bottom on hover, over 180 ms
            // with QuinticEaseOut easing.
            Transitions transitions = new Transitions();
            transitions.Add(new ThicknessTransition
            {
                Property = Border.BorderThicknessProperty,
                Duration = TimeSpan.FromMilliseconds(180),
                Easing = Easing.Parse("QuinticEaseOut")
            });
            borderTransitionStyle.Add(new Setter { Property = Animatable.TransitionsProperty, Value = transitions });
            styles.Add(borderTransitionStyle);

            context.PopParent();
            // Styles is not a StyledElement, so this branch is skipped when styles is a plain Styles collection.
            if ((object)styles is global::Avalonia.StyledElement styledElement)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(styledElement, context.AvaloniaNameScope);
            }
            // Called last, once every style has been added and popped.
            context.AvaloniaNameScope.Complete();
        }

        private static class CheckBoxTemplateClosure
        {
            /// <summary>
            /// A 20x20 box, Path_BackgroundBorder (accent while checked) with Path_Background, the
            /// layer that the hover and pressed styles fade in, and over it the check mark
            /// Path_Check, a FontIcon drawn transparent until the checked style colours it; then the
            /// content.
            /// </summary>
            public static object BuildCheckBoxTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Grid();
                // The root is set on the context before any part is begun, so the context knows it
                // while the children are built.
                context.IntermediateRoot = root;
                ButtonParts.Begin(context, root);
                // The Auto column is sized by the 20x20 box, which has no Grid.Column and so sits
                // in column 0. Column 1 takes the remaining width for the content.
                root.ColumnDefinitions = new ColumnDefinitions("Auto,*");
                // Transparent, not null: the whole row takes the pointer.
                ButtonParts.Value(root, Panel.BackgroundProperty, new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(global::Avalonia.Media.Colors.Transparent));

                var box = ButtonParts.Begin(context, new Grid());
                root.Children.Add(box);
                ButtonParts.Value(box, Layoutable.WidthProperty, 20d);
                ButtonParts.Value(box, Layoutable.HeightProperty, 20d);
                ButtonParts.Value(box, Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center);

                // A 1-pixel frame with 5-pixel corners. ClipToBounds keeps the inner layer from
                // painting past the frame.
                var frame = ButtonParts.Begin(context, new Border());
                box.Children.Add(frame);
                Name(context, frame, "Path_BackgroundBorder");
                ButtonParts.Value(frame, Border.BorderThicknessProperty, new Thickness(1));
                ButtonParts.Value(frame, Border.CornerRadiusProperty, new CornerRadius(5));
                ButtonParts.Value(frame, Visual.ClipToBoundsProperty, true);
                BindResource(context, frame, Border.BackgroundProperty, "PrimaryBackgroundBrush");
                BindResource(context, frame, Border.BorderBrushProperty, "PrimaryBorderHoverBrush");

                // The overlay starts fully transparent. Only the state styles raise its opacity,
                // to 0.3 on hover and 0.7 when pressed.
                var layer = ButtonParts.Begin(context, new Border());
                frame.Child = layer;
                Name(context, layer, "Path_Background");
                BindResource(context, layer, Border.BackgroundProperty, "PrimaryBackgroundOverBrush");
                ButtonParts.Value(layer, Visual.OpacityProperty, 0d);
                // Parts are ended in reverse order of Begin, the inner layer before its frame.
                ButtonParts.End(context, layer);
                ButtonParts.End(context, frame);

                // Added after the frame, so the glyph draws on top of it inside the same 20x20
                // cell.
                var check = ButtonParts.Begin(context, new global::MivoTix.Avalonia.Styling.Controls.QuaraNixControls.FontIcon());
                box.Children.Add(check);
                Name(context, check, "Path_Check");
                // U+2713, a check mark that system fonts also draw where no icon font is installed.
                ButtonParts.Value(check, global::MivoTix.Avalonia.Styling.Controls.QuaraNixControls.FontIcon.GlyphProperty, "\u2713");
                ButtonParts.Value(check, TemplatedControl.FontSizeProperty, 12d);
                ButtonParts.Value(check, TemplatedControl.ForegroundProperty, new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(global::Avalonia.Media.Colors.Transparent));
                ButtonParts.Value(check, Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                ButtonParts.Value(check, Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center);
                // Clicks on the glyph pass through to the check box instead of stopping at the
                // icon.
                ButtonParts.Value(check, InputElement.IsHitTestVisibleProperty, false);
                ButtonParts.End(context, check);
                ButtonParts.End(context, box);

                // Grid.Column is set at Template priority, like the other template values, and the
                // 8-pixel left margin separates the content from the box.
                var presenter = ButtonParts.Presenter(context);
                presenter.SetValue(Grid.ColumnProperty, 1, global::Avalonia.Data.BindingPriority.Template);
                ButtonParts.Value(presenter, Layoutable.MarginProperty, new Thickness(8, 0, 0, 0));
                root.Children.Add(presenter);

                ButtonParts.End(context, root);
                return root;
            }
        }

        /// <summary>
        /// Returns a new Styles collection filled by PopulateCheckBoxStyles.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateCheckBoxStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new global::Avalonia.Styling.Styles();
            PopulateCheckBoxStyles(serviceProvider, styles);
            return styles;
        }
    }
}
