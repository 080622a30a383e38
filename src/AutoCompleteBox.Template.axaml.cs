/*
 * Builds, on each call, the visual tree for the AutoCompleteBox template and returns its root
 * Grid. The tree is made top-down: each element is begun, pushed onto the context's parent stack,
 * named and configured, then popped and ended in reverse order, so children finish before their
 * parents. The Grid holds two children: a border around the text box, and a popup anchored to that
 * border that holds a bordered, clipped ListBox for the suggestions. Values are set at Template
 * priority, and many properties are passed on from the templated AutoCompleteBox through
 * BindTemplate.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class AutoCompleteBoxTemplateClosure
        {
            /// <summary>
            /// Builds the AutoCompleteBox template: PART_RootBorder around PART_TextBox, and
            /// PART_Popup holding the suggestions in PART_SelectingItemsControl.
            /// </summary>
            public static object BuildAutoCompleteBoxTemplate(IServiceProvider serviceProvider)
            {
                // A new context is made on every call, so nothing is shared between the trees that
                // two calls return.
                var context = CreateContext(serviceProvider);

                var root = new Grid();
                // IntermediateRoot is set before any child is added, so the context has the tree's
                // root while the children are still being built.
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);
                Name(context, root, "PART_LayoutRoot");

                var rootBorder = new Border();
                rootBorder.BeginInit();
                root.Children.Add(rootBorder);
                context.PushParent(rootBorder);
                Name(context, rootBorder, "PART_RootBorder");
                BindFrame(rootBorder);

                // The root border is the frame: the text box draws none and no fill.
                var textBox = BeginFramelessTextBox(context);
                // The text box is placed in the border before its bindings are made, and its
                // EndInit comes only after all of them are set.
                rootBorder.Child = textBox;
                BindTemplate(textBox, TextBox.WatermarkProperty, AutoCompleteBox.WatermarkProperty);
                BindTemplate(textBox, TemplatedControl.ForegroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(textBox, TemplatedControl.PaddingProperty, TemplatedControl.PaddingProperty);
                // CaretIndex is the only binding here given BindingMode.TwoWay, so a caret moved
                // by typing in the text box can reach the AutoCompleteBox as well.
                BindTemplate(textBox, TextBox.CaretIndexProperty, AutoCompleteBox.CaretIndexProperty, BindingMode.TwoWay);
                BindTemplate(textBox, TextBox.ClearSelectionOnLostFocusProperty, AutoCompleteBox.ClearSelectionOnLostFocusProperty);
                BindTemplate(textBox, TextBox.MaxLengthProperty, AutoCompleteBox.MaxLengthProperty);
                BindTemplate(textBox, TextBox.InnerLeftContentProperty, AutoCompleteBox.InnerLeftContentProperty);
                BindTemplate(textBox, TextBox.InnerRightContentProperty, AutoCompleteBox.InnerRightContentProperty);
                // Pops and EndInits run innermost first: the text box is closed, then rootBorder,
                // so the parent stack stays matched with the elements still open.
                context.PopParent();
                textBox.EndInit();
                context.PopParent();
                rootBorder.EndInit();

                var popup = new Popup();
                popup.BeginInit();
                root.Children.Add(popup);
                context.PushParent(popup);
                Name(context, popup, "PART_Popup");
                // No window-manager shadow is requested; the suggestions container draws its own
                // border and rounded corners instead.
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                // With light dismiss, a press outside the popup closes it.
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
                // Anchored to rootBorder, the visible frame, rather than to the text box inside
                // it, so the popup lines up with the frame's edges.
                popup.SetValue(Popup.PlacementTargetProperty, rootBorder, BindingPriority.Template);
                // The drop-down height is capped by the AutoCompleteBox's MaxDropDownHeight, and
                // longer suggestion lists scroll inside the ListBox.
                BindTemplate(popup, Layoutable.MaxHeightProperty, AutoCompleteBox.MaxDropDownHeightProperty);
                // At least as wide as the box itself.
                var popupMinWidth = new CompiledBindingExtension(new CompiledBindingPathBuilder().TemplatedParent().Property(Visual.BoundsProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor).Property(XamlIlHelpers.WidthProperty(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor).Build());
                // The path reads the templated parent's Bounds and then their Width, so a box laid
                // out 240 wide gives the popup a MinWidth of 240. ProvideTargetProperty tells
                // ProvideValue which property the binding is meant for.
                context.ProvideTargetProperty = Layoutable.MinWidthProperty;
                var popupMinWidthBinding = popupMinWidth.ProvideValue(context);
                // Cleared right after use so that a later ProvideValue on this context does not
                // see MinWidth as its target.
                context.ProvideTargetProperty = null;
                popup.Bind(Layoutable.MinWidthProperty, popupMinWidthBinding);

                var suggestions = new Border();
                suggestions.BeginInit();
                popup.Child = suggestions;
                context.PushParent(suggestions);
                Name(context, suggestions, "PART_SuggestionsContainer");
                // Bound by resource key rather than taken from the AutoCompleteBox, so the
                // drop-down colours come from the theme's resources, not from the box's own
                // Background.
                BindResource(context, suggestions, Border.BackgroundProperty, "PrimaryBackgroundBrush");
                BindResource(context, suggestions, Border.BorderBrushProperty, "PrimaryBorderBrush");
                suggestions.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
                // A radius of 10 together with ClipToBounds keeps the ListBox's corners inside the
                // rounded border, and the 2.5 padding sets the list in slightly from that edge.
                suggestions.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);
                suggestions.SetValue(Decorator.PaddingProperty, new Thickness(2.5), BindingPriority.Template);
                // The top margin leaves a gap of 5 between the top of the popup's area and the
                // suggestions container.
                suggestions.SetValue(Layoutable.MarginProperty, new Thickness(0, 5, 0, 0), BindingPriority.Template);
                suggestions.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

                var list = new ListBox();
                list.BeginInit();
                suggestions.Child = list;
                // Not pushed onto the parent stack, because nothing is added under the ListBox
                // here; it is only begun, named, set and ended.
                Name(context, list, "PART_SelectingItemsControl");
                // No border and a transparent fill, so only the suggestions container's brush and
                // border show around the items.
                list.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
                list.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
                // With scroll chaining off, wheel input that reaches the end of the list is not
                // passed on to scroll whatever lies behind the popup.
                list.SetValue(ScrollViewer.IsScrollChainingEnabledProperty, false, BindingPriority.Template);
                BindTemplate(list, ItemsControl.ItemTemplateProperty, AutoCompleteBox.ItemTemplateProperty);
                list.EndInit();

                // Closing in reverse order: suggestions, then popup, then the Grid, which is ended
                // last, just before it is returned.
                context.PopParent();
                suggestions.EndInit();
                context.PopParent();
                popup.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
