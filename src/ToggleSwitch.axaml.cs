/*
 * Builds the styles that give the Avalonia ToggleSwitch its look. One style supplies the control
 * template and the knob's slide animation. Further styles, keyed on :checked, :pointerover,
 * :pressed and :disabled, restyle named Borders inside that template. PopulateToggleSwitchStyles
 * appends everything to a caller's collection, and CreateToggleSwitchStyles wraps it for a new
 * one. ToggleSwitchTemplateClosure builds the template tree, and the BorderInState selectors reach
 * into it by part name (Path_Background, PART_Knob, PART_Knob_Net), so renaming a part on one side
 * leaves the matching style silently applying to nothing.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml;

public partial class ControlStyleLoader
{
    /// <summary>
    /// Appends ten styles in a fixed order. The order matters: when two matching styles set the
    /// same property, Avalonia applies the one added later, and the hover, pressed and disabled
    /// styles below rely on that.
    /// </summary>
    public static void PopulateToggleSwitchStyles(IServiceProvider serviceProvider, Styles styles)
    {
        var toggleSwitchStyle = new Style
        {
            Selector = Selectors.OfType(null, typeof(ToggleSwitch))
        };
        // The template content is a deferred factory wrapping BuildToggleSwitchTemplate and this
        // service provider. The tree is built when the template is applied to a switch, not while
        // the styles are being set up.
        toggleSwitchStyle.Add(new Setter
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate { Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ToggleSwitchTemplateClosure.BuildToggleSwitchTemplate, serviceProvider) }
        });
        // Animates Canvas.Left, the coordinate that moves PART_MovingKnobs between off and on,
        // with a 180 ms quintic ease-out.
        toggleSwitchStyle.Add(new Setter
        {
            Property = ToggleSwitch.KnobTransitionsProperty,
            Value = new Transitions
            {
                new DoubleTransition
                {
                    Easing = new QuinticEaseOut(),
                    Property = Canvas.LeftProperty,
                    Duration = TimeSpan.FromMilliseconds(180)
                }
            }
        });
        styles.Add(toggleSwitchStyle);

        var knobStyle = new Style
        {
            Selector = Selectors.Name(Selectors.OfType(null, typeof(Border)), "PART_Knob")
        };
        // PART_Knob only ever changes its Margin, to the small checked offset, so its single
        // transition eases that change over a full second.
        knobStyle.Add(new Setter
        {
            Property = Animatable.TransitionsProperty,
            Value = new Transitions
            {
                new ThicknessTransition
                {
                    Property = Layoutable.MarginProperty,
                    Duration = TimeSpan.FromSeconds(1),
                    Easing = new BackEaseOut()
                }
            }
        });
        styles.Add(knobStyle);

        var knobNetStyle = new Style
        {
            Selector = Selectors.Name(Selectors.OfType(null, typeof(Border)), "PART_Knob_Net")
        };
        // The state styles change the disc's Margin, Width and Height together. Each gets the same
        // 180 ms back ease-out so the three move in step, and the overshoot gives the disc a
        // slight bounce as it grows or shrinks.
        knobNetStyle.Add(new Setter
        {
            Property = Animatable.TransitionsProperty,
            Value = new Transitions
            {
                new ThicknessTransition
                {
                    Property = Layoutable.MarginProperty,
                    Duration = TimeSpan.FromMilliseconds(180),
                    Easing = new BackEaseOut()
                },
                new DoubleTransition
                {
                    Property = Layoutable.HeightProperty,
                    Duration = TimeSpan.FromMilliseconds(180),
                    Easing = new BackEaseOut()
                },
                new DoubleTransition
                {
                    Property = Layoutable.WidthProperty,
                    Duration = TimeSpan.FromMilliseconds(180),
                    Easing = new BackEaseOut()
                }
            }
        });
        styles.Add(knobNetStyle);

        // When checked, the knob moves a quarter unit right inside the moving grid.
        var checkedKnobStyle = new Style { Selector = BorderInState(":checked", "PART_Knob") };
        checkedKnobStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0.25, 0, 0, 0) });
        styles.Add(checkedKnobStyle);

        // When checked, the disc's margin drops to 0 and its size becomes 20x20, filling the 20x20
        // moving grid with its centre still at 10. Margin and size come from two styles with the
        // same selector, and both apply.
        var checkedKnobNetMarginStyle = new Style { Selector = BorderInState(":checked", "PART_Knob_Net") };
        checkedKnobNetMarginStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
        styles.Add(checkedKnobNetMarginStyle);

        var checkedKnobNetStyle = new Style { Selector = BorderInState(":checked", "PART_Knob_Net") };
        checkedKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 20d });
        checkedKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 20d });
        checkedKnobNetStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("AccentDarkestBrush") });
        styles.Add(checkedKnobNetStyle);

        // When checked, the track takes the accent fill and border in place of the primary brushes
        // bound in the template.
        var checkedBackgroundStyle = new Style { Selector = BorderInState(":checked", "Path_Background") };
        checkedBackgroundStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("AccentBackgroundBrush") });
        checkedBackgroundStyle.Add(new Setter { Property = Border.BorderBrushProperty, Value = new DynamicResourceExtension("AccentBorderBrush") });
        styles.Add(checkedBackgroundStyle);

        // On hover the disc grows to 22 with a -1 margin, spilling one unit past each edge of the
        // 20 grid while staying centred. Because this style is added after the checked styles, a
        // hovered checked switch shows 22, not 20.
        var pointerOverKnobNetStyle = new Style { Selector = BorderInState(":pointerover", "PART_Knob_Net") };
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(-1, -1, 0, -1) });
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 22d });
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 22d });
        styles.Add(pointerOverKnobNetStyle);

        // When pressed, the disc shrinks to 16 from a margin of 2, so its centre stays at 2 + 8 =
        // 10. A pressed switch is normally also hovered, and this style wins only because it comes
        // after the hover style; moved earlier, the pressed disc would stay at 22.
        var pressedKnobNetStyle = new Style { Selector = BorderInState(":pressed", "PART_Knob_Net") };
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(2, 2, 0, 2) });
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 16d });
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 16d });
        styles.Add(pressedKnobNetStyle);

        // Added last, so a switch that is both checked and disabled shows this background instead
        // of the accent one. Only the fill changes; the checked accent border brush stays.
        var disabledBackgroundStyle = new Style { Selector = BorderInState(":disabled", "Path_Background") };
        disabledBackgroundStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("PrimaryDisabledForegroundBrush") });
        styles.Add(disabledBackgroundStyle);
    }

    /// <summary>
    /// For callers that want a new collection rather than adding to an existing one.
    /// </summary>
    public static Styles CreateToggleSwitchStyles(IServiceProvider serviceProvider)
    {
        var styles = new Styles();
        PopulateToggleSwitchStyles(serviceProvider, styles);
        return styles;
    }

    private static class ToggleSwitchTemplateClosure
    {
        /// <summary>
        /// IsChecked is bool?, so null counts as not true. For true only the on presenter shows;
        /// for false or null only the off presenter shows. For every value exactly one of the two
        /// is visible.
        /// </summary>
        private static readonly FuncValueConverter<bool?, bool> IsTrue = new(v => v == true);
        private static readonly FuncValueConverter<bool?, bool> IsNotTrue = new(v => v != true);

        /// <summary>
        /// The header (Content) above a 44x24 track, Path_Background. In the track, the canvas
        /// PART_SwitchKnob holds PART_MovingKnobs, which ToggleSwitch slides by Canvas.Left from 0
        /// to the canvas width (20) when checked; in it the knob PART_Knob and its disc
        /// PART_Knob_Net, 12 wide off, 20 on. The on and off contents sit right of the track.
        /// </summary>
        public static object BuildToggleSwitchTemplate(IServiceProvider serviceProvider)
        {
            // Each part is opened with ButtonParts.Begin and closed with End, innermost first:
            // disc, knob, moving, canvas, track, then row and root. Any part added later should
            // follow the same nesting.
            var context = CreateContext(serviceProvider);
            var root = new Grid();
            context.IntermediateRoot = root;
            ButtonParts.Begin(context, root);
            // Row 0 holds the header, which sets no row; row 1 holds the track together with the
            // state content.
            root.RowDefinitions = new RowDefinitions("Auto,Auto");
            BindTemplate(root, Panel.BackgroundProperty, TemplatedControl.BackgroundProperty);

            var header = ButtonParts.Presenter(context, padding: false);
            // Leaves four units between the header and the track.
            ButtonParts.Value(header, Layoutable.MarginProperty, new Thickness(0, 0, 0, 4));
            root.Children.Add(header);

            var row = ButtonParts.Begin(context, new Grid());
            root.Children.Add(row);
            row.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            // Column 0 holds the track, which sets no column; column 1 is shared by both state
            // presenters. Left alignment makes the row hug its content instead of stretching.
            row.ColumnDefinitions = new ColumnDefinitions("Auto,Auto");
            ButtonParts.Value(row, Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left);

            var track = ButtonParts.Begin(context, new Border());
            row.Children.Add(track);
            Name(context, track, "Path_Background");
            // Inside its 1 border, the 44x24 track leaves 42x22. The 20x20 canvas with a margin of
            // 1 fills the 22 height. A knob at Canvas.Left 0 spans 1 to 21, and at 20 it spans 21
            // to 41, leaving one unit at each end.
            ButtonParts.Value(track, Layoutable.WidthProperty, 44d);
            ButtonParts.Value(track, Layoutable.HeightProperty, 24d);
            // A radius of 12 is half the height of 24, which gives the track round ends.
            ButtonParts.Value(track, Border.CornerRadiusProperty, new CornerRadius(12));
            ButtonParts.Value(track, Border.BorderThicknessProperty, new Thickness(1));
            BindResource(context, track, Border.BackgroundProperty, "PrimaryBackgroundBrush");
            BindResource(context, track, Border.BorderBrushProperty, "PrimaryBorderHoverBrush");

            var canvas = ButtonParts.Begin(context, new Canvas());
            track.Child = canvas;
            Name(context, canvas, "PART_SwitchKnob");
            ButtonParts.Value(canvas, Layoutable.WidthProperty, 20d);
            ButtonParts.Value(canvas, Layoutable.HeightProperty, 20d);
            ButtonParts.Value(canvas, Layoutable.MarginProperty, new Thickness(1));
            ButtonParts.Value(canvas, Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left);

            var moving = ButtonParts.Begin(context, new Grid());
            canvas.Children.Add(moving);
            Name(context, moving, "PART_MovingKnobs");
            ButtonParts.Value(moving, Layoutable.WidthProperty, 20d);
            ButtonParts.Value(moving, Layoutable.HeightProperty, 20d);
            // Transparent, not null: the knob takes the pointer for dragging.
            ButtonParts.Value(moving, Panel.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent));

            var knob = ButtonParts.Begin(context, new Border());
            moving.Children.Add(knob);
            Name(context, knob, "PART_Knob");

            var disc = ButtonParts.Begin(context, new Border());
            knob.Child = disc;
            Name(context, disc, "PART_Knob_Net");
            // Centred at 10 as the state styles keep it: 12 wide from 4, 20 from 0, 22 from -1.
            ButtonParts.Value(disc, Layoutable.WidthProperty, 12d);
            ButtonParts.Value(disc, Layoutable.HeightProperty, 12d);
            ButtonParts.Value(disc, Layoutable.MarginProperty, new Thickness(4, 4, 0, 4));
            ButtonParts.Value(disc, Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            ButtonParts.Value(disc, Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center);
            // A radius of 11 is half of 22, the largest disc size, used on hover.
            ButtonParts.Value(disc, Border.CornerRadiusProperty, new CornerRadius(11));
            BindResource(context, disc, Border.BackgroundProperty, "PrimaryForegroundSecondaryBrush");
            ButtonParts.End(context, disc);
            ButtonParts.End(context, knob);
            ButtonParts.End(context, moving);
            ButtonParts.End(context, canvas);
            ButtonParts.End(context, track);

            // Builds one presenter in column 1 with a 10 left margin. Its content and content
            // template are bound to the given switch properties, and it is visible only when the
            // converter turns IsChecked into true. BeginInit and EndInit bracket the setup.
            ContentPresenter StateContent(string name, AvaloniaProperty content, AvaloniaProperty template, IValueConverter visible)
            {
                var presenter = new ContentPresenter();
                presenter.BeginInit();
                row.Children.Add(presenter);
                Name(context, presenter, name);
                presenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                ButtonParts.Value(presenter, Layoutable.MarginProperty, new Thickness(10, 0, 0, 0));
                ButtonParts.Value(presenter, Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center);
                BindTemplate(presenter, ContentPresenter.ContentProperty, content);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, template);
                ButtonParts.ControlForeground(presenter);
                presenter.Bind(Visual.IsVisibleProperty, new TemplateBinding(ToggleButton.IsCheckedProperty) { Converter = visible }.ProvideValue());
                presenter.Styles.Add(ButtonParts.ForegroundFromPresenter());
                presenter.EndInit();
                return presenter;
            }

            // Both presenters occupy the same cell. Only one is ever visible, so the order in
            // which they are added does not change what is shown.
            StateContent("PART_OffContentPresenter", ToggleSwitch.OffContentProperty, ToggleSwitch.OffContentTemplateProperty, IsNotTrue);
            StateContent("PART_OnContentPresenter", ToggleSwitch.OnContentProperty, ToggleSwitch.OnContentTemplateProperty, IsTrue);

            ButtonParts.End(context, row);
            ButtonParts.End(context, root);
            return root;
        }
    }

    /// <summary>
    /// Builds "ToggleSwitch:&lt;pseudoClass&gt; /template/ Border#&lt;name&gt;", matching a named Border
    /// in the template of a switch that holds the state. The pseudo-class must include its leading
    /// colon, as every caller passes it.
    /// </summary>
    private static Selector BorderInState(string pseudoClass, string name)
    {
        // Built from the inside out: the ToggleSwitch type, then the pseudo-class on it, then the
        // template step, then Border, then the name. This matches the left-to-right reading of the
        // selector text.
        return Selectors.Name(
            Selectors.OfType(
                Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(ToggleSwitch)), pseudoClass)),
                typeof(Border)),
            name);
    }
}
