using System;
using System.ComponentModel;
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
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                ((ISupportInitialize)root).BeginInit();
                root.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());

                var viewbox = new Viewbox();
                ((ISupportInitialize)viewbox).BeginInit();
                root.Child = viewbox;
                viewbox.Bind(Layoutable.WidthProperty, new TemplateBinding(Layoutable.WidthProperty).ProvideValue());
                viewbox.Bind(Layoutable.HeightProperty, new TemplateBinding(Layoutable.HeightProperty).ProvideValue());

                var path = new Path();
                ((ISupportInitialize)path).BeginInit();
                viewbox.Child = path;
                path.Bind(Shape.FillProperty, new TemplateBinding(TemplatedControl.ForegroundProperty).ProvideValue());
                path.Bind(Path.DataProperty, new TemplateBinding(PathIcon.DataProperty).ProvideValue());
                path.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
                ((ISupportInitialize)path).EndInit();
                ((ISupportInitialize)viewbox).EndInit();

                ((ISupportInitialize)root).EndInit();
                return root;
            }
        }
    }
}
