using Avalonia.Media;
using Avalonia.Styling;

namespace MivoTix.Avalonia.Style.Core;

/// <summary>
/// Applies the theme's variant and accent colour to the running application.
/// </summary>
public class ThemeManager
{
    private static ThemeManager? _instance;

    public static ThemeManager Instance => _instance ??= new ThemeManager();

    public static bool IsInitialized => _instance is not null;

    public void SetTheme(ThemeVariant themeVariant)
    {
        var application = global::Avalonia.Application.Current!;
        // Setting the same variant again would notify every resource host for nothing.
        if (application.RequestedThemeVariant != themeVariant)
            application.RequestedThemeVariant = themeVariant;
    }

    public void SetAccentColor(Color color)
    {
        var resources = global::Avalonia.Application.Current!.Resources;
        // The keys already hold this colour: writing them again would raise ResourcesChanged anew.
        if (resources.TryGetValue("AccentBackgroundBrush", out var current) && current is ISolidColorBrush brush && brush.Color == color)
            return;

        var hsl = color.ToHsl();
        Color Lightness(double lightness) => HslColor.ToRgb(hsl.H, hsl.S, System.Math.Clamp(lightness, 0, 1), hsl.A);
        Color Alpha(byte alpha) => Color.FromArgb(alpha, color.R, color.G, color.B);
        // Dark text on a light accent, white text on a dark one.
        var luminance = (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;

        resources["AccentBackgroundBrush"] = new SolidColorBrush(color);
        resources["AccentBorderBrush"] = new SolidColorBrush(Lightness(hsl.L + 0.1));
        resources["AccentBorderHoverBrush"] = new SolidColorBrush(Lightness(hsl.L + 0.2));
        resources["AccentBackgroundPressedBrush"] = new SolidColorBrush(Lightness(hsl.L - 0.1));
        resources["AccentSubtleBrush"] = new SolidColorBrush(Alpha(0x33));
        resources["AccentSubtlePressedBrush"] = new SolidColorBrush(Alpha(0x66));
        resources["AccentForegroundBrush"] = new SolidColorBrush(luminance > 0.6 ? Colors.Black : Colors.White);
        resources["AccentDarkestBrush"] = new SolidColorBrush(Lightness(hsl.L - 0.3));
    }
}
