/*
 * Builds the templates of ListBox, ListBoxItem and their Segmented variants from two shared
 * helpers: BuildFrame returns a rounded Border still open for initialisation, and
 * BuildItemsPresenter returns a finished, named items presenter. The plain list puts the presenter
 * inside a named ScrollViewer whose settings come from the ListBox. The segmented list puts the
 * presenter straight into the frame and lays the segments out with a one-row UniformGrid. Both
 * item templates stack layers in one cell that start hidden or small and animate when state styles
 * change them. Within each template, every BeginInit is matched by an EndInit and every PushParent
 * by a PopParent, the inner ones first.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// The templates of ListBox, ListBoxItem and their Segmented variants (styles in ListBox.axaml.cs).
        /// </summary>
        private static class ListBoxTemplateClosure
        {
            // The frame (Border) that both ListBox templates share: background, border and corners of the list.
            private static Border BuildFrame(XamlIlContext.Context<Styles> context)
            {
                var frame = new Border();
                // Only BeginInit is called here: the caller pushes the frame, adds its child and
                // calls EndInit, as both ListBox builders do.
                frame.BeginInit();
                // Making the frame the intermediate root here means each caller's template root is
                // this Border, which both callers return.
                context.IntermediateRoot = frame;
                Name(context, frame, "border");
                BindFrame(frame);
                // Clipping keeps the items inside the rounded corners.
                frame.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
                return frame;
            }

            /// <summary>
            /// Returns the presenter already closed by EndInit and named before it has a parent, so
            /// the caller only attaches it.
            /// </summary>
            private static ItemsPresenter BuildItemsPresenter(XamlIlContext.Context<Styles> context)
            {
                var itemsPresenter = new ItemsPresenter();
                itemsPresenter.BeginInit();
                Name(context, itemsPresenter, "PART_ItemsPresenter");
                // The list's ItemsPanel decides which panel the presenter creates, and the list's
                // Padding becomes the presenter's margin.
                BindTemplate(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
                BindTemplate(itemsPresenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                itemsPresenter.EndInit();
                return itemsPresenter;
            }

            /// <summary>
            /// ListBox: a rounded frame holding the scroll viewer (PART_ScrollViewer) and the items (PART_ItemsPresenter).
            /// </summary>
            public static object BuildListBoxTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var frame = BuildFrame(context);
                // The frame is pushed so the named scroller and presenter below are built with the
                // frame as the current parent in the context.
                context.PushParent(frame);

                var scrollViewer = new ScrollViewer();
                scrollViewer.BeginInit();
                frame.Child = scrollViewer;
                // ListBox looks its scroller up by this name (keyboard paging, ScrollIntoView).
                Name(context, scrollViewer, "PART_ScrollViewer");
                // The ListBox style sets these as attached values on the ListBox: pass them on.
                BindTemplate(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollViewer.HorizontalScrollBarVisibilityProperty);
                BindTemplate(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollViewer.VerticalScrollBarVisibilityProperty);
                BindTemplate(scrollViewer, ScrollViewer.IsScrollChainingEnabledProperty, ScrollViewer.IsScrollChainingEnabledProperty);
                BindTemplate(scrollViewer, ScrollViewer.IsScrollInertiaEnabledProperty, ScrollViewer.IsScrollInertiaEnabledProperty);
                BindTemplate(scrollViewer, ScrollViewer.IsDeferredScrollingEnabledProperty, ScrollViewer.IsDeferredScrollingEnabledProperty);
                BindTemplate(scrollViewer, ScrollViewer.AllowAutoHideProperty, ScrollViewer.AllowAutoHideProperty);
                // This is passed on too, so a focused item is scrolled into view only when the
                // ListBox's own value allows it.
                BindTemplate(scrollViewer, ScrollViewer.BringIntoViewOnFocusChangeProperty, ScrollViewer.BringIntoViewOnFocusChangeProperty);
                BindTemplate(scrollViewer, ScrollViewer.HorizontalSnapPointsTypeProperty, ScrollViewer.HorizontalSnapPointsTypeProperty);
                BindTemplate(scrollViewer, ScrollViewer.VerticalSnapPointsTypeProperty, ScrollViewer.VerticalSnapPointsTypeProperty);
                // The presenter comes back already initialised, so it is attached before the
                // scroller's own EndInit.
                scrollViewer.Content = BuildItemsPresenter(context);
                scrollViewer.EndInit();

                // This pop matches the PushParent made right after BuildFrame, and it comes before
                // the frame's EndInit.
                context.PopParent();
                frame.EndInit();
                return frame;
            }

            /// <summary>
            /// ListBoxItem: a hover/selection layer (Grid PART_Background, hidden until a state style
            /// raises its opacity), the accent bar (Rectangle SelectionIndicator) and the content.
            /// </summary>
            public static object BuildItemTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                root.BeginInit();
                context.IntermediateRoot = root;
                context.PushParent(root);
                BindFrame(root);

                // With no rows or columns defined, the three children share one cell and are drawn
                // in the order they are added: the selection layer, then the indicator, then the
                // content on top.
                var grid = new Grid();
                grid.BeginInit();
                root.Child = grid;
                context.PushParent(grid);

                // Hover and selection layer
                var background = new Grid();
                background.BeginInit();
                grid.Children.Add(background);
                context.PushParent(background);
                Name(context, background, "PART_Background");
                // Opacity 0 hides the layer without taking it out of layout, and the transition
                // spreads any change of Opacity, for example from 0 to 1, over 120 ms.
                background.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
                background.SetValue(Animatable.TransitionsProperty, new Transitions
                {
                    new DoubleTransition { Property = Visual.OpacityProperty, Duration = TimeSpan.FromMilliseconds(120) }
                }, BindingPriority.Template);
                // The fill Border is what gets painted: it follows the item's CornerRadius and
                // takes the PrimaryBackgroundOverBrush resource, while the outer Grid's opacity
                // fades it in and out.
                var backgroundFill = new Border();
                backgroundFill.BeginInit();
                background.Children.Add(backgroundFill);
                context.PushParent(backgroundFill);
                BindTemplate(backgroundFill, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindResource(context, backgroundFill, Border.BackgroundProperty, "PrimaryBackgroundOverBrush");
                context.PopParent();
                backgroundFill.EndInit();
                // The pops unwind the fill and then the layer, in reverse order of the pushes,
                // each before the matching EndInit.
                context.PopParent();
                background.EndInit();

                // Selection indicator: hidden until hovered or selected; the state styles scale it.
                var indicator = new Rectangle();
                indicator.BeginInit();
                grid.Children.Add(indicator);
                context.PushParent(indicator);
                Name(context, indicator, "SelectionIndicator");
                // A 3 by 16 px bar with corner radii of 1.5 px, half its width, so both ends are
                // fully rounded.
                indicator.SetValue(Layoutable.WidthProperty, 3d, BindingPriority.Template);
                indicator.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
                indicator.SetValue(Rectangle.RadiusXProperty, 1.5, BindingPriority.Template);
                indicator.SetValue(Rectangle.RadiusYProperty, 1.5, BindingPriority.Template);
                // Left alignment plus the 6 px left margin places the bar from x = 6 to x = 9
                // inside the item.
                indicator.SetValue(Layoutable.MarginProperty, new Thickness(6, 0, 0, 0), BindingPriority.Template);
                indicator.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
                indicator.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // Unlike opacity 0, IsVisible false also keeps the bar out of layout.
                indicator.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                BindResource(context, indicator, Shape.FillProperty, "AccentBackgroundBrush");
                // scaleY(0.7) shortens the bar about its centre to 70 %, so 16 × 0.7 = 11.2 px
                // tall; a RenderTransform does not change the bar's layout size.
                indicator.SetValue(Visual.RenderTransformProperty, TransformOperations.Parse("scaleY(0.7)"), BindingPriority.Template);
                // When a state style replaces the transform, the change runs over 200 ms with an
                // exponential ease-out, so the bar moves quickly at first and then settles slowly.
                indicator.SetValue(Animatable.TransitionsProperty, new Transitions
                {
                    new TransformOperationsTransition
                    {
                        Property = Visual.RenderTransformProperty,
                        Duration = TimeSpan.FromMilliseconds(200),
                        Easing = new ExponentialEaseOut()
                    }
                }, BindingPriority.Template);
                context.PopParent();
                indicator.EndInit();

                // Content. Not named PART_ContentPresenter: FluentTheme's ListBoxItem states would paint it.
                var contentPresenter = new ContentPresenter();
                contentPresenter.BeginInit();
                grid.Children.Add(contentPresenter);
                Name(context, contentPresenter, "ContentPresenter");
                // Content, template, padding and both content alignments all come from the
                // ListBoxItem, so its own setters place the content.
                BindTemplate(contentPresenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(contentPresenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(contentPresenter, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
                BindTemplate(contentPresenter, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(contentPresenter, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                contentPresenter.EndInit();

                // The Grid is popped and closed before the root, in reverse order of how they were
                // opened.
                context.PopParent();
                grid.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// ListBox.Segmented: the segments side by side, each as wide as the widest.
            /// </summary>
            public static object BuildSegmentedItemsPanel(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var panel = new UniformGrid();
                panel.BeginInit();
                context.IntermediateRoot = panel;
                // Rows = 1 with no column count puts every item in one row with one equal cell
                // each; for example, three segments whose widest wants 80 px ask for 240 px, and
                // in 300 px each segment gets 100 px.
                panel.SetValue(UniformGrid.RowsProperty, 1, BindingPriority.Template);
                panel.EndInit();
                return panel;
            }

            /// <summary>
            /// ListBox.Segmented: the frame and the items, without a scroll viewer (segments do not scroll).
            /// </summary>
            public static object BuildSegmentedListBoxTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var frame = BuildFrame(context);
                context.PushParent(frame);
                // Built while the frame is pushed, as in BuildListBoxTemplate, then set as the
                // frame's only child.
                var itemsPresenter = BuildItemsPresenter(context);
                frame.Child = itemsPresenter;
                // A 2 px inset between the frame and the segments.
                itemsPresenter.SetValue(Layoutable.MarginProperty, new Thickness(2), BindingPriority.Template);
                context.PopParent();
                frame.EndInit();
                return frame;
            }

            /// <summary>
            /// ListBoxItem.Segmented: a card (Border PART_Background) with its outline (Border PART_Border),
            /// the content, and the accent strip at the bottom (Border PART_SelectedBorder). All three start
            /// hidden; the state styles show them.
            /// </summary>
            public static object BuildSegmentedItemTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                // A Grid with no definitions, so all four children share one cell and later ones
                // are drawn over earlier ones: card, outline, content, strip.
                var root = new Grid();
                root.BeginInit();
                context.IntermediateRoot = root;
                context.PushParent(root);

                // Creates a Border that is already added to the Grid and named, follows the item's
                // CornerRadius, starts at the given opacity and fades Opacity changes over 120 ms.
                // It leaves the Border open after BeginInit, so the caller pushes it, sets its
                // brush, pops it and then calls EndInit.
                Border Layer(string name, double opacity)
                {
                    var layer = new Border();
                    layer.BeginInit();
                    // Adding the layer to the Grid here makes the call order the drawing order.
                    root.Children.Add(layer);
                    Name(context, layer, name);
                    BindTemplate(layer, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                    layer.SetValue(Visual.OpacityProperty, opacity, BindingPriority.Template);
                    layer.SetValue(Animatable.TransitionsProperty, new Transitions
                    {
                        new DoubleTransition { Property = Visual.OpacityProperty, Duration = TimeSpan.FromMilliseconds(120) }
                    }, BindingPriority.Template);
                    return layer;
                }

                var background = Layer("PART_Background", 0d);
                context.PushParent(background);
                BindResource(context, background, Border.BackgroundProperty, "PrimaryBackgroundBrush");
                context.PopParent();
                background.EndInit();

                // The outline is a separate Border with a 1 px border and no background, so its
                // opacity can change independently of the card's.
                var outline = Layer("PART_Border", 0d);
                context.PushParent(outline);
                BindResource(context, outline, Border.BorderBrushProperty, "PrimaryBorderBrush");
                outline.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
                context.PopParent();
                outline.EndInit();

                var contentPresenter = new ContentPresenter();
                contentPresenter.BeginInit();
                root.Children.Add(contentPresenter);
                Name(context, contentPresenter, "ContentPresenter");
                // The presenter also paints the item's own Background with the item's corners,
                // above the card and outline layers.
                BindTemplate(contentPresenter, ContentPresenter.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(contentPresenter, ContentPresenter.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindTemplate(contentPresenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(contentPresenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(contentPresenter, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
                // Segments centre their label.
                contentPresenter.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                BindTemplate(contentPresenter, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                contentPresenter.EndInit();

                // Accent strip: 3 px tall, its width set by the state styles (8 hover, 20 selected...).
                var strip = Layer("PART_SelectedBorder", 0d);
                context.PushParent(strip);
                BindResource(context, strip, Border.BackgroundProperty, "AccentBackgroundBrush");
                strip.SetValue(Border.CornerRadiusProperty, new CornerRadius(1.5), BindingPriority.Template);
                strip.SetValue(Layoutable.HeightProperty, 3d, BindingPriority.Template);
                // The width starts at 0, and the Width transition below is a 250 ms ease-out, so
                // when a state style sets a width such as 20, the centred strip widens evenly from
                // its middle.
                strip.SetValue(Layoutable.WidthProperty, 0d, BindingPriority.Template);
                strip.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                strip.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
                // Bottom alignment with a 2 px bottom margin keeps the 3 px strip between 2 and 5
                // px above the item's lower edge.
                strip.SetValue(Layoutable.MarginProperty, new Thickness(0, 0, 0, 2), BindingPriority.Template);
                // This Transitions value replaces the one Layer gave the strip, so it lists the
                // Opacity transition again beside the Width transition.
                strip.SetValue(Animatable.TransitionsProperty, new Transitions
                {
                    new DoubleTransition { Property = Visual.OpacityProperty, Duration = TimeSpan.FromMilliseconds(120) },
                    new DoubleTransition { Property = Layoutable.WidthProperty, Duration = TimeSpan.FromMilliseconds(250), Easing = new ExponentialEaseOut() }
                }, BindingPriority.Template);
                context.PopParent();
                strip.EndInit();

                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
