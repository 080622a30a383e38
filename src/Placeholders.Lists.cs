using System;

namespace CompiledAvaloniaXaml
{
    // Placeholders until the issue "Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator" writes these template builders.
    public partial class ControlStyleLoader
    {
        private static class ListBoxTemplateClosure
        {
            public static object BuildListBoxTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
            public static object BuildItemTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
            public static object BuildSegmentedItemsPanel(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
            public static object BuildSegmentedListBoxTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
            public static object BuildSegmentedItemTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
        private static class TabControlTemplateClosure
        {
            public static object BuildTabControlTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
            public static object BuildTabItemTemplate(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
        private static class TreeViewControlTemplate
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
        private static class CarouselControlTemplate
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
        private static class GridSplitterControlTemplate
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
        private static class SeparatorTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Lists and containers: ListBox, TabControl, TreeView, Carousel, GridSplitter, Separator");
        }
    }
}
