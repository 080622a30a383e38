/*
 * Headless UI tests for Slider, TextBox, ComboBox, NumericUpDown and AutoCompleteBox as the loaded
 * themes style them. Each test shows a control, finds template parts by name and drives them with
 * clicks at chosen offsets, typed text or key presses. It then runs dispatcher jobs and checks
 * values, visibility or style-set property values. The local Part takes precedence over the one
 * imported from Ui: it searches every visual descendant and takes the first match.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class TextInputTests
{
    /// <summary>
    /// Because it searches the whole subtree, this also finds parts inside nested templates, such
    /// as a Track's border or a TextBox inside another control, and it does not require the name to
    /// be unique.
    /// </summary>
    private static T Part<T>(TemplatedControl control, string name) where T : Control =>
        control.GetVisualDescendants().OfType<T>().First(c => c.Name == name);

    private static void Click(Window window, Control control, double x)
    {
        // x is measured from the control's left edge and y is its vertical middle; the point is
        // translated into window coordinates, the space the headless window uses for input. For
        // example, x 150 on a slider 200 wide clicks three quarters of the way along.
        var point = control.TranslatePoint(new Point(x, control.Bounds.Height / 2), window)!.Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    [AvaloniaFact]
    public void Slider_and_Number_slider_take_a_value_from_a_click_on_the_track()
    {
        var slider = new Slider { Width = 200, Maximum = 100 };
        // The "Number" class picks a slider style with a value text part, and a start of 50 makes
        // the drop from the click plain to see.
        var number = new Slider { Width = 200, Maximum = 100, Value = 50, Classes = { "Number" } };
        var window = Show(new StackPanel { Children = { slider, number } });

        Click(window, slider, 150);
        // The Number slider is clicked 10 units into its Track part, which brings the value from
        // 50 down to 5 or less.
        Click(window, Part<Track>(number, "PART_Track"), 10);

        // With a range of 0 to 100, a click at 150 of 200 would ideally give 75, and the 70 to 80
        // range allows for the track being narrower than the whole control.
        Assert.InRange(slider.Value, 70, 80);
        Assert.InRange(number.Value, 0, 5);
        // The value text shows Value rounded to a whole number, the same as formatting it with
        // "0".
        Assert.Equal(number.Value.ToString("0"), Part<TextBlock>(number, "PART_ValueText").Text);
    }

    [AvaloniaFact]
    public void Slider_pointer_over_and_disabled_styles_reach_the_thumb()
    {
        var slider = new Slider { Width = 200 };
        var window = Show(slider);
        var thumb = Part<Border>(slider, "PART_Thumb_Border");
        // GetBaseValue reads the value the styles set, without animations; the resting thumb
        // border is 5 thick.
        Assert.Equal(new Thickness(5), thumb.GetBaseValue(Border.BorderThicknessProperty).Value);

        // The pointer moves to the slider's middle, which applies the pointer-over style and thins
        // the thumb border to 3.
        window.MouseMove(slider.TranslatePoint(new Point(100, 10), window)!.Value);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(new Thickness(3), thumb.GetBaseValue(Border.BorderThicknessProperty).Value);

        slider.IsEnabled = false;
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(Color.Parse("#575757"), ColorOf(thumb.Background));
        // When disabled, the thumb and the decrease part of the track turn the same grey.
        Assert.Equal(Color.Parse("#575757"), ColorOf(Part<Border>(slider, "PART_DecreaseButton_Border").Background));
    }

    [AvaloniaFact]
    public void TextBox_typing_edits_Text_and_the_watermark_shows_only_while_empty()
    {
        var textBox = new TextBox { Watermark = "Name" };
        var window = Show(textBox);
        var watermark = Part<TextBlock>(textBox, "PART_Watermark");
        Assert.Equal("Name", watermark.Text);
        // The watermark hides by opacity rather than by removal, so typing must take its opacity
        // from 1 to 0.
        Assert.Equal(1, watermark.Opacity);

        // The box is focused first because the typed text goes to the focused element.
        textBox.Focus();
        window.KeyTextInput("abc");
        Dispatcher.UIThread.RunJobs();

        Assert.Equal("abc", textBox.Text);
        Assert.Equal("abc", Part<TextPresenter>(textBox, "PART_TextPresenter").Text);
        Assert.Equal(0, watermark.Opacity);
    }

    [AvaloniaFact]
    public void TextBox_focus_and_disabled_styles_reach_their_parts()
    {
        var textBox = new TextBox();
        Show(textBox);
        var frame = Part<Border>(textBox, "Path_BackgroundBorder");
        var fill = Part<Border>(textBox, "Path_Background");

        textBox.Focus();
        Dispatcher.UIThread.RunJobs();
        // Focus thickens only the bottom edge, to 3, and the border takes the accent brush found
        // in resources, so it follows AccentColor.
        Assert.Equal(new Thickness(1, 1, 1, 3), frame.GetBaseValue(Border.BorderThicknessProperty).Value);
        Assert.Equal(ColorOf((IBrush?)textBox.FindResource("AccentBorderBrush")), ColorOf(frame.BorderBrush));
        Assert.Equal(1, fill.GetBaseValue(Visual.OpacityProperty).Value);

        textBox.IsEnabled = false;
        Dispatcher.UIThread.RunJobs();
        // Disabling drops the inner fill to 0.3 opacity and greys the foreground text.
        Assert.Equal(0.3, fill.GetBaseValue(Visual.OpacityProperty).Value);
        Assert.Equal(Color.Parse("#7A7A7A"), ColorOf(textBox.Foreground));
    }

    [AvaloniaFact]
    public void ComboBox_opens_shows_the_chosen_item_hides_the_placeholder_and_turns_its_arrow()
    {
        var combo = new ComboBox { Width = 200, PlaceholderText = "Pick", ItemsSource = new[] { "One", "Two" } };
        var window = Show(combo);
        var placeholder = Part<TextBlock>(combo, "PlaceholderTextBlock");
        var cross = Part<Border>(combo, "PATH_Cross");
        Assert.True(placeholder.IsVisible);

        Click(window, combo, 100);
        Assert.True(Part<Popup>(combo, "PART_Popup").IsOpen);
        // The arrow's transform is read as a matrix and turned into an angle with atan2(M12, M11)
        // in degrees, which must round to 135 while the dropdown is open.
        var turn = ((TransformOperations)cross.GetBaseValue(Visual.RenderTransformProperty).Value!).Value;
        Assert.Equal(135, Math.Round(Math.Atan2(turn.M12, turn.M11) * 180 / Math.PI));

        // The item containers live in the popup, which has its own visual root, so the click goes
        // to that root in its coordinates rather than to the window.
        var item = (ComboBoxItem)combo.ContainerFromIndex(1)!;
        var popupRoot = (TopLevel)item.GetVisualRoot()!;
        var point = item.TranslatePoint(new Point(10, item.Bounds.Height / 2), popupRoot)!.Value;
        popupRoot.MouseDown(point, MouseButton.Left);
        popupRoot.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();

        Assert.False(combo.IsDropDownOpen);
        // Choosing index 1 closes the dropdown, puts "Two" in the content part and hides the
        // placeholder.
        Assert.Equal("Two", Part<ContentControl>(combo, "ContentPresenter").Content);
        Assert.False(placeholder.IsVisible);
    }

    [AvaloniaFact]
    public void Editable_ComboBox_takes_typed_text()
    {
        var combo = new ComboBox { Width = 200, IsEditable = true, ItemsSource = new[] { "One", "Two" } };
        var window = Show(combo);
        var box = Part<TextBox>(combo, "PART_EditableTextBox");
        Assert.True(box.IsVisible);

        box.Focus();
        window.KeyTextInput("Tw");
        Dispatcher.UIThread.RunJobs();

        // The typed text goes into ComboBox.Text even though "Tw" does not match a whole item.
        Assert.Equal("Tw", combo.Text);
    }

    [AvaloniaFact]
    public void NumericUpDown_spinner_and_typing_change_Value_within_its_range()
    {
        var upDown = new NumericUpDown { Width = 160, Minimum = 0, Maximum = 10, Value = 9 };
        var window = Show(upDown);
        var increase = Part<RepeatButton>(upDown, "PART_IncreaseButton");
        // Starting at 9, two steps of the default increment would reach 11, but Value must stop at
        // Maximum, 10.
        Click(window, increase, 5);
        Click(window, increase, 5);
        Assert.Equal(10m, upDown.Value);

        var box = Part<TextBox>(upDown, "PART_TextBox");
        box.Focus();
        // Selecting everything first makes "4" replace "10" rather than add to it, and Enter
        // commits the text to Value.
        box.SelectAll();
        window.KeyTextInput("4");
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(4m, upDown.Value);
    }

    [AvaloniaFact]
    public void AutoCompleteBox_shows_the_matching_items_and_a_chosen_one_sets_the_text()
    {
        // With a zero populate delay, filtering runs on the next dispatcher pass instead of after
        // a timer.
        var auto = new AutoCompleteBox { Width = 200, MinimumPopulateDelay = TimeSpan.Zero, ItemsSource = new[] { "Apple", "Apricot", "Banana" } };
        var window = Show(auto);
        Part<TextBox>(auto, "PART_TextBox").Focus();
        window.KeyTextInput("Ap");
        Dispatcher.UIThread.RunJobs();

        var popup = Part<Popup>(auto, "PART_Popup");
        Assert.True(popup.IsOpen);
        // The popup's child must be a Border holding the ListBox, or these casts throw.
        var list = (ListBox)((Border)popup.Child!).Child!;
        Assert.Equal(new[] { "Apple", "Apricot" }, list.Items.Cast<string>());

        // The first Down selects "Apple" and the second selects "Apricot", and Enter commits that
        // choice as Text.
        window.KeyPress(Key.Down, RawInputModifiers.None, PhysicalKey.ArrowDown, null);
        window.KeyPress(Key.Down, RawInputModifiers.None, PhysicalKey.ArrowDown, null);
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("Apricot", auto.Text);
    }
}
