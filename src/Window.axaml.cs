using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml {
    public partial class ControlStyleLoader {
        // Styles for avares://MivoTix.Avalonia/Styling/Controls/BasicControls/Window.axaml
        public static void PopulateWindowStyles(IServiceProvider serviceProvider, Styles styles) {
            // The background is a dynamic resource, so a window repaints when BackgroundBrush is
            // replaced.
            Style windowStyle = new Style(selector => selector.OfType<Window>());
            windowStyle.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundBrush")));
            styles.Add(windowStyle);
        }

        public static Styles CreateWindowStyles(IServiceProvider serviceProvider) {
            Styles styles = new Styles();
            PopulateWindowStyles(serviceProvider, styles);
            return styles;
        }
    }
}
