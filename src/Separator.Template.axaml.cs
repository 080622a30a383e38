using System;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Separator (style in RepeatButtonToolTipPathIconSeparator.axaml.cs).
        /// </summary>
        private static class SeparatorTemplateClosure
        {
            /// <summary>
            /// The line: the GridSplitter's one Border, as tall as the Separator (1 by its style),
            /// painted with its Background.
            /// </summary>
            public static object BuildSeparatorTemplate(IServiceProvider serviceProvider) => GridSplitterTemplateClosure.BuildGridSplitterTemplate(serviceProvider);
        }
    }
}
