/*
 * Avalonia style set that loads its styles from XAML and forwards theme variant and accent colour
 * changes to the shared ThemeManager singleton. Both property setters push their value to
 * ThemeManager as soon as it is assigned. The first application resource change re-applies the
 * app's requested variant, then unsubscribes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;

namespace MivoTix.Avalonia.Style.Core;

public class QuaraNixTheme : Styles, IResourceProvider
{
    private Color _AccentColor = Colors.Orange;
    public Color AccentColor
    {
        get { return _AccentColor; }
        set
        {
            _AccentColor = value;
            ThemeManager.Instance.SetAccentColor(_AccentColor);
        }
    }

    /// <summary>
    /// Dark is pushed to ThemeManager by the constructor; a later assignment to the property pushes
    /// its new value.
    /// </summary>
    private ThemeVariant _ThemeVariant = ThemeVariant.Dark;
    public ThemeVariant ThemeVariant
    {
        get { return _ThemeVariant; }
        set
        {
            _ThemeVariant = value;
            ThemeManager.Instance.SetTheme(_ThemeVariant);
        }
    }

    public QuaraNixTheme()
    {
        global::CompiledAvaloniaXaml.ControlStyleLoader.PopulateQuaraNixTheme(global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null), this);

        // 监听 Application 资源变化，用于动态更新主题
        global::Avalonia.Application.Current.ResourcesChanged += OnApplicationResourcesChanged;

        // 初始化 ThemeManager 并应用主题
        ThemeManager.Instance.SetTheme(ThemeVariant);
    }
    /// <summary>
    /// Runs on each resource change until unsubscribed. If SetTheme throws, the unsubscribe line is
    /// skipped, so the handler runs again on the next change.
    /// </summary>
    private void OnApplicationResourcesChanged(object? sender, ResourcesChangedEventArgs e)
    {

        // 当 Application 的资源发生变化（如主题变化）时，重新应用主题
        if (sender is global::Avalonia.Application app && global::Avalonia.Application.Current is not null)
        {
            try
            {
                // When ThemeManager is not initialized, the variant is not applied, but the
                // handler still unsubscribes.
                if (ThemeManager.IsInitialized)
                {
                    // 获取当前应用请求的主题
                    var currentTheme = global::Avalonia.Application.Current.RequestedThemeVariant ?? ThemeVariant.Default;
                    // 通过 ThemeManager 更新主题
                    ThemeManager.Instance.SetTheme(currentTheme);
                }

                // 取消监听，避免内存泄漏
                global::Avalonia.Application.Current.ResourcesChanged -= OnApplicationResourcesChanged;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine($"主题资源应用失败: {ex.Message}");
            }
        }

        // This runs outside the sender check, so the accent colour is pushed again on every call.
        ThemeManager.Instance.SetAccentColor(AccentColor);
    }

}
