/*
 * Builds TextBox visual trees in code: BeginFramelessTextBox starts the PART_TextBox that framed
 * inputs embed, and BuildTextBoxTemplate builds the whole TextBox template when a TextBox applies
 * it. Each element is created, begun with BeginInit, attached to its parent and pushed on the
 * context's parent stack while it is named and bound, then popped and ended in reverse order.
 * Every push needs its pop, or later elements land under the wrong parent. Values are set at
 * Template priority, which plain style setters lose to but activated styles such as :focus or
 * :pointerover beat, and the TextBox styles rely on both.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// PART_TextBox of a framed input (NumericUpDown, AutoCompleteBox): the input's border is the
        /// frame, so the text box draws none and no fill. Begun and pushed: the caller binds it, pops
        /// it and ends it.
        /// </summary>
        private static TextBox BeginFramelessTextBox(XamlIlContext.Context<Styles> context)
        {
            var textBox = new TextBox();
            textBox.BeginInit();
            context.PushParent(textBox);
            Name(context, textBox, "PART_TextBox");
            // At Template priority these beat the TextBox style's plain Background setter, so the
            // host's own border shows through.
            textBox.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
            textBox.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
            // A zero minimum lets the host's layout give this box whatever width is left.
            textBox.SetValue(Layoutable.MinWidthProperty, 0d, BindingPriority.Template);
            // Sized by its text, not by the TextBox style's height, so that the box stays 32 high.
            textBox.SetValue(Layoutable.HeightProperty, double.NaN, BindingPriority.Template);
            // Cleared along with the height, so neither a fixed nor a minimum height holds the box
            // above its text's size inside the host.
            textBox.SetValue(Layoutable.MinHeightProperty, 0d, BindingPriority.Template);
            return textBox;
        }

        /// <summary>
        /// Its static builders are taken by function pointer in PopulateTextBoxStyles and run when
        /// a TextBox applies its template.
        /// </summary>
        private static class TextBoxTemplateClosure
        {
            /// <summary>
            /// Builds the TextBox template: a framed border (Path_BackgroundBorder) holding the
            /// hover and focus fill (Path_Background), and the scroll viewer with the watermark
            /// under the text presenter.
            /// </summary>
            public static object BuildTextBoxTemplate(IServiceProvider serviceProvider)
            {
                // One context is shared by every Name, BindResource and push/pop call below.
                var context = CreateContext(serviceProvider);

                // DataValidationErrors is the root, so validation errors can be shown around the
                // box; it is pushed first and popped last.
                var root = new DataValidationErrors();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var panel = new Panel();
                panel.BeginInit();
                // A Panel lays its children over the same area, so the grid added after the frame
                // draws on top of it.
                root.Content = panel;
                context.PushParent(panel);

                // Frame: the focus style turns its bottom edge to 3 in the accent brush.
                var frame = new Border();
                frame.BeginInit();
                panel.Children.Add(frame);
                context.PushParent(frame);
                Name(context, frame, "Path_BackgroundBorder");
                // Background, border thickness and corner radius come from the TextBox; only the
                // border brush is a resource.
                BindTemplate(frame, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(frame, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                BindTemplate(frame, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindResource(context, frame, Border.BorderBrushProperty, "PrimaryBorderBrush");

                // Fill shown at 0.30 under the pointer and fully while focused; its key is the one
                // that a host (the editable ComboBox) overrides with a transparent brush.
                var fill = new Border();
                fill.BeginInit();
                // As the frame's child, the fill lies inside the frame's border thickness, e.g.
                // inset 1 on each side, and 3 at the bottom while focused.
                frame.Child = fill;
                context.PushParent(fill);
                Name(context, fill, "Path_Background");
                BindTemplate(fill, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindResource(context, fill, Border.BackgroundProperty, "TextControlBackgroundFocused");
                // Starting at 0 at Template priority, the fill is raised only by the activated
                // :pointerover, :focus and :disabled styles, which outrank it; the Path_Background
                // transition animates each change.
                fill.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
                // Pop and end in reverse order: fill first, then frame.
                context.PopParent();
                fill.EndInit();
                context.PopParent();
                frame.EndInit();

                var grid = new Grid();
                grid.BeginInit();
                panel.Children.Add(grid);
                context.PushParent(grid);
                // Left inner content, text, right inner content: with a 200 wide grid and two 24
                // wide contents, the scroll viewer gets 152, less its margin.
                grid.ColumnDefinitions = ColumnDefinitions.Parse("Auto,*,Auto");
                // The margin follows the TextBox's BorderThickness, not the frame's, so when
                // :focus thickens only the frame's bottom edge to 3, the text does not move.
                BindTemplate(grid, Layoutable.MarginProperty, TemplatedControl.BorderThicknessProperty);

                // No column is set, so it falls in column 0.
                var leftContent = new ContentPresenter();
                leftContent.BeginInit();
                grid.Children.Add(leftContent);
                BindTemplate(leftContent, ContentPresenter.ContentProperty, TextBox.InnerLeftContentProperty);
                BindTemplate(leftContent, ContentPresenter.VerticalContentAlignmentProperty, TextBox.VerticalContentAlignmentProperty);
                leftContent.EndInit();

                var scrollViewer = new ScrollViewer();
                scrollViewer.BeginInit();
                grid.Children.Add(scrollViewer);
                context.PushParent(scrollViewer);
                Name(context, scrollViewer, "PART_ScrollViewer");
                scrollViewer.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                // The TextBox's Padding becomes space around the scroll viewer inside column 1.
                BindTemplate(scrollViewer, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                // These forward the scroll settings given on the TextBox through ScrollViewer's
                // attached properties.
                BindTemplate(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollViewer.HorizontalScrollBarVisibilityProperty);
                BindTemplate(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollViewer.VerticalScrollBarVisibilityProperty);
                BindTemplate(scrollViewer, ScrollViewer.IsScrollChainingEnabledProperty, ScrollViewer.IsScrollChainingEnabledProperty);
                BindTemplate(scrollViewer, ScrollViewer.AllowAutoHideProperty, ScrollViewer.AllowAutoHideProperty);
                BindTemplate(scrollViewer, ScrollViewer.BringIntoViewOnFocusChangeProperty, ScrollViewer.BringIntoViewOnFocusChangeProperty);

                var textPanel = new Panel();
                textPanel.BeginInit();
                // The text panel overlays watermark and presenter in the same area; the presenter,
                // added second, draws on top.
                scrollViewer.Content = textPanel;
                context.PushParent(textPanel);

                // Hidden by default; the TextBox style's :empty state raises its opacity to 1.
                var watermark = new TextBlock();
                watermark.BeginInit();
                textPanel.Children.Add(watermark);
                context.PushParent(watermark);
                Name(context, watermark, "PART_Watermark");
                BindTemplate(watermark, TextBlock.TextProperty, TextBox.WatermarkProperty);
                BindTemplate(watermark, TextBlock.TextAlignmentProperty, TextBox.TextAlignmentProperty);
                BindTemplate(watermark, TextBlock.TextWrappingProperty, TextBox.TextWrappingProperty);
                BindTemplate(watermark, Layoutable.HorizontalAlignmentProperty, TextBox.HorizontalContentAlignmentProperty);
                BindTemplate(watermark, Layoutable.VerticalAlignmentProperty, TextBox.VerticalContentAlignmentProperty);
                BindResource(context, watermark, TextBlock.ForegroundProperty, "PrimaryForegroundSecondaryBrush");
                // Opacity 0 keeps it invisible without removing it from layout, and with hit
                // testing off it never takes the pointer from the text presenter.
                watermark.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
                watermark.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
                context.PopParent();
                watermark.EndInit();

                var presenter = new TextPresenter();
                presenter.BeginInit();
                textPanel.Children.Add(presenter);
                Name(context, presenter, "PART_TextPresenter");
                // TwoWay is the only mode given here, so edits made in the presenter flow back
                // into TextBox.Text.
                BindTemplate(presenter, TextPresenter.TextProperty, TextBox.TextProperty, BindingMode.TwoWay);
                BindTemplate(presenter, TextPresenter.CaretBlinkIntervalProperty, TextBox.CaretBlinkIntervalProperty);
                BindTemplate(presenter, TextPresenter.CaretIndexProperty, TextBox.CaretIndexProperty);
                BindTemplate(presenter, TextPresenter.SelectionStartProperty, TextBox.SelectionStartProperty);
                BindTemplate(presenter, TextPresenter.SelectionEndProperty, TextBox.SelectionEndProperty);
                BindTemplate(presenter, TextPresenter.TextAlignmentProperty, TextBox.TextAlignmentProperty);
                BindTemplate(presenter, TextPresenter.TextWrappingProperty, TextBox.TextWrappingProperty);
                BindTemplate(presenter, TextPresenter.LineHeightProperty, TextBox.LineHeightProperty);
                BindTemplate(presenter, TextPresenter.LetterSpacingProperty, TextBox.LetterSpacingProperty);
                BindTemplate(presenter, TextPresenter.PasswordCharProperty, TextBox.PasswordCharProperty);
                BindTemplate(presenter, TextPresenter.RevealPasswordProperty, TextBox.RevealPasswordProperty);
                BindTemplate(presenter, TextPresenter.SelectionBrushProperty, TextBox.SelectionBrushProperty);
                BindTemplate(presenter, TextPresenter.SelectionForegroundBrushProperty, TextBox.SelectionForegroundBrushProperty);
                BindTemplate(presenter, TextPresenter.CaretBrushProperty, TextBox.CaretBrushProperty);
                // The TextBox's content alignments place the presenter the same way as the
                // watermark, so the hint sits where the text will appear.
                BindTemplate(presenter, Layoutable.HorizontalAlignmentProperty, TextBox.HorizontalContentAlignmentProperty);
                BindTemplate(presenter, Layoutable.VerticalAlignmentProperty, TextBox.VerticalContentAlignmentProperty);
                presenter.EndInit();

                // Unwind textPanel, then scrollViewer.
                context.PopParent();
                textPanel.EndInit();
                context.PopParent();
                scrollViewer.EndInit();

                var rightContent = new ContentPresenter();
                rightContent.BeginInit();
                grid.Children.Add(rightContent);
                // Column 2, after the scroll viewer.
                rightContent.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
                BindTemplate(rightContent, ContentPresenter.ContentProperty, TextBox.InnerRightContentProperty);
                BindTemplate(rightContent, ContentPresenter.VerticalContentAlignmentProperty, TextBox.VerticalContentAlignmentProperty);
                rightContent.EndInit();

                // Unwind grid, panel and root in reverse order of their pushes, leaving the
                // context's parent stack as it was on entry.
                context.PopParent();
                grid.EndInit();
                context.PopParent();
                panel.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }
        }
    }
}
