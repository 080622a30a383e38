/*
 * Builds a Carousel template as a Border frame holding a ScrollViewer that holds an
 * ItemsPresenter. Each element is opened with BeginInit and closed with EndInit, the innermost
 * first. The frame stays on the context's parent stack while its children are named, and is popped
 * before it is closed and returned.
 */
using System;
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
        /// Carousel (style in BasicControls.axaml.cs).
        /// </summary>
        private static class CarouselTemplateClosure
        {
            /// <summary>
            /// A rounded frame holding the pages: a scroll viewer without bars (PART_ScrollViewer, which
            /// Carousel looks up) around the items (PART_ItemsPresenter, a VirtualizingCarouselPanel that
            /// shows the selected page and plays PageTransition).
            /// </summary>
            public static object BuildCarouselTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var frame = new Border();
                frame.BeginInit();
                context.IntermediateRoot = frame;
                context.PushParent(frame);
                BindFrame(frame);
                // The sliding pages stay inside the rounded frame.
                frame.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

                var scrollViewer = new ScrollViewer();
                scrollViewer.BeginInit();
                frame.Child = scrollViewer;
                Name(context, scrollViewer, "PART_ScrollViewer");
                // Hidden keeps both bars off screen while the viewer can still be scrolled from
                // code.
                scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden, BindingPriority.Template);
                scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden, BindingPriority.Template);
                // With this off, moving keyboard focus to a control inside a page does not make
                // the viewer scroll to that control.
                scrollViewer.SetValue(ScrollViewer.BringIntoViewOnFocusChangeProperty, false, BindingPriority.Template);

                var itemsPresenter = new ItemsPresenter();
                itemsPresenter.BeginInit();
                scrollViewer.Content = itemsPresenter;
                Name(context, itemsPresenter, "PART_ItemsPresenter");
                // The Carousel's ItemsPanel decides which panel the presenter creates, and the
                // control's Padding becomes the presenter's margin.
                BindTemplate(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
                BindTemplate(itemsPresenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                itemsPresenter.EndInit();
                scrollViewer.EndInit();

                // The pop mirrors the push made once the frame became the intermediate root, and
                // the frame is closed last, after its children.
                context.PopParent();
                frame.EndInit();
                return frame;
            }
        }
    }
}
