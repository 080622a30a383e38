using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Media;
using Avalonia.Threading;

namespace MivoTix.Avalonia.Tests;

// What the tests share: a shown window, a named template part, a control's middle, a brush's colour.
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

    // The middle of a visual, in the coordinates of another (the window or popup that holds it).
    public static Point Center(Visual visual, Visual relativeTo) =>
        visual.TranslatePoint(new Point(visual.Bounds.Width / 2, visual.Bounds.Height / 2), relativeTo)!.Value;

    public static Color ColorOf(IBrush? brush) => ((ISolidColorBrush)brush!).Color;
}
