/*
 * Switches the application's single QuaraNixTheme between light and dark and sets its accent
 * colour, each taken from the string Tag of a checked RadioButton.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;
using MivoTix.Avalonia.Style.Core;

namespace MivoTix.Avalonia.Example;

public partial class MainWindow : Window
{
    public MainWindow() => InitializeComponent();

    private static QuaraNixTheme Theme => global::Avalonia.Application.Current!.Styles.OfType<QuaraNixTheme>().Single();

    private void OnThemeChosen(object? sender, RoutedEventArgs e)
    {
        // Each handler acts only for a checked button with a string Tag; any Tag other than
        // "Light" selects Dark, and Single throws unless exactly one QuaraNixTheme exists.
        if (sender is RadioButton { IsChecked: true, Tag: string variant })
            Theme.ThemeVariant = variant == "Light" ? ThemeVariant.Light : ThemeVariant.Dark;
    }

    private void OnAccentChosen(object? sender, RoutedEventArgs e)
    {
        if (sender is RadioButton { IsChecked: true, Tag: string color })
            Theme.AccentColor = Color.Parse(color);
    }
}
