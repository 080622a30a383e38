/*
 * Builds Avalonia style sets in code for TreeView, TreeViewItem, GridSplitter, SplitView and
 * Carousel. Each control has a Populate method and a Create method. The Populate method appends
 * one type-selector style to a Styles collection the caller supplies. The Create method does the
 * same but starts from a new, empty Styles and returns it. Colors come from
 * DynamicResourceExtension keys, so they are resolved from the resources in scope where the style
 * applies and follow later resource changes, while sizes, radii and the carousel transition are
 * fixed. Every control but SplitView also gets a template whose content comes from a static
 * builder method, passed by function pointer together with the service provider.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml {

    public partial class ControlStyleLoader {
        /// <summary>
        /// Appends one style matching TreeView by exact type (OfType, not derived types). It sets a
        /// 1-unit border on every side, 6-unit rounded corners, 4-unit padding and the template.
        /// The method is unsafe only because it takes a method's address as a function pointer.
        /// Calling it twice adds two equal styles.
        /// </summary>
        public static unsafe void PopulateTreeViewStyles(IServiceProvider serviceProvider, Styles styles) {
            var treeViewStyle = new Style { Selector = Selectors.OfType(null, typeof(TreeView)) };
            treeViewStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")));
            treeViewStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            treeViewStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            treeViewStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            treeViewStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(4d, 4d, 4d, 4d)));
            // The template content is built lazily through a function pointer to BuildTreeViewTemplate, so each
            // templated TreeView gets a fresh visual tree instead of sharing one instance.
            treeViewStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&TreeViewTemplateClosure.BuildTreeViewTemplate, serviceProvider)
            }));
            styles.Add(treeViewStyle);
        }

        /// <summary>
        /// Returns a Styles holding just the TreeView style, for callers that have no collection of
        /// their own to fill.
        /// </summary>
        public static Styles CreateTreeViewStyles(IServiceProvider serviceProvider) {
            var styles = new Styles();
            PopulateTreeViewStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Styles every TreeViewItem with 4-unit padding and a 30-unit minimum height, so a row is
        /// never shorter than 30 even when its content is smaller.
        /// </summary>
        public static unsafe void PopulateTreeViewItemStyles(IServiceProvider serviceProvider, Styles styles) {
            var treeViewItemStyle = new Style { Selector = Selectors.OfType(null, typeof(TreeViewItem)) };
            // A fully transparent brush, so the item shows whatever is behind it. Setting a
            // transparent brush rather than leaving it null keeps the item's background area
            // hit-testable.
            treeViewItemStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            treeViewItemStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("PrimaryForegroundBrush")));
            treeViewItemStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(4d, 4d, 4d, 4d)));
            treeViewItemStyle.Add(new Setter(Layoutable.MinHeightProperty, 30d));
            // FluentTheme's item template holds a ToggleButton as expand chevron: give it the theme's
            // chevron rather than the ToggleButton style's button template.
            var chevronStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(ToggleButton)), "PART_ExpandCollapseChevron") };
            chevronStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&TreeViewTemplateClosure.BuildExpandChevronTemplate, serviceProvider)
            }));
            // The chevron style goes into the item style rather than into styles, because its
            // nesting selector takes the parent's TreeViewItem selector as its starting point.
            treeViewItemStyle.Add(chevronStyle);
            styles.Add(treeViewItemStyle);
        }

        public static Styles CreateTreeViewItemStyles(IServiceProvider serviceProvider) {
            var styles = new Styles();
            PopulateTreeViewItemStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// A resting splitter is drawn with the primary border brush and a template from its
        /// builder. Two nested pseudo-class styles below swap in accent brushes for interaction.
        /// </summary>
        public static unsafe void PopulateGridSplitterStyles(IServiceProvider serviceProvider, Styles styles) {
            var gridSplitterStyle = new Style { Selector = Selectors.OfType(null, typeof(GridSplitter)) };
            gridSplitterStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            gridSplitterStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&GridSplitterTemplateClosure.BuildGridSplitterTemplate, serviceProvider)
            }));

            // Matches only while the pointer is over the splitter itself, replacing the resting
            // background.
            var pointerOverStyle = new Style { Selector = Selectors.Class(Selectors.Nesting(null), ":pointerover") };
            pointerOverStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("AccentBackgroundBrush")));
            gridSplitterStyle.Add(pointerOverStyle);

            // Added after the pointer-over style. A pressed splitter normally still has
            // :pointerover, and the later style wins, so the pressed brush is the one shown during
            // a drag.
            var pressedStyle = new Style { Selector = Selectors.Class(Selectors.Nesting(null), ":pressed") };
            pressedStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("AccentBackgroundPressedBrush")));
            gridSplitterStyle.Add(pressedStyle);

            styles.Add(gridSplitterStyle);
        }

        public static Styles CreateGridSplitterStyles(IServiceProvider serviceProvider) {
            var styles = new Styles();
            PopulateGridSplitterStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Only colors are set here, with no template, so SplitView keeps the template it gets from
        /// other styles and this method needs no unsafe context. The pane gets the secondary
        /// background so it stands apart from the main area.
        /// </summary>
        public static void PopulateSplitViewStyles(IServiceProvider serviceProvider, Styles styles) {
            var splitViewStyle = new Style { Selector = Selectors.OfType(null, typeof(SplitView)) };
            splitViewStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundBrush")));
            splitViewStyle.Add(new Setter(SplitView.PaneBackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")));
            styles.Add(splitViewStyle);
        }

        public static Styles CreateSplitViewStyles(IServiceProvider serviceProvider) {
            var styles = new Styles();
            PopulateSplitViewStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Carousel repeats TreeView's background, border and corner settings and adds a page
        /// transition.
        /// </summary>
        public static unsafe void PopulateCarouselStyles(IServiceProvider serviceProvider, Styles styles) {
            var carouselStyle = new Style { Selector = Selectors.OfType(null, typeof(Carousel)) };
            carouselStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundSecondaryBrush")));
            carouselStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("PrimaryBorderBrush")));
            carouselStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            carouselStyle.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6d, 6d, 6d, 6d)));
            // FromTicks(2500000) is 2,500,000 × 100 ns = 0.25 s, so each page change slides
            // horizontally for a quarter second. The setter holds one PageSlide object, which
            // every matched Carousel receives.
            carouselStyle.Add(new Setter(Carousel.PageTransitionProperty, new PageSlide {
                Duration = TimeSpan.FromTicks(2500000L),
                Orientation = PageSlide.SlideAxis.Horizontal
            }));
            carouselStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&CarouselTemplateClosure.BuildCarouselTemplate, serviceProvider)
            }));
            styles.Add(carouselStyle);
        }

        /// <summary>
        /// Same wrapper as the other Create methods: a new Styles filled by PopulateCarouselStyles
        /// and returned.
        /// </summary>
        public static Styles CreateCarouselStyles(IServiceProvider serviceProvider) {
            var styles = new Styles();
            PopulateCarouselStyles(serviceProvider, styles);
            return styles;
        }
    }

}
