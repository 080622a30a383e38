/*
 * Headless UI tests that show SettingExpander and BorderCard in a window and check what their
 * templates display. Each test builds the control, shows it with Ui.Show and finds template parts
 * by name or type. It then drives the control with simulated clicks or property changes and runs
 * pending dispatcher jobs before it asserts.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls.Items;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class QuaraNixControlsTests
{
    /// <summary>
    /// A visual counts as shown only when it and its ancestors are visible and it is attached to a
    /// tree with a root, so a detached visual fails even when its own IsVisible is true.
    /// </summary>
    private static bool Shown(Visual v) => v.IsEffectivelyVisible && v.GetVisualRoot() != null;

    [AvaloniaFact]
    public void SettingExpander_header_click_opens_and_closes_the_content()
    {
        var body = new TextBlock { Text = "Body" };
        var expander = new SettingExpander { Header = "Header", Glyph = "\uE713", Content = body, VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Top };
        var window = Show(expander);
        // Part uses Single, so this throws unless the template has exactly one ToggleButton named
        // "HeardBtn".
        var header = Part<ToggleButton>(expander, "HeardBtn");
        var point = Center(header, window);
        Assert.False(Shown(body));

        // A press and a release at the header's centre make one click, and RunJobs lets the toggle
        // apply before the assert.
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.True(Shown(body));
        window.UpdateLayout();
        // The card holding the body, measured in the header's coordinates, must start at the
        // header's height (both rounded to whole units), so it sits right below the header with no
        // gap or overlap.
        var top = body.GetVisualAncestors().OfType<BorderCard>().First().TranslatePoint(default, header)!.Value.Y;
        Assert.Equal(header.Bounds.Height, top, 0);

        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.False(Shown(body));
    }

    [AvaloniaFact]
    public void SettingExpander_shows_its_texts_and_the_glyph_or_else_the_image()
    {
        var image = new WriteableBitmap(new PixelSize(4, 4), new Vector(96, 96), PixelFormat.Bgra8888, AlphaFormat.Premul);
        // Both Glyph and ImageIcon are set to see which one wins: while Glyph is non-null the font
        // icon shows and the image stays hidden.
        var expander = new SettingExpander { Header = "Header", Description = "Description", ItemContent = "Item", Glyph = "\uE713", ImageIcon = image };
        Show(expander);
        // Only visible TextBlocks count, so a hidden header, description or item text fails
        // Contains.
        var texts = expander.GetVisualDescendants().OfType<TextBlock>().Where(t => t.IsEffectivelyVisible).Select(t => t.Text).ToList();
        Assert.Contains("Header", texts);
        Assert.Contains("Description", texts);
        Assert.Contains("Item", texts);
        var glyph = expander.GetVisualDescendants().OfType<FontIcon>().Single(f => f.Glyph == "\uE713");
        var picture = expander.GetVisualDescendants().OfType<Image>().Single();
        Assert.True(glyph.IsEffectivelyVisible);
        Assert.False(picture.IsEffectivelyVisible);

        // Clearing Glyph flips the pair, and the image then shows the same bitmap object that was
        // passed in.
        expander.Glyph = null;
        Dispatcher.UIThread.RunJobs();
        Assert.False(glyph.IsEffectivelyVisible);
        Assert.True(picture.IsEffectivelyVisible);
        Assert.Same(image, picture.Source);
    }

    [AvaloniaFact]
    public void BorderCard_shows_its_content_in_a_card()
    {
        var text = new TextBlock { Text = "Inside" };
        var card = new BorderCard { Content = text };
        Show(card);
        var presenter = Part<ContentPresenter>(card, "PART_ContentPresenter");
        var border = card.GetTemplateChildren().OfType<Border>().Single();
        Assert.Same(text, presenter.Child);
        Assert.Same(border, presenter.GetVisualParent());
        // ColorOf casts to a solid colour brush, so a brush of another kind throws instead of
        // failing the comparison.
        Assert.Equal(Color.Parse("#2B2B2B"), ColorOf(border.Background));
        Assert.Equal(Color.Parse("#404040"), ColorOf(border.BorderBrush));
        Assert.Equal(new CornerRadius(6), border.CornerRadius);
    }
}
