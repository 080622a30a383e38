using System;

namespace CompiledAvaloniaXaml
{
    // Placeholders until the issue "Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar" writes these template builders.
    public partial class ControlStyleLoader
    {
        private static class MenuTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
            public static object Build_3(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class ContextMenuTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class FlyoutTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class ToolTipTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class PathIconTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class ProgressBarTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
        private static class CalendarDayButtonTemplateClosure
        {
            public static object BuildContent(IServiceProvider serviceProvider) => throw new NotImplementedException("Menus, popups and indicators: Menu, ContextMenu, Flyout, ToolTip, PathIcon, ProgressBar, Calendar");
        }
    }
}
