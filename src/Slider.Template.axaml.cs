using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        /// <summary>
        /// Every builder here creates new controls on each call, so no element is ever shared
        /// between two sliders.
        /// </summary>
        private static class SliderTemplateClosure
        {
            // Shows the value of a Number slider as a whole number.
            private static readonly IValueConverter s_wholeNumber =
                new FuncValueConverter<double, string>(value => value.ToString("0", CultureInfo.CurrentCulture));

            /// <summary>
            /// Builds the track of both slider templates: PART_Track with its two repeat buttons
            /// (their templates come from the RepeatButton#PART_… styles) and the thumb.
            /// </summary>
            private static unsafe Track BuildTrack(XamlIlContext.Context<Styles> context)
            {
                var track = new Track();
                // Matched by the EndInit at the end of the method, after the buttons and thumb are
                // attached.
                track.BeginInit();
                context.PushParent(track);
                // Slider finds its track by the name PART_Track when its template is applied; the
                // repeat-button template styles key on the PART_ names too.
                Name(context, track, "PART_Track");
                BindTemplate(track, Track.MinimumProperty, RangeBase.MinimumProperty);
                BindTemplate(track, Track.MaximumProperty, RangeBase.MaximumProperty);
                // Two-way: dragging the thumb or clicking a track button writes the new Value back
                // to the Slider; the other bindings only follow it.
                BindTemplate(track, Track.ValueProperty, RangeBase.ValueProperty, BindingMode.TwoWay);
                BindTemplate(track, Track.IsDirectionReversedProperty, Slider.IsDirectionReversedProperty);
                track.SetValue(Track.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);

                // Each button spans the full height of its side of the track: the area that a click hits.
                RepeatButton TrackButton(string name)
                {
                    var button = new RepeatButton();
                    button.BeginInit();
                    Name(context, button, name);
                    // Not focusable, so a click on the track leaves keyboard focus on the Slider
                    // rather than on a button.
                    button.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                    button.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                    button.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                    button.EndInit();
                    return button;
                }

                // Track places the decrease button before the thumb and the increase button after
                // it, sizing both from Value within Minimum to Maximum.
                track.DecreaseButton = TrackButton("PART_DecreaseButton");
                track.IncreaseButton = TrackButton("PART_IncreaseButton");

                var thumb = new Thumb();
                thumb.BeginInit();
                track.Thumb = thumb;
                context.PushParent(thumb);
                Name(context, thumb, "thumb");
                // 20 by 20; the thumb template's corner radius of 10 is half of this, which makes
                // the thumb round.
                thumb.SetValue(Layoutable.WidthProperty, 20d, BindingPriority.Template);
                thumb.SetValue(Layoutable.HeightProperty, 20d, BindingPriority.Template);
                var thumbTemplate = new ControlTemplate();
                context.PushParent(thumbTemplate);
                // Deferred: the thumb's border is created when the thumb applies this template,
                // not while the track is built.
                thumbTemplate.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&BuildThumbTemplate, context);
                context.PopParent();
                thumb.SetValue(TemplatedControl.TemplateProperty, thumbTemplate, BindingPriority.Template);
                context.PopParent();
                thumb.EndInit();

                context.PopParent();
                track.EndInit();
                return track;
            }

            /// <summary>
            /// The Slider template: the track in a 32 high grid.
            /// </summary>
            public static object BuildSliderTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new DataValidationErrors();
                // Set before any child is built, so the context knows its root while names and
                // resources are resolved.
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var grid = new Grid();
                grid.BeginInit();
                root.Content = grid;
                context.PushParent(grid);
                // 32 leaves 6 above and below the 20-high thumb: (32 − 20) / 2.
                grid.SetValue(Layoutable.MinHeightProperty, 32d, BindingPriority.Template);
                // The Slider's Padding becomes the grid's margin, so it shrinks the whole track.
                BindTemplate(grid, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                grid.Children.Add(BuildTrack(context));
                context.PopParent();
                grid.EndInit();

                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// The thumb: a round accent dot in a ring; the Slider styles thicken or thin the ring
            /// (pointer over, pressed) and grey it while disabled.
            /// </summary>
            public static object BuildThumbTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                context.IntermediateRoot = border;
                border.BeginInit();
                context.PushParent(border);
                Name(context, border, "PART_Thumb_Border");
                border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);
                // A 5-wide ring on the 20-wide thumb leaves a 10-wide accent dot: 20 − 2 × 5.
                border.SetValue(Border.BorderThicknessProperty, new Thickness(5), BindingPriority.Template);
                BindResource(context, border, Border.BackgroundProperty, "AccentBackgroundBrush");
                BindResource(context, border, Border.BorderBrushProperty, "PrimaryBackgroundBrush");
                // No offset, no blur and a spread of 1: a one-pixel translucent black outline
                // around the ring.
                border.SetValue(Border.BoxShadowProperty, BoxShadows.Parse("0 0 0 1 #40000000"), BindingPriority.Template);
                context.PopParent();
                border.EndInit();
                return border;
            }

            /// <summary>
            /// The Slider.Number template: the track, and the value as a whole number at its right.
            /// </summary>
            public static object BuildNumberSliderTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new DataValidationErrors();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var grid = new Grid();
                grid.BeginInit();
                root.Content = grid;
                context.PushParent(grid);
                // The track takes the remaining width; the number column is as wide as its text,
                // at least the 36 MinWidth below plus the 8 margin.
                grid.ColumnDefinitions = ColumnDefinitions.Parse("*,Auto");
                grid.SetValue(Layoutable.MinHeightProperty, 32d, BindingPriority.Template);
                BindTemplate(grid, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                grid.Children.Add(BuildTrack(context));

                var number = new TextBlock();
                number.BeginInit();
                grid.Children.Add(number);
                context.PushParent(number);
                Name(context, number, "PART_ValueText");
                number.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                // Keeps the track width steady as the number grows, for example from 9 to 10, as
                // long as the text fits in 36.
                number.SetValue(Layoutable.MinWidthProperty, 36d, BindingPriority.Template);
                number.SetValue(Layoutable.MarginProperty, new Thickness(8, 0, 0, 0), BindingPriority.Template);
                number.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                number.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right, BindingPriority.Template);
                // A template binding carries Value one way into the text through the converter;
                // the TextBlock cannot change Value.
                number.Bind(TextBlock.TextProperty, new TemplateBinding(RangeBase.ValueProperty) { Converter = s_wholeNumber }.ProvideValue());
                BindResource(context, number, TextBlock.ForegroundProperty, "PrimaryForegroundBrush");
                context.PopParent();
                number.EndInit();

                context.PopParent();
                grid.EndInit();
                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// Builds a track button: a transparent hit area over the full height, with a 4 high
            /// rounded bar in its middle.
            /// </summary>
            private static object BuildTrackButton(IServiceProvider serviceProvider, string barName, string barBrush)
            {
                var context = CreateContext(serviceProvider);
                // The grid is the button's whole visual: its background lets clicks above and
                // below the 4-high bar land on the button.
                var grid = new Grid();
                context.IntermediateRoot = grid;
                grid.BeginInit();
                context.PushParent(grid);
                // A literal, not the button's Background: FluentTheme's Slider states set that one.
                grid.SetValue(Panel.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);

                var bar = new Border();
                bar.BeginInit();
                grid.Children.Add(bar);
                context.PushParent(bar);
                Name(context, bar, barName);
                // Height 4 with corner radius 2, half the height, gives the bar fully round ends.
                bar.SetValue(Layoutable.HeightProperty, 4d, BindingPriority.Template);
                bar.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                bar.SetValue(Border.CornerRadiusProperty, new CornerRadius(2), BindingPriority.Template);
                BindResource(context, bar, Border.BackgroundProperty, barBrush);
                context.PopParent();
                bar.EndInit();

                context.PopParent();
                grid.EndInit();
                return grid;
            }

            /// <summary>
            /// PART_DecreaseButton's template: the filled part of the track, in the accent brush.
            /// </summary>
            public static object BuildDecreaseButtonTemplate(IServiceProvider serviceProvider) =>
                BuildTrackButton(serviceProvider, "PART_DecreaseButton_Border", "AccentBackgroundBrush");

            /// <summary>
            /// PART_IncreaseButton's template: the rest of the track.
            /// </summary>
            public static object BuildIncreaseButtonTemplate(IServiceProvider serviceProvider) =>
                BuildTrackButton(serviceProvider, "PART_IncreaseButton_Border", "PrimaryBackgroundOverBrush");
        }
    }
}
