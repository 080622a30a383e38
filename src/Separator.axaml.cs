using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Separator (style in ControlStyleLoader.6.cs).
        /// </summary>
        private static class SeparatorTemplateClosure
        {
            /// <summary>
            /// The line: one Border, as tall as the Separator (1 by its style), painted with its Background.
            /// </summary>
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var line = new Border();
                ((ISupportInitialize)line).BeginInit();
                context.IntermediateRoot = line;
                line.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                line.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                line.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                line.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                ((ISupportInitialize)line).EndInit();
                return line;
            }
        }
    }
}
