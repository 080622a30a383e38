using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// The steps that the button-like templates share (Button, RepeatButton, ToggleButton,
        /// ScrollBar, ToggleSwitch, CheckBox, FontIcon).
        /// </summary>
        private static class ButtonParts
        {
            public static T Begin<T>(XamlIlContext.Context<Styles> context, T element) where T : StyledElement
            {
                element.BeginInit();
                context.PushParent(element);
                return element;
            }

            public static void End(XamlIlContext.Context<Styles> context, StyledElement element)
            {
                context.PopParent();
                element.EndInit();
            }

            public static void Value<T>(AvaloniaObject target, StyledProperty<T> property, T value) =>
                target.SetValue(property, value, BindingPriority.Template);

            /// <summary>
            /// The content of a content control: PART_ContentPresenter. The TextBlock style of the
            /// theme gives every TextBlock the primary foreground, so a TextBlock inside the
            /// presenter takes the presenter's Foreground (the control's) instead.
            /// </summary>
            public static ContentPresenter Presenter(XamlIlContext.Context<Styles> context, bool padding = true)
            {
                var presenter = new ContentPresenter();
                presenter.BeginInit();
                Name(context, presenter, "PART_ContentPresenter");
                BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                // FluentTheme's state styles colour PART_ContentPresenter; local values keep the
                // theme's own parts (Path_Border, Path_Background) and Foreground in view.
                presenter.Background = null;
                presenter.BorderBrush = null;
                ControlForeground(presenter);
                BindTemplate(presenter, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(presenter, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                if (padding)
                {
                    BindTemplate(presenter, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
                }
                presenter.Styles.Add(ForegroundFromPresenter());
                presenter.EndInit();
                return presenter;
            }

            public static void ControlForeground(ContentPresenter presenter) =>
                presenter.Bind(ContentPresenter.ForegroundProperty, new Binding(nameof(TemplatedControl.Foreground))
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });

            public static Style ForegroundFromPresenter()
            {
                var style = new Style { Selector = Selectors.OfType(null, typeof(TextBlock)) };
                style.Add(new Setter(TextBlock.ForegroundProperty, new Binding(nameof(ContentPresenter.Foreground))
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ContentPresenter) }
                }));
                return style;
            }

            /// <summary>
            /// Path_Border (the control's background, border and corners) holding a Grid with
            /// Path_Background (a layer that the state styles fade in) under the content.
            /// </summary>
            public static Border BorderedButton(IServiceProvider serviceProvider, IBrush? overlay, string? overlayKey)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                context.IntermediateRoot = border;
                Begin(context, border);
                Name(context, border, "Path_Border");
                BindFrame(border);
                // Keeps the background layer inside the rounded corners.
                Value(border, Visual.ClipToBoundsProperty, true);

                var grid = Begin(context, new Grid());
                border.Child = grid;

                var background = Begin(context, new Border());
                grid.Children.Add(background);
                Name(context, background, "Path_Background");
                if (overlayKey != null)
                {
                    BindResource(context, background, Border.BackgroundProperty, overlayKey);
                }
                else
                {
                    Value(background, Border.BackgroundProperty, overlay);
                }
                Value(background, Visual.OpacityProperty, 0d);
                End(context, background);

                grid.Children.Add(Presenter(context));
                End(context, grid);
                End(context, border);
                return border;
            }

            /// <summary>
            /// The borderless buttons: a transparent Grid (it takes the pointer) with PATH_Background,
            /// a layer of the given brush that the pressed style shows at 0.2, under the content.
            /// </summary>
            public static Grid BorderlessButton(IServiceProvider serviceProvider, AvaloniaProperty layerBrush)
            {
                var context = CreateContext(serviceProvider);
                var grid = new Grid();
                context.IntermediateRoot = grid;
                Begin(context, grid);
                Value(grid, Panel.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent));

                var background = Begin(context, new Border());
                grid.Children.Add(background);
                Name(context, background, "PATH_Background");
                BindTemplate(background, Border.BackgroundProperty, layerBrush);
                BindTemplate(background, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                Value(background, Visual.OpacityProperty, 0d);
                End(context, background);

                grid.Children.Add(Presenter(context));
                End(context, grid);
                return grid;
            }
        }

        private static class ButtonTemplateClosure
        {
            // Button: hover shows the grey layer at 0.3, pressed fills it with AccentSubtleBrush.
            public static object BuildButtonTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderedButton(serviceProvider, null, "PrimaryBackgroundOverBrush");

            // Button.Accent: hover lightens the accent with a white layer.
            public static object BuildAccentTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderedButton(serviceProvider, new ImmutableSolidColorBrush(0x26FFFFFFu), null);

            // Button.Subtle: hover doubles the subtle accent tint.
            public static object BuildSubtleTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderedButton(serviceProvider, null, "AccentSubtleBrush");

            // Button.NoBorder: pressing shows a layer of its own Foreground.
            public static object BuildNoBorderTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderlessButton(serviceProvider, TemplatedControl.ForegroundProperty);

            // Button.NoBorderAccent: pressing shows a layer of its Background (PrimaryForegroundBrush).
            public static object BuildNoBorderAccentTemplate(IServiceProvider serviceProvider) =>
                ButtonParts.BorderlessButton(serviceProvider, TemplatedControl.BackgroundProperty);
        }
    }
}
