/*
 * Adds the FontIcon style to a Styles collection: a default icon font, a 16 px size, and a
 * template setter whose builder makes a single centred TextBlock showing the glyph. The populate
 * method keeps the context's parent stack balanced by pushing the collection and then the style,
 * and it completes the name scope only after the style has been added. The template is only
 * referenced here and is built later through the function pointer.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        public static unsafe void PopulateFontIconStyles(IServiceProvider serviceProvider, Styles styles)
        {
            var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/QuaraNixControls/FontIcon.axaml", styles);
            context.PushParent(styles);

            // OfType matches FontIcon exactly, not types derived from it.
            var style = new Style { Selector = Selectors.OfType(null, typeof(FontIcon)) };
            context.PushParent(style);
            // The Windows icon fonts; elsewhere the glyph falls back to a system font.
            style.Add(new Setter(TemplatedControl.FontFamilyProperty, FontFamily.Parse("Segoe Fluent Icons, Segoe MDL2 Assets")));
            style.Add(new Setter(TemplatedControl.FontSizeProperty, 16d));
            // Taking the builder's address needs an unsafe context, which is why this method is
            // marked unsafe; the builder is not called here.
            style.Add(CreateDeferredTemplateSetter(context, &FontIconTemplateClosure.BuildFontIconTemplate));
            context.PopParent();
            styles.Add(style);

            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }

        private static class FontIconTemplateClosure
        {
            // The glyph as text, in the icon's Foreground, FontSize and FontFamily.
            public static object BuildFontIconTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var text = new TextBlock();
                context.IntermediateRoot = text;
                // Begin and End bracket all setup of the TextBlock, and it is returned right after
                // End.
                ButtonParts.Begin(context, text);
                Name(context, text, "PART_Glyph");
                BindTemplate(text, TextBlock.TextProperty, FontIcon.GlyphProperty);
                BindTemplate(text, TextBlock.ForegroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(text, TextBlock.FontSizeProperty, TemplatedControl.FontSizeProperty);
                BindTemplate(text, TextBlock.FontFamilyProperty, TemplatedControl.FontFamilyProperty);
                // Centring on both axes keeps the glyph in the middle of a FontIcon that is sized
                // larger than its text.
                ButtonParts.Value(text, Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                ButtonParts.Value(text, Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center);
                ButtonParts.End(context, text);
                return text;
            }
        }
    }
}
