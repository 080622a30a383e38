using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml;

public partial class ControlStyleLoader
{
    public static void PopulateStyles2(IServiceProvider serviceProvider, Styles styles)
    {
        var toggleSwitchStyle = new Style
        {
            Selector = Selectors.OfType(null, typeof(ToggleSwitch))
        };
        toggleSwitchStyle.Add(new Setter
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new FuncControlTemplate((parent, scope) => (Control)TemplateBuilderClosure.Build_1(serviceProvider))
        });
        toggleSwitchStyle.Add(new Setter
        {
            Property = ToggleSwitch.KnobTransitionsProperty,
            Value = new Transitions
            {
                new DoubleTransition
                {
                    // This covers only Canvas.Left, the knob's horizontal slide. It is separate
                    // from the per-part margin and size transitions below.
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
        knobStyle.Add(new Setter
        {
            Property = Animatable.TransitionsProperty,
            Value = new Transitions
            {
                new ThicknessTransition
                {
                    // Runs one second while the knob-net margin, width and height run for 180 ms.
                    // BackEaseOut overshoots slightly before settling.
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
        knobNetStyle.Add(new Setter
        {
            Property = Animatable.TransitionsProperty,
            Value = new Transitions
            {
                new ThicknessTransition
                {
                    // Margin, height and width share one duration and easing so the knob's size
                    // and position stay in step while it resizes.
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

        // A quarter-pixel left margin makes the 1-second Margin transition on PART_Knob run each
        // time the switch is checked or unchecked.
        var checkedKnobStyle = new Style { Selector = BorderInState(":checked", "PART_Knob") };
        checkedKnobStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0.25, 0, 0, 0) });
        styles.Add(checkedKnobStyle);

        var checkedKnobNetMarginStyle = new Style { Selector = BorderInState(":checked", "PART_Knob_Net") };
        checkedKnobNetMarginStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
        styles.Add(checkedKnobNetMarginStyle);

        // This state's margin lives in its own style. Hover and press styles added later override
        // it with their own margin, width and height.
        var checkedKnobNetStyle = new Style { Selector = BorderInState(":checked", "PART_Knob_Net") };
        checkedKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 20d });
        checkedKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 20d });
        checkedKnobNetStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("AccentDarkestBrush") });
        styles.Add(checkedKnobNetStyle);

        var checkedBackgroundStyle = new Style { Selector = BorderInState(":checked", "Path_Background") };
        checkedBackgroundStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("AccentBackgroundBrush") });
        checkedBackgroundStyle.Add(new Setter { Property = Border.BorderBrushProperty, Value = new DynamicResourceExtension("AccentBorderBrush") });
        styles.Add(checkedBackgroundStyle);

        var pointerOverKnobNetStyle = new Style { Selector = BorderInState(":pointerover", "PART_Knob_Net") };
        // Hover grows the knob from 20 to 22 and pulls the margin out by 1 on top, bottom and
        // left, so the larger knob stays centred where the 20-wide knob sat.
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(-1, -1, 0, -1) });
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 22d });
        pointerOverKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 22d });
        styles.Add(pointerOverKnobNetStyle);

        var pressedKnobNetStyle = new Style { Selector = BorderInState(":pressed", "PART_Knob_Net") };
        // Press shrinks the knob to 16 and pushes the margin in by 2 on three sides, keeping the
        // same centre as the 20-wide knob: (20 - 16) / 2 = 2.
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(2, 2, 0, 2) });
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 16d });
        pressedKnobNetStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 16d });
        styles.Add(pressedKnobNetStyle);

        // Only the track background changes when disabled. The knob keeps whatever checked or
        // unchecked look it already has.
        var disabledBackgroundStyle = new Style { Selector = BorderInState(":disabled", "Path_Background") };
        disabledBackgroundStyle.Add(new Setter { Property = Border.BackgroundProperty, Value = new DynamicResourceExtension("PrimaryDisabledForegroundBrush") });
        styles.Add(disabledBackgroundStyle);
    }

    /// <summary>
    /// Returns a new Styles collection on each call, so separate callers never share style
    /// instances.
    /// </summary>
    public static Styles CreateStyles2(IServiceProvider serviceProvider)
    {
        var styles = new Styles();
        PopulateStyles2(serviceProvider, styles);
        return styles;
    }

    /// <summary>
    /// Builds "ToggleSwitch:&lt;pseudoClass&gt; Border#&lt;name&gt;", matching a named Border
    /// anywhere inside a switch that holds the state. The pseudo-class must include its leading
    /// colon, as every caller passes it.
    /// </summary>
    private static Selector BorderInState(string pseudoClass, string name)
    {
        return Selectors.Name(
            Selectors.OfType(
                Selectors.Descendant(Selectors.Class(Selectors.OfType(null, typeof(ToggleSwitch)), pseudoClass)),
                typeof(Border)),
            name);
    }
}
