/*
 * Builds the two Avalonia styles for FlyoutPresenter and MenuFlyoutPresenter. Each style sets
 * alignment, scroll-bar visibility, size limits and brushes, mostly as dynamic resource
 * references, and installs a control template whose visual tree is built later by a
 * FlyoutTemplateClosure method. PopulateFlyoutStyles appends both styles to a caller's collection,
 * and CreateFlyoutStyles wraps it to return a fresh one. Each template builder starts from a
 * context created from the service provider, begins a root Border and pushes it as parent, fills
 * in children between BeginInit and EndInit, then pops the parent before ending the root.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Metadata;
using Avalonia.Styling;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.Styling;
using System;
using MivoTix.Avalonia;
using Avalonia.Media;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls.Presenters;
namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Appends the flyout presenter style first and the menu flyout presenter style second;
        /// calling it twice on the same collection adds both styles again.
        /// </summary>
        public static void PopulateFlyoutStyles(global::System.IServiceProvider serviceProvider, global::Avalonia.Styling.Styles styles)
        {
            // OfType matches the exact FlyoutPresenter type only, so a subclass of it is not
            // styled by this selector.
            var flyoutPresenterStyle = new Style(selector => selector.OfType<FlyoutPresenter>());
            flyoutPresenterStyle.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            flyoutPresenterStyle.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));
            // FlyoutResource returns a dynamic reference rather than a looked-up value, so the
            // brush follows the resource under that key whenever it changes.
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.BackgroundProperty, FlyoutResource(serviceProvider, "FlyoutPresenterBackground")));
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, FlyoutResource(serviceProvider, "FlyoutBorderThemeBrush")));
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, FlyoutResource(serviceProvider, "FlyoutBorderThemeThickness")));
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.PaddingProperty, FlyoutResource(serviceProvider, "FlyoutContentThemePadding")));
            flyoutPresenterStyle.Add(new Setter(Layoutable.MinWidthProperty, FlyoutResource(serviceProvider, "FlyoutThemeMinWidth")));
            flyoutPresenterStyle.Add(new Setter(Layoutable.MaxWidthProperty, FlyoutResource(serviceProvider, "FlyoutThemeMaxWidth")));
            flyoutPresenterStyle.Add(new Setter(Layoutable.MinHeightProperty, FlyoutResource(serviceProvider, "FlyoutThemeMinHeight")));
            flyoutPresenterStyle.Add(new Setter(Layoutable.MaxHeightProperty, FlyoutResource(serviceProvider, "FlyoutThemeMaxHeight")));
            // These scroll-bar settings live on the presenter itself; the template's ScrollViewer
            // reads them back through template bindings.
            flyoutPresenterStyle.Add(new Setter(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
            flyoutPresenterStyle.Add(new Setter(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, FlyoutResource(serviceProvider, "OverlayCornerRadius")));
            // The content is a deferred factory holding this serviceProvider, so the builder runs
            // each time the template is applied and each presenter gets its own visual tree.
            flyoutPresenterStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(FlyoutTemplateClosure.BuildFlyoutPresenterTemplate, serviceProvider)
            }));
            styles.Add(flyoutPresenterStyle);

            var menuFlyoutPresenterStyle = new Style(selector => selector.OfType<MenuFlyoutPresenter>());
            // The menu presenter uses its own brushes plus a fixed 1-pixel border and 4-pixel
            // padding, but shares the flyout's size limits and corner radius.
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.BackgroundProperty, FlyoutResource(serviceProvider, "BackgroundTertiaryBrush")));
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, FlyoutResource(serviceProvider, "PrimaryBorderBrush")));
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, FlyoutResource(serviceProvider, "OverlayCornerRadius")));
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(4d, 4d, 4d, 4d)));
            menuFlyoutPresenterStyle.Add(new Setter(Layoutable.MinWidthProperty, FlyoutResource(serviceProvider, "FlyoutThemeMinWidth")));
            menuFlyoutPresenterStyle.Add(new Setter(Layoutable.MaxWidthProperty, FlyoutResource(serviceProvider, "FlyoutThemeMaxWidth")));
            menuFlyoutPresenterStyle.Add(new Setter(Layoutable.MinHeightProperty, FlyoutResource(serviceProvider, "FlyoutThemeMinHeight")));
            menuFlyoutPresenterStyle.Add(new Setter(Layoutable.MaxHeightProperty, FlyoutResource(serviceProvider, "FlyoutThemeMaxHeight")));
            menuFlyoutPresenterStyle.Add(new Setter(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
            menuFlyoutPresenterStyle.Add(new Setter(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
            // Same deferred pattern as the flyout template, pointed at the menu builder.
            menuFlyoutPresenterStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(FlyoutTemplateClosure.BuildMenuFlyoutPresenterTemplate, serviceProvider)
            }));
            styles.Add(menuFlyoutPresenterStyle);
        }

        /// <summary>
        /// Each call returns a new collection, so callers never share style instances.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateFlyoutStyles(global::System.IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulateFlyoutStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Wraps the key in a DynamicResourceExtension and resolves it against the caller's
        /// provider, giving the setter a live resource reference.
        /// </summary>
        private static object FlyoutResource(IServiceProvider serviceProvider, string key)
        {
            return new DynamicResourceExtension(key).ProvideValue(serviceProvider);
        }

        private static class FlyoutTemplateClosure
        {
            /// <summary>
            /// FlyoutPresenter: a rounded card (its style's brushes) around the scrolling content.
            /// </summary>
            public static object BuildFlyoutPresenterTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = CreateFlyoutCard(context);
                // BeginInit holds off initialization until the matching EndInit. The inner
                // controls end before their parents (presenter, then scroll viewer, then root), so
                // each child is finished when its parent completes.
                var scrollViewer = new ScrollViewer();
                scrollViewer.BeginInit();
                root.Child = scrollViewer;
                // Template-binds to the values the style put on the presenter, set to Auto there
                // unless overridden.
                BindTemplate(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollViewer.HorizontalScrollBarVisibilityProperty);
                BindTemplate(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollViewer.VerticalScrollBarVisibilityProperty);

                // PART_ContentPresenter: the name ContentControl takes its presenter by.
                var presenter = new ContentPresenter();
                presenter.BeginInit();
                scrollViewer.Content = presenter;
                Name(context, presenter, "PART_ContentPresenter");
                BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                // The templated control's Padding becomes the inner presenter's Margin, so the
                // padding lies inside the scroll area and scrolls along with the content.
                BindTemplate(presenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(presenter, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(presenter, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                presenter.EndInit();
                scrollViewer.EndInit();

                // Pops the parent that CreateFlyoutCard pushed; it must run before root.EndInit so
                // the context's parent stack is balanced once the root is complete.
                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// MenuFlyoutPresenter: the same card around the scrolling menu items.
            /// </summary>
            public static object BuildMenuFlyoutPresenterTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = CreateFlyoutCard(context);
                // Unlike the flyout template, padding is applied on the Border itself, so it stays
                // fixed around the scroller instead of scrolling with the items.
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);
                // The scroller is built while the root is still the pushed parent, using the same
                // context.
                root.Child = CreateMenuItemsScroller(context);
                context.PopParent();
                root.EndInit();
                return root;
            }

            // The root Border "LayoutRoot", begun and pushed: the caller ends it.
            private static Border CreateFlyoutCard(XamlIlContext.Context<Styles> context)
            {
                var root = new Border();
                // The root is recorded on the context before initialization begins and before any
                // child is added.
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);
                Name(context, root, "LayoutRoot");
                BindFrame(root);
                // Clipping keeps children from drawing outside the border's bounds; Template
                // priority means a higher-priority value set on this Border overrides it.
                root.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
                return root;
            }
        }
    }
}
