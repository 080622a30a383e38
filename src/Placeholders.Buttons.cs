using System;

namespace CompiledAvaloniaXaml
{
    // Placeholders until the issue "Buttons, toggles, check box and scroll bars" writes these template builders.
    public partial class ControlStyleLoader
    {
        private static class XamlClosure_3
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_3(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_4(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_5(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class RepeatButtonTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class ToggleButtonTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class TemplateBuilderClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class TemplateClosure3
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class TemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_3(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_4(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
            public static object Build_5(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
    }
}
