/*
 * Builds the ToolTip template: a named Border that holds the content presenter and takes its
 * padding from the ToolTip.
 */
using System;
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
            public static object BuildToolTipTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                root.BeginInit();
                Name(context, root, "PART_LayoutRoot");
                BindFrame(root);
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);

                // PART_ContentPresenter: the name ContentControl takes its presenter by.
                var presenter = new ContentPresenter();
                presenter.BeginInit();
                root.Child = presenter;
                Name(context, presenter, "PART_ContentPresenter");
                BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                // MaxWidth comes from the ToolTip, and with Wrap set below, long text breaks into
                // lines within that width.
                BindTemplate(presenter, Layoutable.MaxWidthProperty, Layoutable.MaxWidthProperty);
                presenter.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap, BindingPriority.Template);
                presenter.EndInit();

                root.EndInit();
                // The Border is the template's root.
                return root;
            }
        }
    }
}
