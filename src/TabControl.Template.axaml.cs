/*
 * Builds the visual trees for the TabControl and TabItem templates that the styles in the
 * neighbouring styles file point to. Each builder makes a Border root and then its children. It
 * binds their properties to the templated control and names the parts that the styles and controls
 * look up. Both builders follow one nesting rule: every BeginInit is closed by EndInit and every
 * PushParent by PopParent, innermost first, so the context's parent stack is back where it started
 * when the root is returned.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// The templates of TabControl and TabItem (styles in TabControl.axaml.cs).
        /// </summary>
        private static class TabControlTemplateClosure
        {
            /// <summary>
            /// TabControl: a DockPanel that docks the tab strip (PART_ItemsPresenter) on the side named by
            /// TabStripPlacement and fills the rest with the selected tab's content (PART_SelectedContentHost).
            /// </summary>
            public static object BuildTabControlTemplate(IServiceProvider serviceProvider)
            {
                // A new context and a new tree are made on every call, so no two TabControls share
                // template controls; IntermediateRoot is set before any child exists.
                var context = CreateContext(serviceProvider);
                var root = new Border();
                root.BeginInit();
                context.IntermediateRoot = root;
                context.PushParent(root);
                BindFrame(root);
                // The root takes the TabControl's own horizontal and vertical alignment.
                BindTemplate(root, Layoutable.HorizontalAlignmentProperty, Layoutable.HorizontalAlignmentProperty);
                BindTemplate(root, Layoutable.VerticalAlignmentProperty, Layoutable.VerticalAlignmentProperty);

                var dock = new DockPanel();
                dock.BeginInit();
                // The dock is attached to the root before its own children are added and before
                // either EndInit runs; the EndInit calls below then close inner controls before
                // outer ones.
                root.Child = dock;
                context.PushParent(dock);

                // Tab strip: docked Top, Bottom, Left or Right as TabStripPlacement says; the style turns
                // its WrapPanel vertical on the Left and Right sides.
                var itemsPresenter = new ItemsPresenter();
                itemsPresenter.BeginInit();
                dock.Children.Add(itemsPresenter);
                Name(context, itemsPresenter, "PART_ItemsPresenter");
                // The panel comes from the TabControl's ItemsPanel, so the Left and Right styles
                // can turn it vertical only when that panel is a WrapPanel.
                BindTemplate(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
                // TabStripPlacement and DockPanel.Dock share the Dock type, so Left, Top, Right or
                // Bottom passes straight through as the strip's docking side.
                BindTemplate(itemsPresenter, DockPanel.DockProperty, TabControl.TabStripPlacementProperty);
                itemsPresenter.EndInit();

                // Selected content: the last child fills what the strip leaves.
                var contentHost = new ContentPresenter();
                contentHost.BeginInit();
                dock.Children.Add(contentHost);
                Name(context, contentHost, "PART_SelectedContentHost");
                // The TabControl's Padding becomes the margin of the content area only, so it
                // never pads the tab strip: Padding 8 leaves the strip flush and insets the
                // selected content by 8 on each side.
                BindTemplate(contentHost, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(contentHost, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(contentHost, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                // Content and its template both come from the selected item, so switching tabs
                // swaps what this single presenter shows.
                BindTemplate(contentHost, ContentPresenter.ContentProperty, TabControl.SelectedContentProperty);
                BindTemplate(contentHost, ContentPresenter.ContentTemplateProperty, TabControl.SelectedContentTemplateProperty);
                contentHost.EndInit();

                // Pops and EndInits unwind in reverse order: first the dock, then the root.
                context.PopParent();
                dock.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// TabItem: the header (PART_ContentPresenter) and the accent bar (Rectangle PART_SelectedPipe),
            /// shown on the selected tab only; the placement styles put the bar on the side facing the content.
            /// </summary>
            public static object BuildTabItemTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                root.BeginInit();
                context.IntermediateRoot = root;
                context.PushParent(root);
                BindFrame(root);
                // The TabItem's Padding pads both the header and the pipe: with the style's
                // 12,4,12,4 and Top placement, the stretched bar is 24 narrower than the item and
                // sits 4 + 2 = 6 above its bottom edge.
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);

                // A plain Panel lays both children over the same area, so the pipe is drawn on top
                // of the header and only its alignment setters decide where it lands.
                var panel = new Panel();
                panel.BeginInit();
                root.Child = panel;
                context.PushParent(panel);

                var header = new ContentPresenter();
                header.BeginInit();
                panel.Children.Add(header);
                Name(context, header, "PART_ContentPresenter");
                BindTemplate(header, ContentPresenter.ContentProperty, HeaderedContentControl.HeaderProperty);
                BindTemplate(header, ContentPresenter.ContentTemplateProperty, HeaderedContentControl.HeaderTemplateProperty);
                BindTemplate(header, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(header, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                // Lets an underscore in a string header mark an access key.
                header.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);
                header.EndInit();

                var pipe = new Rectangle();
                pipe.BeginInit();
                panel.Children.Add(pipe);
                // The pipe is the innermost parent while its resource is bound, and it is popped
                // before its EndInit; the header needs no push because it binds no resource.
                context.PushParent(pipe);
                Name(context, pipe, "PART_SelectedPipe");
                // A radius of 1.5 is half the 3-unit bar thickness that the placement styles set,
                // so the short ends come out fully rounded.
                pipe.SetValue(Rectangle.RadiusXProperty, 1.5, BindingPriority.Template);
                pipe.SetValue(Rectangle.RadiusYProperty, 1.5, BindingPriority.Template);
                BindResource(context, pipe, Shape.FillProperty, "AccentBackgroundBrush");
                // Visible only while the TabItem is selected, so the pipe sizes set by the styles
                // show only on the selected tab.
                BindTemplate(pipe, Visual.IsVisibleProperty, TabItem.IsSelectedProperty);
                context.PopParent();
                pipe.EndInit();

                context.PopParent();
                panel.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
