/*
 * Headless tests of list, tab, tree, carousel, splitter and separator styles in a 400 by 500
 * window. ShowLists places a segmented list and a plain one in the same window so that selection,
 * hover and disabled styles can be checked on both. Click presses and releases at a control's
 * centre and then drains the dispatcher, so state styles have applied before the assertions. Many
 * checks read a part's property through GetBaseValue, which excludes animated values, so the
 * result does not depend on a transition's progress.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class ListsTests
{
    /// <summary>
    /// Shadows Ui.Show with a fixed 400 by 500 window for every test in this class.
    /// </summary>
    private static Window Show(Control content) => Ui.Show(content, 400, 500);

    private static void Click(Window window, Visual v)
    {
        window.MouseDown(Center(v, window), MouseButton.Left);
        window.MouseUp(Center(v, window), MouseButton.Left);
        // Drains the dispatcher so that selection and its styles are applied before the caller
        // asserts.
        Dispatcher.UIThread.RunJobs();
    }

    // In the window's visual tree and drawn.
    private static bool Shown(Visual v) => v.GetVisualRoot() != null && v.IsEffectivelyVisible;

    // A plain list and a segmented one in the same window.
    private static (Window, ListBoxItem[], ListBoxItem[]) ShowLists()
    {
        var items = Enumerable.Range(0, 3).Select(i => new ListBoxItem { Content = $"Item {i}" }).ToArray();
        // Each segment carries the Segmented class as well as its list, so both the list styles
        // and the item styles see the class.
        var segments = Enumerable.Range(0, 3).Select(i => new ListBoxItem { Content = $"S{i}", Classes = { "Segmented" } }).ToArray();
        var list = new ListBox { ItemsSource = items };
        var segmented = new ListBox { ItemsSource = segments, Classes = { "Segmented" } };
        // The segmented list comes first, so it sits at the top of the window above the plain
        // list.
        var window = Show(new StackPanel { Children = { segmented, list } });
        return (window, items, segments);
    }

    [AvaloniaFact]
    public void Selecting_an_item_marks_it_in_both_lists()
    {
        var (window, items, segments) = ShowLists();
        // Each plain item is at least 48 px tall.
        Assert.All(items, i => Assert.True(i.IsVisible && i.Bounds.Height >= 48));
        // Segments are laid out side by side, not stacked.
        Assert.True(segments[1].Bounds.X > segments[0].Bounds.X);

        Click(window, items[1]);
        Click(window, segments[2]);
        // Moves the pointer to the bottom-right corner, away from every item, so hover styles do
        // not alter the opacities checked next.
        window.MouseMove(new Point(390, 490));
        Dispatcher.UIThread.RunJobs();

        Assert.True(items[1].IsSelected);
        Assert.True(Part<Rectangle>(items[1], "SelectionIndicator").IsVisible);
        Assert.False(Part<Rectangle>(items[0], "SelectionIndicator").IsVisible);
        // The selected item's background settles at 0.8 opacity.
        Assert.Equal(0.8, Part<Grid>(items[1], "PART_Background").GetBaseValue(Visual.OpacityProperty));
        Assert.True(segments[2].IsSelected);
        // The selected segment's indicator widens to 20. A hovered, unselected segment shows 8, as
        // checked in the next test.
        Assert.Equal(20d, Part<Border>(segments[2], "PART_SelectedBorder").GetBaseValue(Layoutable.WidthProperty));
        Assert.Equal(1d, Part<Border>(segments[2], "PART_Border").GetBaseValue(Visual.OpacityProperty));
        // Only the selected segment's border is shown.
        Assert.Equal(0d, Part<Border>(segments[0], "PART_Border").GetBaseValue(Visual.OpacityProperty));
    }

    [AvaloniaFact]
    public void Hover_and_disabled_styles_reach_the_item_parts()
    {
        var (window, items, segments) = ShowLists();
        items[2].IsEnabled = false;
        segments[2].IsEnabled = false;
        window.MouseMove(Center(items[0], window));
        Dispatcher.UIThread.RunJobs();
        // A hovered item's background shows at 0.3 opacity, and its selection indicator appears
        // while hovered.
        Assert.Equal(0.3, Part<Grid>(items[0], "PART_Background").GetBaseValue(Visual.OpacityProperty));
        Assert.True(Part<Rectangle>(items[0], "SelectionIndicator").IsVisible);

        window.MouseMove(Center(segments[0], window));
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(0.8, Part<Border>(segments[0], "PART_Background").GetBaseValue(Visual.OpacityProperty));
        Assert.Equal(8d, Part<Border>(segments[0], "PART_SelectedBorder").GetBaseValue(Layoutable.WidthProperty));

        // Disabled items in both lists dim to 0.5.
        Assert.Equal(0.5, items[2].Opacity);
        Assert.Equal(0.5, segments[2].Opacity);
    }

    [AvaloniaFact]
    public void A_long_list_scrolls()
    {
        // Forty items in a 200 px list overflow the viewport.
        var list = new ListBox { Height = 200, ItemsSource = Enumerable.Range(0, 40).Select(i => $"Item {i}").ToArray() };
        var window = Show(list);
        var viewer = Part<ScrollViewer>(list, "PART_ScrollViewer");
        Assert.True(viewer.Extent.Height > viewer.Viewport.Height);

        // A negative vertical wheel delta scrolls down.
        window.MouseWheel(Center(list, window), new Vector(0, -3));
        Dispatcher.UIThread.RunJobs();
        Assert.True(viewer.Offset.Y > 0);
    }

    [AvaloniaFact]
    public void Switching_tabs_shows_their_content_and_moves_the_pipe_on_each_side()
    {
        // Each placement gets a fresh tab control and window, which is closed at the end of the
        // pass.
        foreach (var side in new[] { Dock.Top, Dock.Bottom, Dock.Left, Dock.Right })
        {
            var first = new TabItem { Header = "One", Content = "First" };
            var second = new TabItem { Header = "Two", Content = "Second" };
            var tabs = new TabControl { TabStripPlacement = side, ItemsSource = new[] { first, second } };
            var window = Show(tabs);
            var host = Part<ContentPresenter>(tabs, "PART_SelectedContentHost");
            Assert.Equal("First", host.Content);
            // The strip's items presenter is docked to the placement side.
            Assert.Equal(side, DockPanel.GetDock(Part<ItemsPresenter>(tabs, "PART_ItemsPresenter")));

            Click(window, second);

            Assert.Equal("Second", host.Content);
            var pipe = Part<Rectangle>(second, "PART_SelectedPipe");
            Assert.True(pipe.IsVisible);
            Assert.False(Part<Rectangle>(first, "PART_SelectedPipe").IsVisible);
            // The pipe is 3 px thick across the strip: its height when the strip is on top or
            // bottom, its width when it is on the left or right.
            Assert.Equal(3d, side is Dock.Top or Dock.Bottom ? pipe.Bounds.Height : pipe.Bounds.Width);
            // The state styles reach the same bar as the placement styles: its transition is set.
            Assert.NotNull(pipe.Transitions);
            window.Close();
        }
    }

    [AvaloniaFact]
    public void TreeView_items_expand_collapse_and_take_the_item_style()
    {
        var child = new TreeViewItem { Header = "Child" };
        var parent = new TreeViewItem { Header = "Parent", ItemsSource = new[] { child } };
        var window = Show(new TreeView { ItemsSource = new[] { parent } });
        // Tree items take a white foreground and a 30 px minimum height.
        Assert.Equal(Colors.White, ColorOf(parent.Foreground));
        Assert.Equal(30d, parent.MinHeight);
        // The child is hidden while the parent is collapsed.
        Assert.False(Shown(child));

        // The first ToggleButton in the item's template is the expander chevron.
        var chevron = parent.GetTemplateChildren().OfType<ToggleButton>().First();
        Part<Path>(chevron, "Chevron");
        Click(window, chevron);
        Assert.True(parent.IsExpanded);
        Assert.True(Shown(child) && child.Bounds.Height > 0);

        Click(window, chevron);
        Assert.False(parent.IsExpanded);
        Assert.False(Shown(child));
    }

    [AvaloniaFact]
    public void Carousel_next_and_previous_change_the_page()
    {
        var one = new TextBlock { Text = "one" };
        var two = new TextBlock { Text = "two" };
        // With no page transition, the page switches immediately, so RunJobs is enough before
        // checking.
        var carousel = new Carousel { Height = 100, PageTransition = null, ItemsSource = new[] { one, two } };
        Show(carousel);
        Assert.True(Shown(one));

        carousel.Next();
        Dispatcher.UIThread.RunJobs();
        Assert.True(Shown(two));
        Assert.False(Shown(one));

        carousel.Previous();
        Dispatcher.UIThread.RunJobs();
        Assert.True(Shown(one));
    }

    [AvaloniaFact]
    public void Dragging_the_GridSplitter_resizes_the_columns()
    {
        var splitter = new GridSplitter { ResizeDirection = GridResizeDirection.Columns };
        Grid.SetColumn(splitter, 1);
        // Three columns, with the splitter in the 6 px middle one between two equal star columns.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,6,*"), Children = { splitter } };
        var window = Show(grid);
        var before = grid.ColumnDefinitions[0].ActualWidth;
        var start = Center(splitter, window);

        window.MouseDown(start, MouseButton.Left);
        window.MouseMove(start + new Point(60, 0), RawInputModifiers.LeftMouseButton);
        window.MouseUp(start + new Point(60, 0), MouseButton.Left);
        Dispatcher.UIThread.RunJobs();

        // Dragging 60 px to the right widens the first column by 60, within 1 px.
        Assert.Equal(before + 60, grid.ColumnDefinitions[0].ActualWidth, 1);
    }

    [AvaloniaFact]
    public void Separator_draws_its_line()
    {
        var separator = new Separator();
        Show(new StackPanel { Children = { separator } });
        // The template draws the separator as a single Border.
        var line = separator.GetTemplateChildren().OfType<Border>().Single();
        Assert.Equal(Color.Parse("#404040"), ColorOf(line.Background));
        Assert.Equal(1d, line.Bounds.Height);
        // The line stretches across most of the 400 px window and is 1 px tall.
        Assert.True(line.Bounds.Width > 300);
    }
}
