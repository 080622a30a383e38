using System;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class ToolTipTemplateClosure
        {
            /// <summary>
            /// ToolTip: a rounded card (its style's brushes and padding) around the wrapped content.
            /// </summary>
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                ((ISupportInitialize)root).BeginInit();
                root.Name = "PART_LayoutRoot";
                context.AvaloniaNameScope.Register("PART_LayoutRoot", root);
                BindFrame(root);
                root.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());

                // PART_ContentPresenter: the name ContentControl takes its presenter by.
                var presenter = new ContentPresenter();
                ((ISupportInitialize)presenter).BeginInit();
                root.Child = presenter;
                presenter.Name = "PART_ContentPresenter";
                context.AvaloniaNameScope.Register("PART_ContentPresenter", presenter);
                presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty).ProvideValue());
                presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty).ProvideValue());
                presenter.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(Layoutable.MaxWidthProperty).ProvideValue());
                presenter.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap, BindingPriority.Template);
                ((ISupportInitialize)presenter).EndInit();

                ((ISupportInitialize)root).EndInit();
                return root;
            }
        }
    }
}
