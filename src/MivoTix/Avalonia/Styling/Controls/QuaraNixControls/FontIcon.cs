using Avalonia;
using Avalonia.Controls.Primitives;

namespace MivoTix.Avalonia.Styling.Controls.QuaraNixControls;

/// <summary>
/// An icon drawn from one glyph of an icon font, in its Foreground and FontSize.
/// </summary>
public class FontIcon : TemplatedControl
{
    public static readonly StyledProperty<string?> GlyphProperty =
        AvaloniaProperty.Register<FontIcon, string?>(nameof(Glyph));

    public string? Glyph
    {
        get => GetValue(GlyphProperty);
        set => SetValue(GlyphProperty, value);
    }
}
