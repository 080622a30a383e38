/*
 * Headless tests of menus, flyouts, tool tips, icons, progress bars and date and time pickers in a
 * 600 by 500 window. Theme reads expected colours from the application's resources for the active
 * theme variant. Click sends a press and release to whichever top level holds the control, which
 * reaches items inside popups. Part searches a control's visual tree together with the trees of
 * the popups under it. Tests open popups by clicking or by setting state, then locate parts
 * through these helpers.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class MenusTests
{
    /// <summary>
    /// Throws if the key is missing or if the resource is not a solid-colour brush.
    /// </summary>
    private static Color Theme(string key) =>
        ((ISolidColorBrush)Application.Current!.FindResource(Application.Current.ActualThemeVariant, key)!).Color;

    private static Window Show(Control content) => Ui.Show(content, 600, 500);

    // Clicks the middle of a control in whichever top level (window or popup) holds it.
    private static void Click(Control control, MouseButton button = MouseButton.Left)
    {
        // A control inside a popup belongs to the popup's own top level, so the point is computed
        // relative to that top level.
        var top = TopLevel.GetTopLevel(control)!;
        var point = Center(control, top);
        top.MouseDown(point, button);
        top.MouseUp(point, button);
        Dispatcher.UIThread.RunJobs();
    }

    // A named part (of exactly type T) of a control's template, looking into its popups too.
    private static T Part<T>(Visual control, string name) where T : Control =>
        control.GetVisualDescendants().Concat(control.GetVisualDescendants().OfType<Popup>()
                .Where(p => p.Child != null).SelectMany(p => p.Child!.GetSelfAndVisualDescendants()))
            .OfType<T>().First(x => x.GetType() == typeof(T) && x.Name == name);

    [AvaloniaFact]
    public void Menu_top_item_opens_its_submenu_and_a_click_raises_Click()
    {
        var clicked = false;
        var open = new MenuItem { Header = "Open" };
        open.Click += (_, _) => clicked = true;
        var file = new MenuItem { Header = "File", Items = { open } };
        Show(new Menu { Items = { file } });

        // Clicking the header of a top-level item opens its submenu popup.
        Click(Part<Border>(file, "PART_Header"));
        Assert.True(file.IsSubMenuOpen);
        Assert.True(Part<Popup>(file, "PART_Popup").IsOpen);

        // Clicking the item raises Click and closes the whole menu.
        Click(Part<Border>(open, "PART_Root"));
        Assert.True(clicked);
        Assert.False(file.IsSubMenuOpen);
    }

    [AvaloniaFact]
    public void Hovering_an_item_lights_its_own_row_and_not_its_open_submenu()
    {
        var notes = new MenuItem { Header = "notes.txt" };
        var recent = new MenuItem { Header = "Recent", Items = { notes } };
        var file = new MenuItem { Header = "File", Items = { recent } };
        Show(new Menu { Items = { file } });
        Click(Part<Border>(file, "PART_Header"));
        // The nested submenu is opened directly rather than through hover.
        recent.IsSubMenuOpen = true;
        Dispatcher.UIThread.RunJobs();

        var row = Part<Border>(recent, "PART_Root");
        var top = TopLevel.GetTopLevel(row)!;
        top.MouseMove(Center(row, top));
        Dispatcher.UIThread.RunJobs();
        Assert.True(recent.IsSubMenuOpen);
        // The hovered row takes AccentSubtleBrush, and the open submenu's row does not.
        Assert.Equal(Theme("AccentSubtleBrush"), ColorOf(row.Background));
        Assert.NotEqual(Theme("AccentSubtleBrush"), ColorOf(Part<Border>(notes, "PART_Root").Background));
    }

    [AvaloniaFact]
    public void ContextMenu_opens_on_right_click()
    {
        var menu = new ContextMenu { Items = { new MenuItem { Header = "Copy" } } };
        var target = new Border { Width = 100, Height = 50, Background = Brushes.Gray, ContextMenu = menu };
        Show(target);

        Click(target, MouseButton.Right);
        Assert.True(menu.IsOpen);
        // The context menu's only visual child is its card Border.
        var card = (Border)menu.GetVisualChildren().Single();
        Assert.Equal(Theme("BackgroundTertiaryBrush"), ColorOf(card.Background));
        Assert.Contains(menu.GetVisualDescendants().OfType<MenuItem>(), x => (string?)x.Header == "Copy");
    }

    [AvaloniaFact]
    public void Button_Flyout_and_MenuFlyout_open_and_show_their_content()
    {
        var text = new TextBlock { Text = "In the flyout" };
        var flyoutButton = new Button { Content = "Flyout", Flyout = new Flyout { Content = text } };
        var item = new MenuItem { Header = "Item" };
        var menuButton = new Button { Content = "Menu", Flyout = new MenuFlyout { Items = { item } } };
        Show(new StackPanel { Children = { flyoutButton, menuButton } });

        Click(flyoutButton);
        // The text's logical ancestor is the FlyoutPresenter that hosts it inside the popup.
        var presenter = text.FindLogicalAncestorOfType<FlyoutPresenter>()!;
        Assert.True(text.IsEffectivelyVisible && text.Bounds.Width > 0);
        Assert.Same(text, Part<ContentPresenter>(presenter, "PART_ContentPresenter").Child);

        // The first flyout is hidden so that only the menu flyout is open for the checks that
        // follow.
        flyoutButton.Flyout!.Hide();
        Click(menuButton);
        Assert.True(menuButton.Flyout!.IsOpen);
        Assert.True(item.IsEffectivelyVisible && item.Bounds.Width > 0);
        var menuPresenter = item.FindLogicalAncestorOfType<MenuFlyoutPresenter>()!;
        Assert.Equal(Theme("BackgroundTertiaryBrush"), ColorOf(Part<Border>(menuPresenter, "LayoutRoot").Background));
    }

    [AvaloniaFact]
    public void ToolTip_shows_its_text_on_hover()
    {
        var target = new Border { Width = 100, Height = 50, Background = Brushes.Gray };
        var tip = new ToolTip { Content = "Tip text" };
        ToolTip.SetTip(target, tip);
        // A zero delay opens the tip on the first pointer move.
        ToolTip.SetShowDelay(target, 0);
        var window = Show(target);

        window.MouseMove(Center(target, window));
        Dispatcher.UIThread.RunJobs();
        Assert.True(ToolTip.GetIsOpen(target));
        Assert.Equal("Tip text", Part<ContentPresenter>(tip, "PART_ContentPresenter").GetVisualDescendants().OfType<TextBlock>().Single().Text);
    }

    [AvaloniaFact]
    public void PathIcon_draws_its_Data_in_its_Foreground()
    {
        var data = StreamGeometry.Parse("M 0,0 L 10,0 L 10,10 Z");
        var icon = new PathIcon { Data = data, Width = 20, Height = 20 };
        Show(icon);

        var path = icon.GetVisualDescendants().OfType<Path>().Single();
        Assert.Same(data, path.Data);
        // The path shares the icon's Data instance and is filled with PrimaryForegroundBrush.
        Assert.Equal(Theme("PrimaryForegroundBrush"), ColorOf(path.Fill));
        Assert.True(path.Bounds.Width > 0);
    }

    [AvaloniaFact]
    public void ProgressBar_indicator_follows_Value_horizontal_and_vertical()
    {
        var horizontal = new ProgressBar { Width = 200, Value = 25 };
        var vertical = new ProgressBar { Height = 200, Value = 75, Orientation = Orientation.Vertical };
        Show(new StackPanel { Children = { horizontal, vertical } });

        var indicator = Part<Border>(horizontal, "PART_Indicator");
        // With the default range of 0 to 100, a Value of 25 on a 200 px bar gives a 50 px
        // indicator. A Value of 75 on the vertical bar gives 150 px.
        Assert.Equal(50, indicator.Bounds.Width, 1);
        Assert.Equal(Theme("AccentBackgroundBrush"), ColorOf(indicator.Background));
        Assert.Equal(150, Part<Border>(vertical, "PART_Indicator").Bounds.Height, 1);
    }

    [AvaloniaFact]
    public void Indeterminate_ProgressBar_animates()
    {
        var bar = new ProgressBar { Width = 200, IsIndeterminate = true };
        Show(bar);
        var indicator = Part<Border>(bar, "IndeterminateProgressBarIndicator");
        // Reads the horizontal translation (M31) of the indicator's render transform, or NaN when
        // it has no transform.
        double X() => indicator.RenderTransform is { } t ? t.Value.M31 : double.NaN;

        AvaloniaHeadlessPlatform.ForceRenderTimerTick();
        Dispatcher.UIThread.RunJobs();
        var first = X();
        // The animation runs on the clock: tick until it has moved the indicator, within 2 s.
        var moved = false;
        // Forty rounds of 50 ms give the 2-second limit.
        for (var i = 0; i < 40 && !moved; i++)
        {
            System.Threading.Thread.Sleep(50);
            // A forced tick moves nothing unless a frame is queued, and on a busy machine none may be.
            bar.InvalidateVisual();
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
            // Equals treats NaN as equal to NaN, so a transform that never appears counts as not
            // moved.
            moved = !X().Equals(first);
        }
        Assert.True(moved);
        // The indeterminate root is fully opaque while animating.
        Assert.Equal(1, Part<Panel>(bar, "IndeterminateRoot").Opacity);
    }

    [AvaloniaFact]
    public void Calendar_day_buttons_render_and_a_chosen_day_is_marked()
    {
        var calendar = new Calendar { DisplayDate = new DateTime(2024, 5, 1) };
        Show(calendar);

        // The calendar's day buttons are not all visible, and only a visible one can be clicked.
        // Each button's DataContext holds its date.
        var day = calendar.GetVisualDescendants().OfType<CalendarDayButton>()
            .First(x => x.IsEffectivelyVisible && (x.DataContext as DateTime?) == new DateTime(2024, 5, 15));
        // Day buttons are at least 32 px wide.
        Assert.True(day.Bounds.Width >= 32);
        Click(day);
        Assert.Equal(new DateTime(2024, 5, 15), calendar.SelectedDate);
        Assert.Equal(Theme("AccentBackgroundBrush"), ColorOf(Part<Border>(day, "DayBackground").Background));
    }

    [AvaloniaFact]
    public void DatePicker_takes_a_chosen_date()
    {
        var picker = new DatePicker();
        Show(picker);
        var button = Part<Button>(picker, "PART_FlyoutButton");
        Assert.Equal(Theme("PrimaryBackgroundBrush"), ColorOf(button.Background));

        Click(button);
        // The presenter lives in the flyout's popup and is found through Part's popup search.
        var presenter = Part<DatePickerPresenter>(picker, "PART_PickerPresenter");
        // The date is set on the presenter directly rather than by scrolling the selectors.
        presenter.Date = new DateTimeOffset(2023, 3, 9, 0, 0, 0, TimeSpan.Zero);
        var days = Part<DateTimePickerPanel>(presenter, "PART_DaySelector");
        // Every entry in the day selector fits within the selector's width.
        Assert.All(days.Children, item => Assert.True(item.Bounds.Width <= days.Bounds.Width));
        Click(Part<Button>(presenter, "PART_AcceptButton"));
        // SelectedDate is a DateTimeOffset, so only its date part is compared.
        Assert.Equal(new DateTime(2023, 3, 9), picker.SelectedDate!.Value.Date);
    }

    [AvaloniaFact]
    public void TimePicker_takes_a_chosen_time()
    {
        var picker = new TimePicker();
        Show(picker);
        var button = Part<Button>(picker, "PART_FlyoutButton");
        Assert.Equal(Theme("PrimaryBorderBrush"), ColorOf(button.BorderBrush));

        Click(button);
        var presenter = Part<TimePickerPresenter>(picker, "PART_PickerPresenter");
        // The time is set directly, and the accept button then commits it to SelectedTime.
        presenter.Time = new TimeSpan(14, 30, 0);
        Click(Part<Button>(presenter, "PART_AcceptButton"));
        Assert.Equal(new TimeSpan(14, 30, 0), picker.SelectedTime);
    }

    [AvaloniaFact]
    public void CalendarDatePicker_takes_a_day_from_its_calendar()
    {
        var picker = new CalendarDatePicker { DisplayDate = new DateTime(2024, 5, 1) };
        Show(picker);
        Assert.Equal(Theme("PrimaryBackgroundBrush"), ColorOf(picker.Background));

        var button = Part<Button>(picker, "PART_Button");
        Assert.Equal(Theme("PrimaryForegroundSecondaryBrush"), ColorOf(button.Foreground));
        Click(button);
        // Clicking the button opens the drop-down that holds PART_Calendar, which Part then
        // reaches through the popup.
        Assert.True(picker.IsDropDownOpen);
        var day = Part<Calendar>(picker, "PART_Calendar").GetVisualDescendants().OfType<CalendarDayButton>()
            .First(x => (x.DataContext as DateTime?) == new DateTime(2024, 5, 20));
        Click(day);
        Assert.Equal(new DateTime(2024, 5, 20), picker.SelectedDate);
    }
}
