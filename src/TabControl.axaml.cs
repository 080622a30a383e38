/*
 * Builds the Styles that give TabControl and TabItem their look. The TabControl part is one style
 * with its template and per-placement tab strip rules. The TabItem part is one style with its
 * template, state styles for selected, pointer-over, pressed and disabled, and one style per strip
 * placement. CreateTabControlStyles makes an empty Styles and hands it to BuildTabControlStyles,
 * which fills it in place. No template is built here: each ControlTemplate holds a deferred
 * factory that calls a builder in TabControlTemplateClosure when the template is applied. Brush
 * resources are looked up through DynamicResourceExtension while the owning setter sits on the
 * context's parent stack, so each push is popped before the name scope is completed.
 */
using System;
using Avalonia.Platform;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Media.Transformation;
using Avalonia.Metadata;
using Avalonia.Styling;
using Avalonia.Animation;
using Avalonia.Animation.Animators;
using Avalonia;
using Avalonia.Animation.Easings;
using Avalonia.Data;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using System.Linq;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Controls.Templates;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        public static void BuildTabControlStyles(global::System.IServiceProvider nameScopeServiceProvider, Avalonia.Styling.Styles rootInstance)
        {
            // The avares URI names the XAML resource these styles come from; here it is only
            // handed to the context as a string.
            var context = CreateBasicControlContext(nameScopeServiceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/TabControl.axaml", rootInstance);
            // Every PushParent on context is matched by a PopParent further down. This one is
            // popped last, just before the name scope is completed, so dynamic resource lookups
            // during the build can walk from the innermost parent up to rootInstance.
            context.PushParent(rootInstance);

            // The base TabControl style matches every TabControl and holds the nested placement
            // styles, which are all added before the style joins rootInstance.
            var tabControlStyle = new Avalonia.Styling.Style();
            tabControlStyle.Selector = Avalonia.Styling.Selectors.OfType(null, typeof(Avalonia.Controls.TabControl));
            // Margin and Padding are both zero; the template turns Padding into the content
            // margin, so the selected content starts flush with the control.
            tabControlStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 0.0)});
            tabControlStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 0.0)});
            // A transparent brush still sets a non-null background, unlike leaving the property
            // unset.
            tabControlStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, Value = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Avalonia.Media.Colors.Transparent)});
            // The template is not built now: the deferred factory holds BuildTabControlTemplate
            // and context and runs it when a TabControl applies the template, giving each control
            // its own tree.
            tabControlStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty, Value = new Avalonia.Markup.Xaml.Templates.ControlTemplate() {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Avalonia.Controls.Control>(TabControlTemplateClosure.BuildTabControlTemplate, context)}});

            var leftItemsPanelStyle = new Avalonia.Styling.Style();
            // Reads as ^[TabStripPlacement=Left] /template/ ItemsPresenter#PART_ItemsPresenter >
            // WrapPanel, that is, a WrapPanel directly inside the named presenter of a TabControl
            // whose strip is on the left; it matches nothing if the items panel is of another
            // type.
            leftItemsPanelStyle.Selector = Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Child(Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabControl.TabStripPlacementProperty, Avalonia.Controls.Dock.Left)), typeof(Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter")), typeof(Avalonia.Controls.WrapPanel));
            // Vertical orientation stacks the tabs top to bottom down the side strip and starts a
            // new column when they overflow its height.
            leftItemsPanelStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.WrapPanel.OrientationProperty, Value = Avalonia.Layout.Orientation.Vertical});
            tabControlStyle.Add(leftItemsPanelStyle);

            var rightItemsPanelStyle = new Avalonia.Styling.Style();
            // The same rule for Right; Top and Bottom get no orientation setter, so the panel
            // keeps its own.
            rightItemsPanelStyle.Selector = Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Child(Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabControl.TabStripPlacementProperty, Avalonia.Controls.Dock.Right)), typeof(Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter")), typeof(Avalonia.Controls.WrapPanel));
            rightItemsPanelStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.WrapPanel.OrientationProperty, Value = Avalonia.Layout.Orientation.Vertical});
            tabControlStyle.Add(rightItemsPanelStyle);

            var topItemsPresenterStyle = new Avalonia.Styling.Style();
            // Only Top placement adds a 4-unit gap below the strip, between the tabs and the
            // content; Bottom, Left and Right get no such margin.
            topItemsPresenterStyle.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabControl.TabStripPlacementProperty, Avalonia.Controls.Dock.Top)), typeof(Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter");
            topItemsPresenterStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 4.0)});
            tabControlStyle.Add(topItemsPresenterStyle);
            // Added after its three nested styles, so the TabControl style enters rootInstance
            // with all of them.
            rootInstance.Add(tabControlStyle);

            var tabItemStyle = new Avalonia.Styling.Style();
            // Pushed so that dynamic resources in its setters resolve with this style as their
            // nearest parent; it stays pushed until every nested style is in place.
            context.PushParent(tabItemStyle);
            tabItemStyle.Selector = Avalonia.Styling.Selectors.OfType(null, typeof(Avalonia.Controls.TabItem));
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty, Value = 14.0});
            // FontWeight.ExtraLight is weight 200 for unselected tabs; the :selected style raises
            // it to SemiBold, which is 600.
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.FontWeightProperty, Value = Avalonia.Media.FontWeight.ExtraLight});
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, Value = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Avalonia.Media.Colors.Transparent)});

            // Built step by step because its value comes from a markup extension, and the setter
            // must be on the parent stack while ProvideValue runs.
            var foregroundSetter = new Avalonia.Styling.Setter();
            context.PushParent(foregroundSetter);
            foregroundSetter.Property = Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            var foregroundResource = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
            // ProvideTargetProperty tells the extension that it is filling a Setter's Value, so it
            // can shape its result for that; it is cleared right after, so later ProvideValue
            // calls don't see a stale target.
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            var foregroundBinding = foregroundResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            foregroundSetter.Value = foregroundBinding;
            // Pops the setter pushed above before the setter joins the style.
            context.PopParent();
            tabItemStyle.Add(foregroundSetter);

            // Padding is 12 left and right and 4 top and bottom; with MinHeight 36 and a zero
            // border this leaves the header area at least 36 - 4 - 4 = 28 units tall.
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty, Value = new Avalonia.Thickness(12.0, 4.0, 12.0, 4.0)});
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 0.0)});
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MinHeightProperty, Value = 36.0});
            // Centres the header vertically, because the template binds the header's
            // VerticalAlignment to this property.
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty, Value = Avalonia.Layout.VerticalAlignment.Center});
            tabItemStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 0.0)});

            var templateSetter = new Avalonia.Styling.Setter();
            // Follows the same push and pop pattern as the foreground setter: the setter and then
            // the template are pushed while the deferred TabItem builder is captured, then popped
            // in reverse order.
            context.PushParent(templateSetter);
            templateSetter.Property = Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            var tabItemTemplate = new Avalonia.Markup.Xaml.Templates.ControlTemplate();
            context.PushParent(tabItemTemplate);
            // As with the TabControl template, BuildTabItemTemplate runs later, when a TabItem
            // applies the template, with the context captured here.
            tabItemTemplate.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Avalonia.Controls.Control>(TabControlTemplateClosure.BuildTabItemTemplate, context);
            context.PopParent();
            templateSetter.Value = tabItemTemplate;
            context.PopParent();
            tabItemStyle.Add(templateSetter);

            // Matches the pipe inside the TabItem's own template, written as ^ /template/
            // Rectangle#PART_SelectedPipe.
            var pipeTransitionStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            var transitionsSetter = new Avalonia.Styling.Setter(){Property = Avalonia.Animation.Animatable.TransitionsProperty};
            var transitions = new Avalonia.Animation.Transitions();
            // Animates the pipe's Height over 0:0:0.18, which is 180 ms, with BackEaseOut, which
            // overshoots slightly before it settles, whenever a setter changes that Height.
            transitions.Add(new Avalonia.Animation.DoubleTransition(){Property = Avalonia.Layout.Layoutable.HeightProperty, Duration = global::System.TimeSpan.Parse("0:0:0.18"), Easing = Avalonia.Animation.Easings.Easing.Parse("BackEaseOut")});
            transitionsSetter.Value = transitions;
            pipeTransitionStyle.Add(transitionsSetter);
            tabItemStyle.Add(pipeTransitionStyle);

            var selectedStyle = new Avalonia.Styling.Style();
            context.PushParent(selectedStyle);
            // Nesting(null) refers to the TabItem that the enclosing style matched, so this
            // selector reads ^:selected.
            selectedStyle.Selector = Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":selected");
            selectedStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, Value = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Avalonia.Media.Colors.Transparent)});
            var selectedForegroundSetter = new Avalonia.Styling.Setter();
            context.PushParent(selectedForegroundSetter);
            selectedForegroundSetter.Property = Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            var selectedForegroundResource = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            var selectedForegroundBinding = selectedForegroundResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            selectedForegroundSetter.Value = selectedForegroundBinding;
            context.PopParent();
            selectedStyle.Add(selectedForegroundSetter);
            // The weight goes from the base 200 to 600 on the selected tab; the background and
            // foreground keep the base values.
            selectedStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.FontWeightProperty, Value = Avalonia.Media.FontWeight.SemiBold});
            var selectedPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            // While selected, the pipe's Height is set to 2.
            selectedPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 2.0});
            selectedStyle.Add(selectedPipeStyle);
            context.PopParent();
            tabItemStyle.Add(selectedStyle);

            var pointerOverStyle = new Avalonia.Styling.Style();
            context.PushParent(pointerOverStyle);
            // Same ^ form as :selected, matched while the pointer is over the TabItem.
            pointerOverStyle.Selector = Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":pointerover");
            var pointerOverForegroundSetter = new Avalonia.Styling.Setter();
            context.PushParent(pointerOverForegroundSetter);
            pointerOverForegroundSetter.Property = Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            var pointerOverForegroundResource = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            var pointerOverForegroundBinding = pointerOverForegroundResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            pointerOverForegroundSetter.Value = pointerOverForegroundBinding;
            context.PopParent();
            pointerOverStyle.Add(pointerOverForegroundSetter);
            pointerOverStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, Value = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Avalonia.Media.Colors.Transparent)});
            var pointerOverPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            // Sets the pipe's Height to 4 while the pointer is over the tab; the pipe is shown
            // only on the selected tab, so this is visible there alone.
            pointerOverPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 4.0});
            pointerOverStyle.Add(pointerOverPipeStyle);
            context.PopParent();
            tabItemStyle.Add(pointerOverStyle);

            var pressedStyle = new Avalonia.Styling.Style();
            context.PushParent(pressedStyle);
            // :pressed only reapplies the PrimaryForegroundBrush foreground, using the same
            // extension steps as the base setter.
            pressedStyle.Selector = Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":pressed");
            var pressedForegroundSetter = new Avalonia.Styling.Setter();
            context.PushParent(pressedForegroundSetter);
            pressedForegroundSetter.Property = Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            var pressedForegroundResource = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("PrimaryForegroundBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            var pressedForegroundBinding = pressedForegroundResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            pressedForegroundSetter.Value = pressedForegroundBinding;
            context.PopParent();
            pressedStyle.Add(pressedForegroundSetter);
            context.PopParent();
            tabItemStyle.Add(pressedStyle);

            // Disabled tabs draw at half opacity; this style has no dynamic resource, so it needs
            // no push onto the parent stack.
            var disabledStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":disabled")};
            disabledStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Visual.OpacityProperty, Value = 0.5});
            tabItemStyle.Add(disabledStyle);

            // Each placement style matches on TabItem.TabStripPlacement, one style per Dock value.
            var leftPlacementStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabItem.TabStripPlacementProperty, Avalonia.Controls.Dock.Left)};
            var leftPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            // Left placement gives a 3 by 24 bar pinned to the item's left edge and centred
            // vertically.
            leftPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.WidthProperty, Value = 3.0});
            leftPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 24.0});
            leftPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 2.0, 0.0)});
            leftPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, Value = Avalonia.Layout.HorizontalAlignment.Left});
            leftPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.VerticalAlignmentProperty, Value = Avalonia.Layout.VerticalAlignment.Center});
            leftPlacementStyle.Add(leftPipeStyle);
            var leftContentStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Presenters.ContentPresenter)), "PART_ContentPresenter")};
            // Starts the header 8 units in, which puts it 8 - 3 = 5 units past the 3-wide bar that
            // shares its Panel.
            leftContentStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(8.0, 0.0, 0.0, 0.0)});
            leftPlacementStyle.Add(leftContentStyle);
            tabItemStyle.Add(leftPlacementStyle);

            // Top placement gives a 3-unit-high bar stretched across the bottom of the item, 2
            // units above the padding edge, on the side that faces the content below the strip.
            var topPlacementStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabItem.TabStripPlacementProperty, Avalonia.Controls.Dock.Top)};
            var topPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            topPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 3.0});
            topPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 0.0, 2.0)});
            topPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, Value = Avalonia.Layout.HorizontalAlignment.Stretch});
            topPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.VerticalAlignmentProperty, Value = Avalonia.Layout.VerticalAlignment.Bottom});
            topPlacementStyle.Add(topPipeStyle);
            tabItemStyle.Add(topPlacementStyle);

            var rightPlacementStyle = new Avalonia.Styling.Style();
            // Right mirrors Left, and it also right-aligns the header through
            // HorizontalContentAlignment, which the template binds to the header's
            // HorizontalAlignment.
            rightPlacementStyle.Selector = Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabItem.TabStripPlacementProperty, Avalonia.Controls.Dock.Right);
            rightPlacementStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty, Value = Avalonia.Layout.HorizontalAlignment.Right});
            var rightPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            // A 3 by 24 bar is pinned to the item's right edge and centred vertically.
            rightPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.WidthProperty, Value = 3.0});
            rightPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 24.0});
            rightPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(2.0, 0.0, 0.0, 0.0)});
            rightPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, Value = Avalonia.Layout.HorizontalAlignment.Right});
            rightPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.VerticalAlignmentProperty, Value = Avalonia.Layout.VerticalAlignment.Center});
            rightPlacementStyle.Add(rightPipeStyle);
            var rightContentStyle = new Avalonia.Styling.Style();
            rightContentStyle.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Presenters.ContentPresenter)), "PART_ContentPresenter");
            // An 8-unit right margin keeps the right-aligned header 5 units clear of the 3-wide
            // bar.
            rightContentStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 0.0, 8.0, 0.0)});
            rightPlacementStyle.Add(rightContentStyle);
            tabItemStyle.Add(rightPlacementStyle);

            var bottomPlacementStyle = new Avalonia.Styling.Style();
            // Bottom mirrors Top: the bar runs along the top edge with 2 units below the top
            // padding, on the side that faces the content above the strip.
            bottomPlacementStyle.Selector = Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), Avalonia.Controls.TabItem.TabStripPlacementProperty, Avalonia.Controls.Dock.Bottom);
            var bottomPipeStyle = new Avalonia.Styling.Style(){Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Avalonia.Controls.Shapes.Rectangle)), "PART_SelectedPipe")};
            bottomPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HeightProperty, Value = 3.0});
            bottomPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.MarginProperty, Value = new Avalonia.Thickness(0.0, 2.0, 0.0, 0.0)});
            bottomPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, Value = Avalonia.Layout.HorizontalAlignment.Stretch});
            bottomPipeStyle.Add(new Avalonia.Styling.Setter{Property = Avalonia.Layout.Layoutable.VerticalAlignmentProperty, Value = Avalonia.Layout.VerticalAlignment.Top});
            bottomPlacementStyle.Add(bottomPipeStyle);
            tabItemStyle.Add(bottomPlacementStyle);

            // Closes the tabItemStyle push, which leaves only the rootInstance push from the
            // start.
            context.PopParent();
            rootInstance.Add(tabItemStyle);
            // With the rootInstance push undone, the name scope is completed; the deferred
            // template factories keep hold of context for the builds they run later.
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Fills a new, empty Styles and returns it; the service provider is passed through as the
        /// name-scope provider.
        /// </summary>
        public static Avalonia.Styling.Styles CreateTabControlStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new Avalonia.Styling.Styles();
            BuildTabControlStyles(serviceProvider, styles);
            return styles;
        }
    }
}
