/*
 * Headless tests of QuaraNixTheme's palette. They check the default colours of windows, text and
 * SplitView, switching ThemeVariant between dark and light, changing AccentColor and overriding a
 * resource at application level. They also check how many change events a newly made theme raises.
 * The theme and the application resources are shared by every test, so each test that changes them
 * puts the defaults back in a finally block.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Styling;
using MivoTix.Avalonia.Style.Core;
using Xunit;

using static MivoTix.Avalonia.Tests.Ui;

namespace MivoTix.Avalonia.Tests;

public class ThemeTests
{
    private static global::Avalonia.Application App => global::Avalonia.Application.Current!;

    /// <summary>
    /// Single requires exactly one QuaraNixTheme among the application's styles, the one TestApp
    /// adds.
    /// </summary>
    private static QuaraNixTheme Theme => App.Styles.OfType<QuaraNixTheme>().Single();

    [AvaloniaFact]
    public void Styles_are_in_force_for_window_text_and_split_view()
    {
        var text = new TextBlock { Text = "text" };
        // The "Accent" class makes a TextBlock's foreground the accent colour, which is orange by
        // default.
        var accent = new TextBlock { Text = "accent", Classes = { "Accent" } };
        var splitView = new SplitView { Pane = new TextBlock(), Content = new StackPanel { Children = { text, accent } } };
        var window = Show(splitView);

        Assert.Equal(Color.Parse("#202020"), ColorOf(window.Background));
        Assert.Equal(Colors.White, ColorOf(text.Foreground));
        Assert.Equal(Colors.Orange, ColorOf(accent.Foreground));
        Assert.Equal(Color.Parse("#202020"), ColorOf(splitView.Background));
        // The content area takes the window's background, while the pane uses the card colour
        // #2B2B2B.
        Assert.Equal(Color.Parse("#2B2B2B"), ColorOf(splitView.PaneBackground));
    }

    [AvaloniaFact]
    public void ThemeVariant_is_dark_by_default_and_light_switches_the_palette()
    {
        var text = new TextBlock { Text = "text" };
        var window = Show(text);
        Assert.Equal(ThemeVariant.Dark, Theme.ThemeVariant);
        Assert.Equal(ThemeVariant.Dark, App.ActualThemeVariant);
        try
        {
            // Setting the theme's variant also sets the application's requested variant, and
            // controls already shown switch to the light palette.
            Theme.ThemeVariant = ThemeVariant.Light;

            Assert.Equal(ThemeVariant.Light, App.RequestedThemeVariant);
            Assert.Equal(Color.Parse("#F3F3F3"), ColorOf(window.Background));
            Assert.Equal(Color.Parse("#1B1B1B"), ColorOf(text.Foreground));
        }
        finally
        {
            Theme.ThemeVariant = ThemeVariant.Dark;
        }
        // After dark is restored, the window background returns to #202020, so the switch works
        // both ways.
        Assert.Equal(Color.Parse("#202020"), ColorOf(window.Background));
    }

    [AvaloniaFact]
    public void AccentColor_is_orange_by_default_and_changes_every_accent_brush_of_shown_controls()
    {
        string[] keys =
        {
            "AccentBackgroundBrush", "AccentBorderBrush", "AccentBorderHoverBrush", "AccentBackgroundPressedBrush",
            "AccentSubtleBrush", "AccentSubtlePressedBrush", "AccentForegroundBrush", "AccentDarkestBrush",
        };
        var accent = new TextBlock { Text = "accent", Classes = { "Accent" } };
        Show(accent);
        Assert.Equal(Colors.Orange, Theme.AccentColor);
        Assert.Equal(Colors.Orange, ColorOf(accent.Foreground));
        // The colour of each accent brush is captured first, so every key can be checked for a
        // change and not only the one the Accent text uses.
        var before = keys.Select(key => ColorOf((IBrush)App.FindResource(key)!)).ToArray();
        try
        {
            Theme.AccentColor = Colors.DodgerBlue;

            Assert.Equal(Colors.DodgerBlue, ColorOf(accent.Foreground));
            var after = keys.Select(key => ColorOf((IBrush)App.FindResource(key)!)).ToArray();
            // Zip pairs each key with its before and after colours, and each pair must differ, so
            // a key the accent setter leaves alone fails here.
            Assert.All(keys.Zip(before, after), k => Assert.NotEqual(k.Second, k.Third));
        }
        finally
        {
            Theme.AccentColor = Colors.Orange;
        }
    }

    [AvaloniaFact]
    public void A_style_resource_follows_a_later_change_of_that_resource()
    {
        var text = new TextBlock { Text = "text" };
        Show(text);
        try
        {
            // An application-level brush under the same key overrides the theme's brush for a
            // control already shown, and removing it must bring back white.
            App.Resources["PrimaryForegroundBrush"] = Brushes.Red;

            Assert.Equal(Colors.Red, ColorOf(text.Foreground));
        }
        finally
        {
            App.Resources.Remove("PrimaryForegroundBrush");
        }
        Assert.Equal(Colors.White, ColorOf(text.Foreground));
    }

    [AvaloniaFact]
    public void A_theme_made_with_an_accent_colour_handles_the_change_it_raises_once()
    {
        var raised = 0;
        EventHandler<global::Avalonia.Controls.ResourcesChangedEventArgs> count = (_, _) => raised++;
        App.ResourcesChanged += count;
        try
        {
            // Its setter writes the accent keys, which raises ResourcesChanged while the new
            // theme's handler is subscribed; the handler must not raise it again and again.
            _ = new QuaraNixTheme { AccentColor = Colors.SeaGreen };

            // The upper bound of 8 matches the eight accent keys listed in the previous test; a
            // handler that kept raising the event would go past it or never return.
            Assert.InRange(raised, 1, 8);
            Assert.Equal(Colors.SeaGreen, ColorOf((IBrush)App.FindResource("AccentBackgroundBrush")!));
        }
        finally
        {
            App.ResourcesChanged -= count;
            // The theme made here is discarded, so the accent is reset through
            // ThemeManager.Instance rather than through the Theme property.
            ThemeManager.Instance.SetAccentColor(Colors.Orange);
        }
    }
}
