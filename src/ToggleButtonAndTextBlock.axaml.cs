/*
 * Builds Avalonia style sets in code for ToggleButton and TextBlock, each from a context made by
 * CreateBasicControlContext with a resource URI. The Build methods fill a Styles the caller passes
 * in, and the Create methods wrap them by making a fresh Styles first. Each Build method keeps the
 * context's parent stack in step with the object tree: it pushes each style or setter, adds its
 * dynamic resource setters, then pops it, and completes the name scope last. Control templates are
 * handed to deferred factories that call the nested closure class for each control, and nested
 * styles use parent-relative selectors from the two selector helpers at the end.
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
        /// Marked unsafe for the function pointers passed to the template factories. Pushes and
        /// pops must pair up: styles is pushed first and popped near the end, after the Expander
        /// style is added.
        /// </summary>
        public static unsafe void BuildToggleButtonStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ToggleButton.axaml", styles);
            context.PushParent(styles);

            var toggleButtonStyle = new Style();
            context.PushParent(toggleButtonStyle);
            // OfType matches the exact style key, so a control that derives from ToggleButton but
            // has its own style key does not pick up these setters.
            toggleButtonStyle.Selector = Selectors.OfType(null, typeof(ToggleButton));
            // The brush is set by key through CreateDynamicResourceSetter while toggleButtonStyle
            // sits on top of the context's parent stack.
            toggleButtonStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "PrimaryBackgroundBrush"));
            toggleButtonStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));

            var templateSetter = new Setter { Property = TemplatedControl.TemplateProperty };
            context.PushParent(templateSetter);
            var template = new ControlTemplate();
            context.PushParent(template);
            // The template body is not built here. The factory keeps the context and runs the
            // static BuildToggleButtonTemplate each time a ToggleButton applies the template, so every control gets
            // its own tree.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ToggleButtonTemplateClosure.BuildToggleButtonTemplate, context);
            // Pops the template, then the setter, in reverse order of pushing, before the setter
            // is added to the style.
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            toggleButtonStyle.Add(templateSetter);

            // CornerRadius takes top-left, top-right, bottom-right and bottom-left; 6 on each
            // rounds all four corners.
            toggleButtonStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 6d, 6d) });
            toggleButtonStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));

            var disabledStyle = new Style();
            context.PushParent(disabledStyle);
            // The pseudo-class string includes its colon, and the nesting selector stands for the
            // parent style, so this reads as ToggleButton:disabled.
            disabledStyle.Selector = CreateNestedSelector(":disabled");
            disabledStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryDisabledForegroundBrush"));
            context.PopParent();
            toggleButtonStyle.Add(disabledStyle);

            // Styles that hold only plain values, like this one, are added without touching the
            // context's parent stack.
            var disabledBackgroundStyle = new Style { Selector = CreateNestedBorderSelector(":disabled", "Path_Background") };
            disabledBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.3 });
            toggleButtonStyle.Add(disabledBackgroundStyle);

            var checkedBorderStyle = new Style();
            context.PushParent(checkedBorderStyle);
            checkedBorderStyle.Selector = CreateNestedBorderSelector(":checked", "Path_Border");
            checkedBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentBackgroundBrush"));
            checkedBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BorderBrushProperty, "AccentBorderBrush"));
            context.PopParent();
            toggleButtonStyle.Add(checkedBorderStyle);

            var checkedStyle = new Style();
            context.PushParent(checkedStyle);
            // This style comes after the disabled style, so a control that is both checked and
            // disabled takes its foreground from this later style and gets AccentForegroundBrush.
            checkedStyle.Selector = CreateNestedSelector(":checked");
            checkedStyle.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "AccentForegroundBrush"));
            context.PopParent();
            toggleButtonStyle.Add(checkedStyle);

            var pointerOverBorderStyle = new Style();
            context.PushParent(pointerOverBorderStyle);
            pointerOverBorderStyle.Selector = CreateNestedBorderSelector(":pointerover", "Path_Border");
            pointerOverBorderStyle.Add(CreateDynamicResourceSetter(context, Border.BorderBrushProperty, "PrimaryBorderHoverBrush"));
            // Thickness runs left, top, right, bottom, so hovering draws a heavier bottom edge: 4
            // against 2 on the other sides.
            pointerOverBorderStyle.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(2d, 2d, 2d, 4d) });
            context.PopParent();
            toggleButtonStyle.Add(pointerOverBorderStyle);

            var pointerOverBackgroundStyle = new Style { Selector = CreateNestedBorderSelector(":pointerover", "Path_Background") };
            pointerOverBackgroundStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.3 });
            toggleButtonStyle.Add(pointerOverBackgroundStyle);

            // This style comes after the hover style, so while the button is pressed and still
            // hovered, its bottom edge goes from 4 back to 2.
            var pressedBorderStyle = new Style { Selector = CreateNestedBorderSelector(":pressed", "Path_Border") };
            pressedBorderStyle.Add(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(2d, 2d, 2d, 2d) });
            toggleButtonStyle.Add(pressedBorderStyle);

            // Container style for ToggleButton:pressed. Its two children nest under it, so their
            // selectors resolve to ToggleButton:pressed:checked and
            // ToggleButton:pressed:unchecked, each reaching into the template for
            // Border#Path_Background.
            var pressedStyle = new Style();
            context.PushParent(pressedStyle);
            pressedStyle.Selector = CreateNestedSelector(":pressed");

            var pressedCheckedStyle = new Style();
            context.PushParent(pressedCheckedStyle);
            pressedCheckedStyle.Selector = CreateNestedBorderSelector(":checked", "Path_Background");
            pressedCheckedStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentBackgroundPressedBrush"));
            // Opacity 1 here outranks the 0.3 from the hover style because this style comes later,
            // so a pressed button shows its background brush fully.
            pressedCheckedStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 1d });
            context.PopParent();
            pressedStyle.Add(pressedCheckedStyle);

            var pressedUncheckedStyle = new Style();
            context.PushParent(pressedUncheckedStyle);
            pressedUncheckedStyle.Selector = CreateNestedBorderSelector(":unchecked", "Path_Background");
            pressedUncheckedStyle.Add(CreateDynamicResourceSetter(context, Border.BackgroundProperty, "AccentSubtleBrush"));
            pressedUncheckedStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 1d });
            context.PopParent();
            pressedStyle.Add(pressedUncheckedStyle);

            // Pops pressedStyle after both children are added, which leaves toggleButtonStyle as
            // the top parent again.
            context.PopParent();
            toggleButtonStyle.Add(pressedStyle);

            // Pops toggleButtonStyle, so only styles remains on the parent stack for the Expander
            // style below.
            context.PopParent();
            styles.Add(toggleButtonStyle);

            // Matches ToggleButton controls that carry the Expander class. It is added after the
            // base style, so its Background, BorderBrush and Template setters replace the base
            // style's values for those controls.
            var expanderStyle = new Style { Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "Expander") };
            // Transparent brushes, while a value is still set in place of the dynamic resource
            // brushes.
            expanderStyle.Add(new Setter { Property = TemplatedControl.BackgroundProperty, Value = new ImmutableSolidColorBrush(Colors.Transparent) });
            expanderStyle.Add(new Setter { Property = TemplatedControl.BorderBrushProperty, Value = new ImmutableSolidColorBrush(Colors.Transparent) });
            // The Expander template is built by BuildExpanderTemplate with the same context, in
            // place of the bordered button template.
            expanderStyle.Add(new Setter
            {
                Property = TemplatedControl.TemplateProperty,
                Value = new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ToggleButtonTemplateClosure.BuildExpanderTemplate, context)
                }
            });

            // This setter and the next work as a pair: this one reaches the HeadButton border
            // inside the template, and the next gives the control's own CornerRadius the same 6,
            // 6, 0, 0.
            var headButtonStyle = new Style { Selector = CreateNestedBorderSelector(":checked", "HeadButton") };
            headButtonStyle.Add(new Setter { Property = Border.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 0d, 0d) });
            expanderStyle.Add(headButtonStyle);

            var expanderCheckedStyle = new Style { Selector = CreateNestedSelector(":checked") };
            expanderCheckedStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6d, 6d, 0d, 0d) });
            expanderStyle.Add(expanderCheckedStyle);

            styles.Add(expanderStyle);
            // Pops styles, which balances the push made right after the context was created.
            context.PopParent();

            // Completes the name scope only once every style is in place.
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Returns a new Styles filled by BuildToggleButtonStyles; callers that already own a
        /// Styles can call the Build method directly.
        /// </summary>
        public static Styles CreateToggleButtonStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            BuildToggleButtonStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Follows the same pattern as the ToggleButton builder on a smaller scale: two styles,
        /// each pushed around its one dynamic resource setter.
        /// </summary>
        public static void BuildTextBlockStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/TextBlock.axaml", styles);
            context.PushParent(styles);

            var textBlockStyle = new Style();
            context.PushParent(textBlockStyle);
            textBlockStyle.Selector = Selectors.OfType(null, typeof(TextBlock));
            textBlockStyle.Add(CreateDynamicResourceSetter(context, TextBlock.ForegroundProperty, "PrimaryForegroundBrush"));
            context.PopParent();
            styles.Add(textBlockStyle);

            var accentStyle = new Style();
            context.PushParent(accentStyle);
            // TextBlocks with the Accent class take their foreground from AccentBackgroundBrush.
            // This style is added after the plain TextBlock style, so it wins for those controls.
            accentStyle.Selector = Selectors.Class(Selectors.OfType(null, typeof(TextBlock)), "Accent");
            accentStyle.Add(CreateDynamicResourceSetter(context, TextBlock.ForegroundProperty, "AccentBackgroundBrush"));
            context.PopParent();
            styles.Add(accentStyle);

            // Pops styles, so the parent stack is balanced before the name scope is completed.
            context.PopParent();

            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Wraps the TextBlock build the same way CreateToggleButtonStyles wraps the ToggleButton
        /// build.
        /// </summary>
        public static Styles CreateTextBlockStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            BuildTextBlockStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Holds the static methods whose addresses the deferred template factories take; each call
        /// builds and returns a new root control.
        /// </summary>
        private static class ToggleButtonTemplateClosure
        {
            // ToggleButton: Path_Border (accent when checked) over which Path_Background, a grey
            // layer, shows at 0.3 on hover and takes the pressed brushes.
            public static object BuildToggleButtonTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderedButton(serviceProvider, null, "PrimaryBackgroundOverBrush");

            /// <summary>
            /// ToggleButton.Expander: the head of an expander, a Border "HeadButton" whose bottom
            /// corners square off while checked, holding its content (a card) without padding.
            /// </summary>
            public static object BuildExpanderTemplate(IServiceProvider serviceProvider)
            {
                // Makes a fresh context from the service provider given when the template is
                // applied, rather than using the context that built the styles.
                var context = CreateContext(serviceProvider);
                var head = new Border();
                // The Border is set as intermediate root before ButtonParts.Begin runs. It is then
                // named "HeadButton", the name the checked HeadButton style looks for.
                context.IntermediateRoot = head;
                ButtonParts.Begin(context, head);
                Name(context, head, "HeadButton");
                BindFrame(head);
                // Stretching in both directions lets the content fill the head border.
                var presenter = ButtonParts.Presenter(context, padding: false);
                ButtonParts.Value(presenter, ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
                ButtonParts.Value(presenter, ContentPresenter.VerticalContentAlignmentProperty, VerticalAlignment.Stretch);
                // The presenter is attached before ButtonParts.End closes off the root, which is
                // then returned as the template's content.
                head.Child = presenter;
                ButtonParts.End(context, head);
                return head;
            }
        }

        /// <summary>
        /// Builds "^" plus the pseudo-class, a selector relative to the enclosing style; for
        /// ":checked" under the ToggleButton style this means ToggleButton:checked.
        /// </summary>
        private static Selector CreateNestedSelector(string pseudoClass)
        {
            return Selectors.Class(Selectors.Nesting(null), pseudoClass);
        }

        private static Selector CreateNestedBorderSelector(string pseudoClass, string name)
        {
            // This matches a Border with the given Name in the template of a control that has the
            // pseudo-class, as in "^:checked /template/ Border#Path_Border"-style nesting. It only
            // hits if the template really contains a Border with that name.
            return Selectors.Name(Selectors.OfType(Selectors.Template(CreateNestedSelector(pseudoClass)), typeof(Border)), name);
        }
    }
}
