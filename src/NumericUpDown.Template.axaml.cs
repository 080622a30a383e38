using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class NumericUpDownTemplateClosure
        {
            /// <summary>
            /// Builds the NumericUpDown template: PART_RootBorder (its brush turns to the accent
            /// while focus is within) around PART_Spinner, whose content is PART_TextBox.
            /// </summary>
            public static object BuildNumericUpDownTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);

                var root = new DataValidationErrors();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var rootBorder = new Border();
                rootBorder.BeginInit();
                root.Content = rootBorder;
                context.PushParent(rootBorder);
                Name(context, rootBorder, "PART_RootBorder");
                BindFrame(rootBorder);
                BindTemplate(rootBorder, Layoutable.MinHeightProperty, Layoutable.MinHeightProperty);

                // The spinner draws no frame of its own: the root border is the frame.
                var spinner = new ButtonSpinner();
                spinner.BeginInit();
                rootBorder.Child = spinner;
                context.PushParent(spinner);
                Name(context, spinner, "PART_Spinner");
                spinner.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
                spinner.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
                spinner.SetValue(TemplatedControl.PaddingProperty, new Thickness(0), BindingPriority.Template);
                spinner.SetValue(Layoutable.MinWidthProperty, 0d, BindingPriority.Template);
                spinner.SetValue(InputElement.IsTabStopProperty, false, BindingPriority.Template);
                spinner.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                spinner.SetValue(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                BindTemplate(spinner, TemplatedControl.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindTemplate(spinner, ButtonSpinner.AllowSpinProperty, NumericUpDown.AllowSpinProperty);
                BindTemplate(spinner, ButtonSpinner.ShowButtonSpinnerProperty, NumericUpDown.ShowButtonSpinnerProperty);
                BindTemplate(spinner, ButtonSpinner.ButtonSpinnerLocationProperty, NumericUpDown.ButtonSpinnerLocationProperty);

                var textBox = BeginFramelessTextBox(context);
                spinner.Content = textBox;
                textBox.SetValue(TextBox.AcceptsReturnProperty, false, BindingPriority.Template);
                textBox.SetValue(TextBox.TextWrappingProperty, TextWrapping.NoWrap, BindingPriority.Template);
                BindTemplate(textBox, TemplatedControl.PaddingProperty, TemplatedControl.PaddingProperty);
                BindTemplate(textBox, TemplatedControl.ForegroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(textBox, TextBox.WatermarkProperty, NumericUpDown.WatermarkProperty);
                BindTemplate(textBox, TextBox.IsReadOnlyProperty, NumericUpDown.IsReadOnlyProperty);
                BindTemplate(textBox, TextBox.HorizontalContentAlignmentProperty, NumericUpDown.HorizontalContentAlignmentProperty);
                BindTemplate(textBox, TextBox.TextProperty, NumericUpDown.TextProperty);
                BindTemplate(textBox, TextBox.TextAlignmentProperty, NumericUpDown.TextAlignmentProperty);
                BindTemplate(textBox, TextBox.InnerLeftContentProperty, NumericUpDown.InnerLeftContentProperty);
                BindTemplate(textBox, TextBox.InnerRightContentProperty, NumericUpDown.InnerRightContentProperty);
                context.PopParent();
                textBox.EndInit();

                context.PopParent();
                spinner.EndInit();
                context.PopParent();
                rootBorder.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
