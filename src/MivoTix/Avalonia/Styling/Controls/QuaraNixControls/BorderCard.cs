using Avalonia.Controls;

namespace MivoTix.Avalonia.Styling.Controls.QuaraNixControls;

/// <summary>
/// Shows its content in a card: the theme draws its background, border and corners.
/// </summary>
public class BorderCard : ContentControl
{
}
