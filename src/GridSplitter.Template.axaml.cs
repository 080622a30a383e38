using System;
using Avalonia.Controls;
using Avalonia.Data;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// GridSplitter (style in BasicControls.axaml.cs).
        /// </summary>
        private static class GridSplitterTemplateClosure
        {
            /// <summary>
            /// One Border painted with the splitter's Background, which the hover and pressed styles change;
            /// the whole area takes the pointer, so the splitter can be dragged anywhere on it.
            /// </summary>
            public static object BuildGridSplitterTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                border.BeginInit();
                context.IntermediateRoot = border;
                BindFrame(border);
                border.EndInit();
                return border;
            }
        }
    }
}
