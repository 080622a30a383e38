using System;

namespace CompiledAvaloniaXaml
{
    // Placeholders until the issue "Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider" writes these template builders.
    public partial class ControlStyleLoader
    {
        private static class ContentTemplateBuilder
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
        }
        private partial class ComboBoxTemplateClosure
        {
            public static object Build_2(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
            public static object Build_3(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
        }
        private static class NumericUpDownTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
        }
        private static class AutoCompleteBoxTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
        }
        private static class SliderTemplateClosure
        {
            public static object Build_1(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
            public static object Build_3(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
            public static object Build_5(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
            public static object Build_6(IServiceProvider serviceProvider) => throw new NotImplementedException("Text and value input: TextBox, ComboBox, NumericUpDown, AutoCompleteBox, Slider");
        }
    }
}
