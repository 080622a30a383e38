/*
 * Builds the ScrollBar look as one Styles collection. CreateScrollBarStyles makes an empty
 * collection and PopulateScrollBarStyles fills it in a fixed order: first the Thumb and
 * RepeatButton part styles keyed by the "scrollbar", "scrollbar-page" and "scrollbar-line"
 * classes, then the ScrollBar base, orientation and pointer-over styles. The orientation styles
 * set templates whose content the ScrollBarTemplateClosure builders create lazily. Those builders
 * add the same classes and names, so the part styles reach into every bar. One context object is
 * shared by the style setup and, through the deferred factories, by template building, and its
 * parent stack must stay balanced.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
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
        private static unsafe void PopulateScrollBarStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The context is tied to the collection being filled and to the style's resource path.
            // It is also passed to every deferred template factory below.
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/BasicControls/ScrollBar.axaml", styles);
            // Pushed here and popped at the end of the method, so every style pushed in between
            // nests under it. Each PushParent below is matched by a PopParent before that style is
            // added.
            context.PushParent(styles);

            // Base thumb style. The state styles for the same selector are added after it, so
            // their Background applies over this one while the state holds.
            var thumb = new Style(x => x.OfType<Thumb>().Class("scrollbar"));
            // A style is pushed only while its DynamicResource value is provided, as for every
            // resource-reading style here. Styles with fixed brushes skip the push.
            context.PushParent(thumb);
            thumb.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundBrush").ProvideValue(context)));
            thumb.Setters.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6, 6, 6, 6)));
            // The template content is not built here. The factory calls BuildThumbTemplate with
            // the shared context when a Thumb applies the template.
            thumb.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ScrollBarTemplateClosure.BuildThumbTemplate, context)
            }));
            context.PopParent();
            styles.Add(thumb);

            var thumbPointerOver = new Style(x => x.OfType<Thumb>().Class("scrollbar").Class(":pointerover"));
            context.PushParent(thumbPointerOver);
            thumbPointerOver.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush").ProvideValue(context)));
            context.PopParent();
            styles.Add(thumbPointerOver);

            var thumbPressed = new Style(x => x.OfType<Thumb>().Class("scrollbar").Class(":pressed"));
            // A fixed brush rather than a resource, so the pressed colour does not follow resource
            // changes the way the DynamicResource brushes do.
            thumbPressed.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Silver)));
            styles.Add(thumbPressed);

            var thumbDisabled = new Style(x => x.OfType<Thumb>().Class("scrollbar").Class(":disabled"));
            context.PushParent(thumbDisabled);
            thumbDisabled.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryDisabledForegroundBrush").ProvideValue(context)));
            context.PopParent();
            styles.Add(thumbDisabled);

            // Page buttons are the track areas on either side of the thumb. Transparent and at
            // opacity 0, they are not seen, but they still stretch to fill their share of the
            // Track.
            var pageButton = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-page"));
            pageButton.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            pageButton.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            pageButton.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            pageButton.Setters.Add(new Setter(Visual.OpacityProperty, 0d));
            pageButton.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ScrollBarTemplateClosure.BuildPageButtonTemplate, context)
            }));
            styles.Add(pageButton);

            // Line buttons start at opacity 0. The ScrollBar pointer-over style near the end of
            // this method shows them only while the pointer is over the bar.
            var lineButton = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line"));
            lineButton.Setters.Add(new Setter(Visual.OpacityProperty, 0d));
            // This Foreground colours the arrow, because Bar binds the arrow Path's Fill to the
            // button's Foreground. The pointer-over, pressed and disabled styles below swap it.
            lineButton.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(4284900966u)));
            lineButton.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ScrollBarTemplateClosure.BuildLineButtonTemplate, context)
            }));
            styles.Add(lineButton);

            var linePointerOver = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":pointerover"));
            linePointerOver.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(4281545523u)));
            styles.Add(linePointerOver);

            // Template() reaches inside the line button's template to the ContentPresenter built
            // by BuildLineButtonTemplate, so hover colours its box as well as the arrow.
            var linePointerOverPresenter = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":pointerover").Template().OfType<ContentPresenter>());
            linePointerOverPresenter.Setters.Add(new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(4293980400u)));
            linePointerOverPresenter.Setters.Add(new Setter(ContentPresenter.BorderBrushProperty, new ImmutableSolidColorBrush(4290493371u)));
            styles.Add(linePointerOverPresenter);

            // Pressed and disabled each come as a pair, one for the button's Foreground (the
            // arrow) and one for the presenter's background and border inside its template.
            var linePressed = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":pressed"));
            linePressed.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(Colors.Black)));
            styles.Add(linePressed);

            var linePressedPresenter = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":pressed").Template().OfType<ContentPresenter>());
            linePressedPresenter.Setters.Add(new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(4293454056u)));
            linePressedPresenter.Setters.Add(new Setter(ContentPresenter.BorderBrushProperty, new ImmutableSolidColorBrush(4289374890u)));
            styles.Add(linePressedPresenter);

            var lineDisabled = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":disabled"));
            lineDisabled.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(4289374890u)));
            styles.Add(lineDisabled);

            var lineDisabledPresenter = new Style(x => x.OfType<RepeatButton>().Class("scrollbar-line").Class(":disabled").Template().OfType<ContentPresenter>());
            lineDisabledPresenter.Setters.Add(new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(4294638330u)));
            lineDisabledPresenter.Setters.Add(new Setter(ContentPresenter.BorderBrushProperty, new ImmutableSolidColorBrush(4293848814u)));
            styles.Add(lineDisabledPresenter);

            // Base settings for every ScrollBar, which the orientation styles below narrow. A
            // vertical bar ends up with Width and MinWidth 6 instead of MinWidth 12, while a
            // horizontal bar keeps MinHeight 12 and gets Height 12.
            var scrollBar = new Style(x => x.OfType<ScrollBar>());
            scrollBar.Setters.Add(new Setter(Layoutable.MinWidthProperty, 12d));
            scrollBar.Setters.Add(new Setter(Layoutable.MinHeightProperty, 12d));
            scrollBar.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            scrollBar.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(4281545523u)));
            scrollBar.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            styles.Add(scrollBar);

            // Each orientation gets its own template factory, and the two differ only in the
            // Orientation passed to Bar.
            var vertical = new Style(x => x.OfType<ScrollBar>().Class(":vertical"));
            vertical.Setters.Add(new Setter(Layoutable.WidthProperty, 6d));
            vertical.Setters.Add(new Setter(Layoutable.MinWidthProperty, 6d));
            vertical.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ScrollBarTemplateClosure.BuildVerticalTemplate, context)
            }));
            styles.Add(vertical);

            var horizontal = new Style(x => x.OfType<ScrollBar>().Class(":horizontal"));
            // The 12 height pairs with the Track's vertical margin of 3 in Bar: 12 − 3 − 3 leaves
            // 6 for the thumb, the same as the vertical bar's width.
            horizontal.Setters.Add(new Setter(Layoutable.HeightProperty, 12d));
            horizontal.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&ScrollBarTemplateClosure.BuildHorizontalTemplate, context)
            }));
            styles.Add(horizontal);

            // The template binds the root Border's Background to this property, so hovering tints
            // the whole bar, which is transparent at rest.
            var scrollBarPointerOver = new Style(x => x.OfType<ScrollBar>().Class(":pointerover"));
            context.PushParent(scrollBarPointerOver);
            scrollBarPointerOver.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush").ProvideValue(context)));
            context.PopParent();
            styles.Add(scrollBarPointerOver);

            // Bar creates TrackRect at opacity 0. This style gives it Fill, Stroke and Opacity 1
            // while the pointer is over the bar, and the name must match the one Bar assigns.
            var trackRect = new Style(x => x.OfType<ScrollBar>().Class(":pointerover").Template().OfType<Rectangle>().Name("TrackRect"));
            context.PushParent(trackRect);
            trackRect.Setters.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush").ProvideValue(context)));
            trackRect.Setters.Add(new Setter(Shape.StrokeProperty, new DynamicResourceExtension("PrimaryBackgroundOverBrush").ProvideValue(context)));
            trackRect.Setters.Add(new Setter(Visual.OpacityProperty, 1d));
            context.PopParent();
            styles.Add(trackRect);

            // Targets the Thumb inside the bar's template while the bar is hovered, with a fixed
            // colour. It matches alongside the Thumb.scrollbar styles above.
            var pointerOverThumb = new Style(x => x.OfType<ScrollBar>().Class(":pointerover").Template().OfType<Thumb>());
            pointerOverThumb.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(4291875024u)));
            styles.Add(pointerOverThumb);

            // Without this style, both line buttons stay at the opacity 0 set by the
            // scrollbar-line style.
            var pointerOverLine = new Style(x => x.OfType<ScrollBar>().Class(":pointerover").Template().OfType<RepeatButton>().Class("scrollbar-line"));
            pointerOverLine.Setters.Add(new Setter(Visual.OpacityProperty, 1d));
            styles.Add(pointerOverLine);

            // Pops the styles collection pushed at the start, returning the parent stack to its
            // state on entry.
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Static builders that the style templates point to. Each takes the service provider from
        /// the deferred factory, makes its own context, and returns the root control of the
        /// template.
        /// </summary>
        private static class ScrollBarTemplateClosure
        {
            // Thumb.scrollbar: a rounded bar in the thumb's Background.
            public static object BuildThumbTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                // Every builder sets IntermediateRoot to its root before calling Begin on it.
                context.IntermediateRoot = border;
                ButtonParts.Begin(context, border);
                // The Border takes Background and CornerRadius from the Thumb, so the
                // Thumb.scrollbar styles (radius 6 and the state brushes) decide what is drawn.
                BindTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(border, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                // Each End closes the control opened by the matching Begin. Across these builders,
                // controls are closed in reverse order of opening.
                ButtonParts.End(context, border);
                return border;
            }

            // RepeatButton.scrollbar-page: the track on either side of the thumb.
            public static object BuildPageButtonTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                context.IntermediateRoot = border;
                ButtonParts.Begin(context, border);
                // Only Background is passed through, and the scrollbar-page style sets it to
                // Transparent.
                BindTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                ButtonParts.End(context, border);
                return border;
            }

            // RepeatButton.scrollbar-line: its arrow in a ContentPresenter that the state styles colour.
            public static object BuildLineButtonTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var presenter = new ContentPresenter();
                context.IntermediateRoot = presenter;
                ButtonParts.Begin(context, presenter);
                Name(context, presenter, "PART_ContentPresenter");
                // The content shown is the arrow Path that Bar puts into each line button.
                BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                // Transparent with radius 3 is the resting look. The presenter styles in
                // PopulateScrollBarStyles target this ContentPresenter for the hover, pressed and
                // disabled states.
                ButtonParts.Value(presenter, ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent));
                ButtonParts.Value(presenter, ContentPresenter.CornerRadiusProperty, new CornerRadius(3));
                ButtonParts.Value(presenter, ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
                ButtonParts.Value(presenter, ContentPresenter.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                ButtonParts.End(context, presenter);
                return presenter;
            }

            // ScrollBar:vertical
            public static object BuildVerticalTemplate(IServiceProvider serviceProvider) => Bar(serviceProvider, Orientation.Vertical);

            // ScrollBar:horizontal
            public static object BuildHorizontalTemplate(IServiceProvider serviceProvider) => Bar(serviceProvider, Orientation.Horizontal);

            /// <summary>
            /// The bar: TrackRect under a line button, the Track (page buttons and thumb) and the
            /// other line button, in a row (horizontal) or a column (vertical).
            /// </summary>
            private static Border Bar(IServiceProvider serviceProvider, Orientation orientation)
            {
                var context = CreateContext(serviceProvider);
                // This one flag chooses rows or columns, Grid.Row or Grid.Column, the arrow shapes
                // and sizes, the Track's direction and whether the Track gets a margin.
                bool vertical = orientation == Orientation.Vertical;
                var root = new Border();
                context.IntermediateRoot = root;
                ButtonParts.Begin(context, root);
                // Background and BorderBrush come from the ScrollBar, which the base style sets to
                // Transparent and the pointer-over style changes.
                BindTemplate(root, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(root, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                ButtonParts.Value(root, Border.CornerRadiusProperty, new CornerRadius(3));

                // Begin hands back the control it is given, so the Grid can be created inline and
                // kept for adding children.
                var grid = ButtonParts.Begin(context, new Grid());
                root.Child = grid;
                // Auto,*,Auto gives each line button its fixed 12 and the Track the rest. For
                // example, a vertical bar 100 high splits into 12, 76 and 12.
                if (vertical)
                    grid.RowDefinitions = new RowDefinitions("Auto,*,Auto");
                else
                    grid.ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto");

                void Place(Control control, int index)
                {
                    // Writes Grid.Row on vertical bars and Grid.Column on horizontal ones. Index 2
                    // on a vertical bar puts the control in the last Auto row.
                    control.SetValue(vertical ? Grid.RowProperty : Grid.ColumnProperty, index, BindingPriority.Template);
                }

                // Added to the grid first, so the children added later are drawn over it. A span
                // of 3 covers both line buttons and the Track.
                var trackRect = ButtonParts.Begin(context, new Rectangle());
                grid.Children.Add(trackRect);
                Name(context, trackRect, "TrackRect");
                trackRect.SetValue(vertical ? Grid.RowSpanProperty : Grid.ColumnSpanProperty, 3, BindingPriority.Template);
                ButtonParts.Value(trackRect, Rectangle.RadiusXProperty, 3d);
                ButtonParts.Value(trackRect, Rectangle.RadiusYProperty, 3d);
                // Fill comes from the resource here, while the opacity of 0 keeps it unseen until
                // the pointer-over style sets Opacity 1.
                BindResource(context, trackRect, Shape.FillProperty, "PrimaryBackgroundOverBrush");
                ButtonParts.Value(trackRect, Visual.OpacityProperty, 0d);
                ButtonParts.End(context, trackRect);

                RepeatButton LineButton(string name, string arrow, int index)
                {
                    // Each line button goes into the grid before it is named and placed. Its arrow
                    // is 4 square on a vertical bar (6 wide) and 6 square on a horizontal one (12
                    // high).
                    var button = ButtonParts.Begin(context, new RepeatButton());
                    grid.Children.Add(button);
                    Name(context, button, name);
                    button.Classes.Add("scrollbar-line");
                    Place(button, index);
                    // With Focusable false, pressing a line button does not take keyboard focus.
                    ButtonParts.Value(button, InputElement.FocusableProperty, false);
                    // Fixes the size along the bar's axis to 12, which is what the Auto row or
                    // column then gives it.
                    ButtonParts.Value(button, vertical ? Layoutable.HeightProperty : Layoutable.WidthProperty, 12d);
                    var path = new Path
                    {
                        Data = Geometry.Parse(arrow),
                        Stretch = Stretch.Uniform,
                        Width = vertical ? 4 : 6,
                        Height = vertical ? 4 : 6
                    };
                    // Binding Fill to the button's own Foreground lets the scrollbar-line state
                    // styles recolour the arrow without touching the Path.
                    path.Bind(Shape.FillProperty, new Binding(nameof(TemplatedControl.Foreground)) { Source = button });
                    button.Content = path;
                    ButtonParts.End(context, button);
                    return button;
                }

                RepeatButton PageButton(string name)
                {
                    // Page buttons are not added to the grid, because assigning them to the
                    // Track's DecreaseButton or IncreaseButton makes the Track host and arrange
                    // them.
                    var button = ButtonParts.Begin(context, new RepeatButton());
                    Name(context, button, name);
                    button.Classes.Add("scrollbar-page");
                    ButtonParts.Value(button, InputElement.FocusableProperty, false);
                    ButtonParts.End(context, button);
                    return button;
                }

                // ScrollBar finds its line buttons as PART_LineUpButton and PART_LineDownButton in
                // both orientations.
                LineButton("PART_LineUpButton", vertical ? "M 0,4 L 4,0 L 8,4 Z" : "M 4,0 L 0,4 L 4,8 Z", 0);

                // The Track fills the middle cell and mirrors the ScrollBar's range, value,
                // viewport size and orientation. Together these set the thumb's size and position.
                var track = ButtonParts.Begin(context, new Track());
                grid.Children.Add(track);
                Place(track, 1);
                BindTemplate(track, Track.MinimumProperty, RangeBase.MinimumProperty);
                BindTemplate(track, Track.MaximumProperty, RangeBase.MaximumProperty);
                // TwoWay, so dragging the thumb writes the new Value back to the ScrollBar.
                BindTemplate(track, Track.ValueProperty, RangeBase.ValueProperty, BindingMode.TwoWay);
                BindTemplate(track, Track.ViewportSizeProperty, ScrollBar.ViewportSizeProperty);
                BindTemplate(track, Track.OrientationProperty, ScrollBar.OrientationProperty);
                // Reads ScrollViewer's deferred-scrolling attached property from the ScrollBar to
                // decide whether a thumb drag updates Value only when it ends.
                BindTemplate(track, Track.DeferThumbDragProperty, ScrollViewer.IsDeferredScrollingEnabledProperty);
                // Reversed only on vertical bars, so Value grows downwards towards
                // PART_LineDownButton. Horizontal bars grow towards the right.
                ButtonParts.Value(track, Track.IsDirectionReversedProperty, vertical);
                if (!vertical)
                {
                    // The horizontal bar is 12 high; its thumb is as thin as the vertical one.
                    ButtonParts.Value(track, Layoutable.MarginProperty, new Thickness(0, 3));
                }
                // The Decrease area lies before the thumb and the Increase area after it, named as
                // the up and down page parts in both orientations.
                track.DecreaseButton = PageButton("PART_PageUpButton");
                track.IncreaseButton = PageButton("PART_PageDownButton");
                // The scrollbar class lets the Thumb.scrollbar styles, and with them the thumb
                // template, apply to this thumb.
                var thumb = ButtonParts.Begin(context, new Thumb());
                thumb.Classes.Add("scrollbar");
                ButtonParts.End(context, thumb);
                track.Thumb = thumb;
                ButtonParts.End(context, track);

                // Goes into the last cell, index 2, after the Track, so the grid's children end up
                // in order: TrackRect, up button, Track, down button.
                LineButton("PART_LineDownButton", vertical ? "M 0,0 L 8,0 L 4,4 Z" : "M 0,0 L 4,4 L 0,8 Z", 2);

                ButtonParts.End(context, grid);
                ButtonParts.End(context, root);
                return root;
            }
        }

        /// <summary>
        /// Returns a new collection on each call, filled by PopulateScrollBarStyles with the given
        /// service provider.
        /// </summary>
        internal static Styles CreateScrollBarStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulateScrollBarStyles(serviceProvider, styles);
            return styles;
        }
    }
}
