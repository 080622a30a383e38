/*
 * Builds the visual tree for the SettingExpander template and returns its root Grid. The top row
 * holds a ToggleButton header, registered in the context's name scope as "HeardBtn", and the
 * bottom row holds a card that shows the templated control's Content. Both the checked highlight
 * border and that card bind IsVisible to the button's IsChecked, so toggling the header expands or
 * collapses the content. Template bindings bring in the icon, header, description and trailing
 * item content from the templated SettingExpander. Each PushParent on the context is matched by a
 * PopParent, so the parent stack is back to its starting depth when the root is returned.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls.Items;

namespace CompiledAvaloniaXaml;

public partial class ControlStyleLoader
{
    /// <summary>
    ///     SettingExpander
    /// </summary>
    private partial class SettingExpanderTemplateClosure
    {
        /// <summary>
        /// Creates a fresh context from the service provider on each call, so every templated
        /// control gets its own tree and name scope.
        /// </summary>
        public static object BuildContent(IServiceProvider serviceProvider)
        {
            XamlIlContext.Context<Styles> context = CreateContext(serviceProvider);

            // Binds a target property to a property of the element named "HeardBtn", looked up in
            // this context's name scope. Every call below comes after the button is registered
            // under that name, and renaming it means changing this string too.
            void BindToHeaderButton(AvaloniaObject target, AvaloniaProperty targetProperty, AvaloniaProperty sourceProperty)
            {
                var binding = new CompiledBindingExtension(new CompiledBindingPathBuilder()
                    .ElementName(context.AvaloniaNameScope, "HeardBtn")
                    .Property(sourceProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor)
                    .Build());
                // The extension reads the target property from the context while providing its
                // value. It is cleared right after so a later ProvideValue call does not see a
                // stale target.
                context.ProvideTargetProperty = targetProperty;
                var value = binding.ProvideValue(context);
                context.ProvideTargetProperty = null;
                target.Bind(targetProperty, value);
            }

            // Binds through a dynamic resource lookup by key, so the brush follows changes to the
            // resource rather than being copied once.
            void BindToResource(AvaloniaObject target, AvaloniaProperty targetProperty, string resourceKey)
            {
                var resource = new DynamicResourceExtension(resourceKey);
                context.ProvideTargetProperty = targetProperty;
                var value = resource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                target.Bind(targetProperty, value);
            }

            var root = new Grid();
            context.IntermediateRoot = root;
            context.PushParent(root);
            var rows = new RowDefinitions();
            // Row 0 is Auto and sizes to the header, while row 1 is Star and takes whatever height
            // remains for the expanded content card.
            rows.Add(new RowDefinition(new GridLength(0d, GridUnitType.Auto)));
            rows.Add(new RowDefinition(new GridLength(1d, GridUnitType.Star)));
            root.RowDefinitions = rows;

            // Header toggle button
            var headerButton = new ToggleButton();
            root.Children.Add(headerButton);
            context.PushParent(headerButton);
            headerButton.Classes.Add("Expander");
            // The name is registered as well as set, because the ElementName bindings built by
            // BindToHeaderButton resolve it through the context's name scope.
            headerButton.Name = "HeardBtn";
            context.AvaloniaNameScope.Register("HeardBtn", headerButton);

            var headerCard = new BorderCard();
            headerButton.Content = headerCard;
            context.PushParent(headerCard);
            // MinHeight comes from the templated control, so a minimum height set on the
            // SettingExpander reaches the header card.
            headerCard.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty).ProvideValue());
            // Copies the button's CornerRadius so the header card's corners match the button it
            // fills.
            BindToHeaderButton(headerCard, TemplatedControl.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
            // Zero padding lets the background layers inside reach the card's edges.
            headerCard.SetValue(TemplatedControl.PaddingProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
            headerCard.Name = "PATH_Border";
            context.AvaloniaNameScope.Register("PATH_Border", headerCard);

            var layoutGrid = new Grid();
            headerCard.Content = layoutGrid;
            context.PushParent(layoutGrid);

            // The first layer in the header grid. It is stretched to fill the grid and starts
            // fully transparent at opacity 0, so it has no visible effect unless its opacity is
            // raised. It is registered as "PATH_Background" so it can be found by name.
            var hoverBackground = new Border();
            layoutGrid.Children.Add(hoverBackground);
            context.PushParent(hoverBackground);
            hoverBackground.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            hoverBackground.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            hoverBackground.Name = "PATH_Background";
            context.AvaloniaNameScope.Register("PATH_Background", hoverBackground);
            BindToHeaderButton(hoverBackground, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
            // Clipping keeps the fill inside the bounds it is given, together with the corner
            // radius bound from the button.
            hoverBackground.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            BindToResource(hoverBackground, Border.BackgroundProperty, "PrimaryForegroundBrush");
            hoverBackground.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
            context.PopParent();

            // Shown only while the header button is checked, at opacity 0.1, as a faint tint over
            // the header.
            var checkedBackground = new Border();
            layoutGrid.Children.Add(checkedBackground);
            context.PushParent(checkedBackground);
            checkedBackground.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            checkedBackground.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            BindToHeaderButton(checkedBackground, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
            checkedBackground.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            BindToHeaderButton(checkedBackground, Visual.IsVisibleProperty, ToggleButton.IsCheckedProperty);
            BindToResource(checkedBackground, Border.BackgroundProperty, "PrimaryBackgroundOverBrush");
            checkedBackground.SetValue(Visual.OpacityProperty, 0.1, BindingPriority.Template);
            context.PopParent();

            // Added after both background borders, so with equal ZIndex it draws on top of them.
            // The 8 px padding insets all header content from the card edge.
            var contentBorder = new Border();
            layoutGrid.Children.Add(contentBorder);
            contentBorder.SetValue(Decorator.PaddingProperty, new Thickness(8d, 8d, 8d, 8d), BindingPriority.Template);

            var itemGrid = new Grid();
            contentBorder.Child = itemGrid;

            // Icon: either a font glyph or an image
            var glyphIcon = new FontIcon();
            itemGrid.Children.Add(glyphIcon);
            glyphIcon.Bind(FontIcon.GlyphProperty, new TemplateBinding(SettingExpander.GlyphProperty).ProvideValue());
            glyphIcon.SetValue(TemplatedControl.FontSizeProperty, 28d, BindingPriority.Template);
            glyphIcon.SetValue(Layoutable.MarginProperty, new Thickness(8d, 0d, 0d, 0d), BindingPriority.Template);
            glyphIcon.Bind(Visual.IsVisibleProperty, new TemplateBinding(SettingExpander.IsFontIconProperty).ProvideValue());
            glyphIcon.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            glyphIcon.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            var imageIcon = new Image();
            itemGrid.Children.Add(imageIcon);
            imageIcon.SetValue(Layoutable.WidthProperty, 32d, BindingPriority.Template);
            imageIcon.SetValue(Layoutable.HeightProperty, 32d, BindingPriority.Template);
            imageIcon.SetValue(Image.StretchProperty, Stretch.UniformToFill, BindingPriority.Template);
            imageIcon.SetValue(Layoutable.MarginProperty, new Thickness(6d, 0d, 0d, 0d), BindingPriority.Template);
            imageIcon.Bind(Visual.IsVisibleProperty, new TemplateBinding(SettingExpander.IsNotFontIconProperty).ProvideValue());
            imageIcon.Bind(Image.SourceProperty, new TemplateBinding(SettingExpander.ImageIconProperty).ProvideValue());
            imageIcon.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            imageIcon.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            // Header and description text
            var textPanel = new StackPanel();
            itemGrid.Children.Add(textPanel);
            textPanel.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // The 50 px left margin keeps the text clear of the icon. The image ends at 6 + 32 =
            // 38 px, which leaves a 12 px gap before the text.
            textPanel.SetValue(Layoutable.MarginProperty, new Thickness(50d, 0d, 0d, 0d), BindingPriority.Template);

            var headerPresenter = new ContentPresenter();
            textPanel.Children.Add(headerPresenter);
            headerPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(SettingExpander.HeaderProperty).ProvideValue());
            // Sets 18 on the presenter, and the nested style below also sets 18 on any TextBlock
            // inside the header content, including TextBlocks supplied as content that would not
            // inherit the presenter's size.
            headerPresenter.SetValue(ContentPresenter.FontSizeProperty, 18d, BindingPriority.Template);
            var headerStyle = new Style
            {
                Selector = Selectors.OfType(null, typeof(TextBlock))
            };
            headerStyle.Add(new Setter
            {
                Property = TextBlock.FontSizeProperty,
                Value = 18d
            });
            headerPresenter.Styles.Add(headerStyle);

            var descriptionPresenter = new ContentPresenter();
            textPanel.Children.Add(descriptionPresenter);
            descriptionPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(SettingExpander.DescriptionProperty).ProvideValue());
            // A TextBlock-scoped style on the description presenter makes description text 12 px
            // and gray, so it reads as secondary to the header.
            var descriptionStyle = new Style
            {
                Selector = Selectors.OfType(null, typeof(TextBlock))
            };
            descriptionStyle.Add(new Setter
            {
                Property = TextBlock.FontSizeProperty,
                Value = 12d
            });
            descriptionStyle.Add(new Setter
            {
                Property = TextBlock.ForegroundProperty,
                Value = new ImmutableSolidColorBrush(Colors.Gray)
            });
            descriptionPresenter.Styles.Add(descriptionStyle);

            // Trailing content and chevron
            var trailingPanel = new StackPanel();
            itemGrid.Children.Add(trailingPanel);
            trailingPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
            trailingPanel.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
            trailingPanel.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            var itemContent = new ContentControl();
            trailingPanel.Children.Add(itemContent);
            itemContent.Bind(ContentControl.ContentProperty, new TemplateBinding(SettingExpander.ItemContentProperty).ProvideValue());
            // The 12 px right margin separates the item content from the chevron.
            itemContent.SetValue(Layoutable.MarginProperty, new Thickness(0d, 0d, 12d, 0d), BindingPriority.Template);

            var chevronBorder = new Border();
            trailingPanel.Children.Add(chevronBorder);
            var chevronIcon = new FontIcon();
            chevronBorder.Child = chevronIcon;
            // A fixed glyph string set at template priority, independent of the templated
            // control's Glyph property.
            chevronIcon.SetValue(FontIcon.GlyphProperty, "\uE70D", BindingPriority.Template);
            chevronIcon.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            chevronIcon.SetValue(Layoutable.MarginProperty, new Thickness(0d, 0d, 8d, 0d), BindingPriority.Template);
            chevronIcon.SetValue(TemplatedControl.FontSizeProperty, 16d, BindingPriority.Template);

            // Pops layoutGrid, headerCard and headerButton in the reverse of the order they were
            // pushed.
            context.PopParent();
            context.PopParent();
            context.PopParent();

            // Expanded content card
            var contentCard = new BorderCard();
            root.Children.Add(contentCard);
            context.PushParent(contentCard);
            // Placed in the Star row under the header.
            contentCard.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            contentCard.SetValue(TemplatedControl.PaddingProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
            // Only the bottom corners are rounded (6 px) and the top stays square, so the card
            // sits flush under the header.
            contentCard.SetValue(TemplatedControl.CornerRadiusProperty, new CornerRadius(0d, 0d, 6d, 6d), BindingPriority.Template);
            // Visible only while the header button is checked, which is what expands and collapses
            // the setting's content.
            BindToHeaderButton(contentCard, Visual.IsVisibleProperty, ToggleButton.IsCheckedProperty);

            var contentHost = new ContentControl();
            contentCard.Content = contentHost;
            // Shows the templated control's own Content inside the card.
            contentHost.Bind(ContentControl.ContentProperty, new TemplateBinding(ContentControl.ContentProperty).ProvideValue());
            context.PopParent();

            // Pops the root pushed at the start, leaving the parent stack balanced before the Grid
            // is returned.
            context.PopParent();
            return root;
        }
    }
}
