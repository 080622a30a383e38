using System;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class RepeatButtonTemplateClosure
        {
            // Path_Border and Path_Background as a Button's: hover shows the grey layer at 0.3,
            // pressed fills it with AccentSubtlePressedBrush.
            public static object BuildRepeatButtonTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderedButton(serviceProvider, null, "PrimaryBackgroundOverBrush");
        }
    }
}
