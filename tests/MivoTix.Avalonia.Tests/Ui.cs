using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Media;
using Avalonia.Threading;

namespace MivoTix.Avalonia.Tests;

// What the tests share: a shown window, a named template part, a brush's colour.
internal static class Ui
{
    public static Window Show(Control content, double width = 400, double height = 300)
    {
        var window = new Window { Width = width, Height = height, Content = content };
        window.Show();
        AvaloniaHeadlessPlatform.ForceRenderTimerTick();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    public static T Part<T>(TemplatedControl control, string name) where T : Control =>
        control.GetTemplateChildren().OfType<T>().Single(c => c.Name == name);

    public static Color ColorOf(IBrush? brush) => ((ISolidColorBrush)brush!).Color;
}
