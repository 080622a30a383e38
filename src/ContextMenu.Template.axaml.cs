/*
 * Builds the ContextMenu's template as one Border. The Border is opened with BeginInit and pushed
 * as parent, takes the menu's padding and size limits, and holds the scroller of menu items from
 * CreateMenuItemsScroller, which the submenu cards also use.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class ContextMenuTemplateClosure
        {
            /// <summary>
            /// ContextMenu: a rounded card (its style's brushes) around the scrolling items.
            /// </summary>
            public static object BuildContextMenuTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);
                BindFrame(root);
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);
                BindTemplate(root, Layoutable.MaxWidthProperty, Layoutable.MaxWidthProperty);
                BindTemplate(root, Layoutable.MinHeightProperty, Layoutable.MinHeightProperty);
                BindTemplate(root, Layoutable.HorizontalAlignmentProperty, Layoutable.HorizontalAlignmentProperty);
                // A fixed floor of 120 px, the same as the submenu card in the Menu templates; the
                // other limits come from the ContextMenu itself.
                root.SetValue(Layoutable.MinWidthProperty, 120d, BindingPriority.Template);
                // The scroller is built while the root is still pushed, before the matching
                // PopParent and EndInit.
                root.Child = CreateMenuItemsScroller(context);
                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
