using System;

namespace CompiledAvaloniaXaml
{
    // Placeholders until the issue "Buttons, toggles, check box and scroll bars" writes these template builders.
    public partial class ControlStyleLoader
    {
        private static class TemplateBuilderClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
        private static class TemplateClosure3
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Buttons, toggles, check box and scroll bars");
        }
    }
}
