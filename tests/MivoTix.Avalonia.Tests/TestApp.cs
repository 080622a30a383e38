/*
 * Makes TestApp the application that the headless xUnit runner starts, with FluentTheme and then
 * QuaraNixTheme loaded.
 */
using Avalonia;
using Avalonia.Headless;
using Avalonia.Themes.Fluent;
using MivoTix.Avalonia.Style.Core;
using MivoTix.Avalonia.Tests;

[assembly: AvaloniaTestApplication(typeof(TestApp))]

namespace MivoTix.Avalonia.Tests;

// Adds FluentTheme, then QuaraNixTheme, as a user's App does.
public class TestApp : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        Styles.Add(new QuaraNixTheme());
    }

    /// <summary>
    /// The runner calls this to build the app on the headless platform with default options, so no
    /// display is needed.
    /// </summary>
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
