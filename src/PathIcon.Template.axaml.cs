using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class PathIconTemplateClosure
        {
            /// <summary>
            /// PathIcon: its Data filled with its Foreground, scaled to the icon's size.
            /// </summary>
            public static object BuildPathIconTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                root.BeginInit();
                BindTemplate(root, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);

                var viewbox = new Viewbox();
                viewbox.BeginInit();
                root.Child = viewbox;
                BindTemplate(viewbox, Layoutable.WidthProperty, Layoutable.WidthProperty);
                BindTemplate(viewbox, Layoutable.HeightProperty, Layoutable.HeightProperty);

                var path = new Path();
                path.BeginInit();
                viewbox.Child = path;
                BindTemplate(path, Shape.FillProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(path, Path.DataProperty, PathIcon.DataProperty);
                path.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
                path.EndInit();
                viewbox.EndInit();

                root.EndInit();
                return root;
            }
        }
    }
}
