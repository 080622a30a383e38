using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Animation;
using Avalonia.Controls.Shapes;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// TreeView (style in BasicControls.axaml.cs). Its items keep
        /// FluentTheme's TreeViewItem template, restyled by the theme's TreeViewItem style.
        /// </summary>
        private static class TreeViewTemplateClosure
        {
            // Turns the chevron from pointing right to pointing down while the item is expanded.
            private static readonly IValueConverter ExpandedRotation =
                new FuncValueConverter<bool?, ITransform>(isChecked => TransformOperations.Parse(isChecked == true ? "rotate(90deg)" : "rotate(0deg)"));

            /// <summary>
            /// The ListBox's template: a rounded frame holding a scroll viewer and the items (PART_ItemsPresenter).
            /// </summary>
            public static object BuildTreeViewTemplate(IServiceProvider serviceProvider) => ListBoxTemplateClosure.BuildListBoxTemplate(serviceProvider);

            /// <summary>
            /// The expand chevron of a TreeViewItem (its ToggleButton PART_ExpandCollapseChevron): a stroked
            /// chevron that turns from pointing right to pointing down while checked (expanded).
            /// </summary>
            public static object BuildExpandChevronTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var hitArea = new Border();
                hitArea.BeginInit();
                context.IntermediateRoot = hitArea;
                context.PushParent(hitArea);
                // Transparent, so the whole square takes the click.
                hitArea.SetValue(Border.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);

                var chevron = new Path();
                chevron.BeginInit();
                hitArea.Child = chevron;
                context.PushParent(chevron);
                Name(context, chevron, "Chevron");
                chevron.SetValue(Path.DataProperty, Geometry.Parse("M 0,0 L 4,4 L 0,8"), BindingPriority.Template);
                chevron.SetValue(Shape.StrokeThicknessProperty, 1.5, BindingPriority.Template);
                chevron.SetValue(Shape.StrokeLineCapProperty, PenLineCap.Round, BindingPriority.Template);
                chevron.SetValue(Shape.StrokeJoinProperty, PenLineJoin.Round, BindingPriority.Template);
                chevron.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                chevron.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                BindResource(context, chevron, Shape.StrokeProperty, "PrimaryForegroundBrush");
                chevron.Bind(Visual.RenderTransformProperty, new TemplateBinding(ToggleButton.IsCheckedProperty) { Converter = ExpandedRotation }.ProvideValue());
                chevron.SetValue(Animatable.TransitionsProperty, new Transitions
                {
                    new TransformOperationsTransition { Property = Visual.RenderTransformProperty, Duration = TimeSpan.FromMilliseconds(150) }
                }, BindingPriority.Template);
                context.PopParent();
                chevron.EndInit();

                context.PopParent();
                hitArea.EndInit();
                return hitArea;
            }
        }
    }
}
