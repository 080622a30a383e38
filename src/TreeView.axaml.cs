using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// TreeView (style in MivoTix.Avalonia_Styling_Controls_BasicControls_axaml.cs). Its items keep
        /// FluentTheme's TreeViewItem template, restyled by the theme's TreeViewItem style.
        /// </summary>
        private static class TreeViewControlTemplate
        {
            /// <summary>
            /// A rounded frame holding a scroll viewer and the items (PART_ItemsPresenter).
            /// </summary>
            public static object Build_1(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var frame = new Border();
                ((ISupportInitialize)frame).BeginInit();
                context.IntermediateRoot = frame;
                context.PushParent(frame);
                frame.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                frame.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                frame.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                frame.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                frame.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

                var scrollViewer = new ScrollViewer();
                ((ISupportInitialize)scrollViewer).BeginInit();
                frame.Child = scrollViewer;
                scrollViewer.Bind(ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.IsScrollChainingEnabledProperty, new TemplateBinding(ScrollViewer.IsScrollChainingEnabledProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.AllowAutoHideProperty, new TemplateBinding(ScrollViewer.AllowAutoHideProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.BringIntoViewOnFocusChangeProperty, new TemplateBinding(ScrollViewer.BringIntoViewOnFocusChangeProperty).ProvideValue());

                var itemsPresenter = new ItemsPresenter();
                ((ISupportInitialize)itemsPresenter).BeginInit();
                scrollViewer.Content = itemsPresenter;
                itemsPresenter.Name = "PART_ItemsPresenter";
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty).ProvideValue());
                itemsPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
                ((ISupportInitialize)itemsPresenter).EndInit();
                ((ISupportInitialize)scrollViewer).EndInit();

                context.PopParent();
                ((ISupportInitialize)frame).EndInit();
                return frame;
            }
        }
    }
}
