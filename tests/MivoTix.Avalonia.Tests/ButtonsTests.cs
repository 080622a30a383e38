/*
 * Headless UI tests checking that the theme's templates and state styles reach buttons, repeat
 * buttons, toggles, switches, check boxes and scroll bars. Each test builds controls, shows them
 * through Ui.Show, looks up named template parts with Part, and drives them with simulated mouse
 * input or property changes. Where a style animates, Wait pumps the dispatcher and forces render
 * ticks so that transitions finish before the assertion runs. Several tests nest a control inside
 * another control's content to check that the outer control's state styles leave the inner
 * control's parts alone.
 */
using System;
using System.Linq;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class ButtonsTests
{
    // Runs the dispatcher (timers, the theme's 180 ms transitions) for a while.
    private static void Wait(int milliseconds)
    {
        // A wall-clock deadline. The loop keeps pumping until the deadline passes, however much
        // work each pass does.
        var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (DateTime.UtcNow < end)
        {
            // Each pass runs the main loop for at most 15 ms, through the cancellation token, and
            // then forces a render tick so animation clocks advance. Wait(400) therefore makes
            // roughly 27 passes.
            Dispatcher.UIThread.MainLoop(new CancellationTokenSource(15).Token);
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
        }
    }

    [AvaloniaFact]
    public void Button_classes_take_their_templates_and_state_styles()
    {
        // Top alignment with a fixed size keeps the button's centre, where the mouse events land,
        // on the button itself.
        var button = new Button { Content = "Default", Width = 100, Height = 30, VerticalAlignment = VerticalAlignment.Top };
        // One button per style class, in the order that others[0] to others[3] are checked below.
        var others = new[] { "Accent", "Subtle", "NoBorder", "NoBorderAccent" }
            .Select(c => new Button { Content = c, Classes = { c } }).ToArray();
        var panel = new StackPanel { Children = { button } };
        panel.Children.AddRange(others);
        var window = Show(panel);

        // The hover layer starts fully transparent.
        var layer = Part<Border>(button, "Path_Background");
        Assert.Equal(0, layer.Opacity);
        window.MouseMove(Center(button, window));
        // 400 ms outlasts the 180 ms transition, so the opacity has settled before it is read.
        Wait(400);
        // Compared to three decimals because the value arrives through an animation.
        Assert.Equal(0.3, layer.Opacity, 3);
        window.MouseDown(Center(button, window), MouseButton.Left);
        Wait(400);
        // While the button is pressed, the layer takes AccentSubtleBrush and the border takes
        // AccentBorderBrush. Colours are compared through ColorOf rather than by brush identity.
        Assert.Equal(ColorOf(button.FindResource("AccentSubtleBrush") as IBrush), ColorOf(layer.Background));
        Assert.Equal(ColorOf(button.FindResource("AccentBorderBrush") as IBrush), ColorOf(Part<Border>(button, "Path_Border").BorderBrush));
        // The button is released before it is disabled, so only the disabled style applies to the
        // opacity check.
        window.MouseUp(Center(button, window), MouseButton.Left);
        button.IsEnabled = false;
        // A disabled default button dims to 0.6, while the NoBorder class below dims to 0.5.
        Assert.Equal(0.6, button.Opacity);

        // The Accent class fills Path_Border with orange.
        Assert.Equal(Colors.Orange, ColorOf(Part<Border>(others[0], "Path_Border").Background));
        Part<Border>(others[1], "Path_Background");
        others[2].IsEnabled = false;
        Assert.Equal(0.5, others[2].Opacity);
        window.MouseDown(Center(others[3], window), MouseButton.Left);
        Wait(400);
        // The NoBorderAccent template's pressed layer settles at 0.2.
        Assert.Equal(0.2, Part<Border>(others[3], "PATH_Background").Opacity, 3);
        window.MouseUp(Center(others[3], window), MouseButton.Left);

        // A hovered button lights its own layer, not that of a button in its content.
        var inner = new Button { Content = "Inner", HorizontalAlignment = HorizontalAlignment.Right };
        // The stretched content pushes the right-aligned inner button to the far side, so a point
        // 10 px from the outer button's left edge lies on the outer button only.
        var outer = new Button { Content = inner, Width = 200, HorizontalContentAlignment = HorizontalAlignment.Stretch };
        panel.Children.Add(outer);
        // Gives layout time to arrange the new button before its Bounds are read.
        Wait(50);
        window.MouseMove(outer.TranslatePoint(new Point(10, outer.Bounds.Height / 2), window)!.Value);
        Wait(400);
        Assert.Equal(0.3, Part<Border>(outer, "Path_Background").Opacity, 3);
        Assert.Equal(0, Part<Border>(inner, "Path_Background").Opacity);
    }

    [AvaloniaFact]
    public void RepeatButton_repeats_Click_while_held()
    {
        var button = new RepeatButton { Content = "Hold", Delay = 20, Interval = 20 };
        var window = Show(button);
        Part<Border>(button, "Path_Border");
        var clicks = 0;
        button.Click += (_, _) => clicks++;
        window.MouseDown(Center(button, window), MouseButton.Left);
        Wait(300);
        window.MouseUp(Center(button, window), MouseButton.Left);
        // Delay and Interval are 20 ms, so 300 ms of holding allows many repeats. Checking for
        // more than two leaves room for slow timing, and the message reports the actual count.
        Assert.True(clicks > 2, $"{clicks} clicks");

        // Hovering lights the repeat button's own border, not that of a button in its content.
        var inner = new Button { Content = "Inner", HorizontalAlignment = HorizontalAlignment.Right };
        var outer = new RepeatButton { Content = inner, Width = 200, HorizontalContentAlignment = HorizontalAlignment.Stretch };
        // Replacing the window content reuses the same window for the nesting check.
        window.Content = outer;
        Wait(50);
        window.MouseMove(outer.TranslatePoint(new Point(10, outer.Bounds.Height / 2), window)!.Value);
        Wait(50);
        // The hovered outer border turns to AccentBorderBrush, while the inner button's border
        // keeps its own BorderBrush.
        Assert.Equal(ColorOf(outer.FindResource("AccentBorderBrush") as IBrush), ColorOf(Part<Border>(outer, "Path_Border").BorderBrush));
        Assert.Equal(ColorOf(inner.BorderBrush), ColorOf(Part<Border>(inner, "Path_Border").BorderBrush));
    }

    [AvaloniaFact]
    public void ToggleButton_and_Expander_follow_IsChecked()
    {
        var toggle = new ToggleButton { Content = "Toggle" };
        var expander = new ToggleButton { Content = "Head", Classes = { "Expander" } };
        var inner = new Button { Content = "Inner" };
        // The holder starts checked, so its checked style is already active when the inner button
        // is checked.
        var holder = new ToggleButton { Content = inner, IsChecked = true };
        Show(new StackPanel { Children = { toggle, expander, holder } });
        // A checked toggle paints its own border, not that of a button in its content.
        Assert.Equal(ColorOf(inner.Background), ColorOf(Part<Border>(inner, "Path_Border").Background));
        var border = Part<Border>(toggle, "Path_Border");
        var head = Part<Border>(expander, "HeadButton");
        // An unchecked toggle's border is filled #2D2D2D, and a collapsed expander head is rounded
        // 6 on all corners.
        Assert.Equal(Color.Parse("#2D2D2D"), ColorOf(border.Background));
        Assert.Equal(new CornerRadius(6), head.CornerRadius);

        toggle.IsChecked = true;
        expander.IsChecked = true;
        // Checking applies without an animation, so no Wait is needed.
        Assert.Equal(Colors.Orange, ColorOf(border.Background));
        // FluentTheme's checked brush does not cover Path_Border.
        Assert.Null(Part<ContentPresenter>(toggle, "PART_ContentPresenter").Background);
        // Once expanded, the head keeps its top corners and squares off its bottom corners, in the
        // order top-left, top-right, bottom-right, bottom-left.
        Assert.Equal(new CornerRadius(6, 6, 0, 0), head.CornerRadius);
    }

    [AvaloniaFact]
    public void ToggleSwitch_knob_moves_when_checked()
    {
        var toggle = new ToggleSwitch { OnContent = "On", OffContent = "Off" };
        var inner = new Button { Content = "Inner" };
        var labelled = new ToggleSwitch { Content = inner, IsChecked = true };
        Show(new StackPanel { Children = { toggle, labelled } });
        // A checked switch paints its own track, not the layer of a button in its content.
        Assert.NotEqual(Colors.Orange, ColorOf(Part<Border>(inner, "Path_Background").Background));
        var knobs = Part<Panel>(toggle, "PART_MovingKnobs");
        // The knobs start at the left edge while unchecked.
        Assert.Equal(0, Canvas.GetLeft(knobs));

        toggle.IsChecked = true;
        Wait(400);
        // After the transition the knobs sit 20 px across, the knob is 20 px wide, and the track
        // is orange.
        Assert.Equal(20, Canvas.GetLeft(knobs));
        Assert.Equal(20, Part<Border>(toggle, "PART_Knob_Net").Width);
        Assert.Equal(Colors.Orange, ColorOf(Part<Border>(toggle, "Path_Background").Background));
    }

    [AvaloniaFact]
    public void CheckBox_shows_its_check_only_when_checked()
    {
        var box = new CheckBox { Content = "Check" };
        var field = new TextBox();
        var other = new CheckBox { Content = field, IsChecked = true };
        Show(new StackPanel { Children = { box, other } });
        // A checked box paints its own frame, not that of a text box in its content.
        Assert.Equal(ColorOf(field.Background), ColorOf(Part<Border>(field, "Path_BackgroundBorder").Background));
        var check = Part<FontIcon>(box, "Path_Check");
        // The check is a FontIcon whose glyph is drawn by a single TextBlock in its template.
        var glyph = check.GetTemplateChildren().OfType<TextBlock>().Single();
        Assert.Equal("\u2713", glyph.Text);
        // Unchecked, the glyph exists but is fully transparent (alpha 0), rather than being
        // removed.
        Assert.Equal(0, ColorOf(glyph.Foreground).A);

        box.IsChecked = true;
        Assert.Equal(Colors.Black, ColorOf(glyph.Foreground));
        Assert.Equal(Colors.Orange, ColorOf(Part<Border>(box, "Path_BackgroundBorder").Background));
    }

    [AvaloniaFact]
    public void ScrollBar_line_button_and_thumb_scroll_the_ScrollViewer()
    {
        // Content ten times the height of the viewport makes the vertical bar scrollable.
        var viewer = new ScrollViewer
        {
            Height = 100,
            Width = 200,
            VerticalAlignment = VerticalAlignment.Top,
            HorizontalAlignment = HorizontalAlignment.Left,
            Content = new Border { Height = 1000 }
        };
        var window = Show(viewer);
        // Only the vertical bar is wanted, since the horizontal one can also be in the template.
        var bar = viewer.GetVisualDescendants().OfType<ScrollBar>().Single(b => b.Orientation == Orientation.Vertical);
        var down = Part<RepeatButton>(bar, "PART_LineDownButton");
        window.MouseDown(Center(down, window), MouseButton.Left);
        window.MouseUp(Center(down, window), MouseButton.Left);
        // Drains the queued jobs so the line-down step has reached Offset before it is read.
        Dispatcher.UIThread.RunJobs();
        Assert.True(viewer.Offset.Y > 0);

        var before = viewer.Offset.Y;
        var thumb = bar.GetTemplateChildren().OfType<Thumb>().Single();
        // The thumb carries the scrollbar class that the theme's thumb style selects.
        Assert.Contains("scrollbar", thumb.Classes);
        var start = Center(thumb, window);
        window.MouseDown(start, MouseButton.Left);
        // The scrollable range is 900 px, and the track minus the thumb is shorter than 100 px.
        // Each pixel of thumb travel therefore covers more than 9 px of offset, so a 30 px drag
        // clears 100 comfortably.
        window.MouseMove(start + new Point(0, 30), RawInputModifiers.LeftMouseButton);
        window.MouseUp(start + new Point(0, 30), MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.True(viewer.Offset.Y > before + 100, $"{before} -> {viewer.Offset.Y}");
    }
}
