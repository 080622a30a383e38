using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Styling;
using Xunit;

namespace MivoTix.Avalonia.Tests;

public class ThemeTests
{
    [AvaloniaFact]
    public void Window_and_TextBlock_take_the_palette()
    {
        var text = new TextBlock { Text = "x" };
        var accent = new TextBlock { Text = "y", Classes = { "Accent" } };
        var window = new Window { Content = new StackPanel { Children = { text, accent } } };
        window.Show();
        Assert.Equal(Color.Parse("#202020"), ((ISolidColorBrush)window.Background!).Color);
        Assert.Equal(Colors.White, ((ISolidColorBrush)text.Foreground!).Color);
        Assert.Equal(Colors.Orange, ((ISolidColorBrush)accent.Foreground!).Color);
    }
}
