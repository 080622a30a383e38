/*
 * Registers a style for BorderCard and builds its template on demand. The style takes its brushes
 * from theme resources by key, fixes thickness 1, corner radius 6, padding 12 and MinHeight 40,
 * and hands the template to BuildBorderCardTemplate. The template is a clipped Border around a
 * ContentPresenter that takes the card's content, template, padding and alignment.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Styling;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls;

namespace CompiledAvaloniaXaml;

public partial class ControlStyleLoader
{
    // BorderCard: a card with the theme's secondary background, border and rounded corners.
    public static unsafe void PopulateBorderCardStyles(IServiceProvider serviceProvider, Styles styles)
    {
        // The context is tied to this resource URI and to styles, which is pushed as the first
        // parent and popped again before the name scope is completed.
        var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/QuaraNixControls/BorderCard.axaml", styles);
        context.PushParent(styles);

        var style = new Style();
        context.PushParent(style);
        // OfType matches BorderCard exactly, so a class derived from BorderCard does not get this
        // style.
        style.Selector = Selectors.OfType(null, typeof(BorderCard));
        // Dynamic resource setters, so a change of theme variant swaps these brushes on cards that
        // already exist.
        style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BackgroundProperty, "BackgroundSecondaryBrush"));
        style.Add(CreateDynamicResourceSetter(context, TemplatedControl.BorderBrushProperty, "PrimaryBorderBrush"));
        style.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
        style.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(1d) });
        style.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(6d) });
        style.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(12d) });
        style.Add(new Setter { Property = Layoutable.MinHeightProperty, Value = 40d });
        // The template is passed as a function pointer, which is why the method is unsafe; the
        // build runs later, not here.
        style.Add(CreateDeferredTemplateSetter(context, &BorderCardTemplateClosure.BuildBorderCardTemplate));
        context.PopParent();

        styles.Add(style);
        context.PopParent();
        context.AvaloniaNameScope.Complete();
    }

    /// <summary>
    /// Each call returns a new Styles, so nothing is cached between calls.
    /// </summary>
    public static Styles CreateBorderCardStyles(IServiceProvider serviceProvider)
    {
        var styles = new Styles();
        PopulateBorderCardStyles(serviceProvider, styles);
        return styles;
    }

    private static class BorderCardTemplateClosure
    {
        /// <summary>
        /// Builds the BorderCard template: a Border drawing the card around the content presenter.
        /// </summary>
        public static object BuildBorderCardTemplate(IServiceProvider serviceProvider)
        {
            XamlIlContext.Context<Styles> context = CreateContext(serviceProvider);

            var root = new Border();
            // No BeginInit, EndInit or parent pushes are used here; the two elements are created
            // and linked directly.
            context.IntermediateRoot = root;
            Name(context, root, "PART_Border");
            BindFrame(root);
            root.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

            var presenter = new ContentPresenter();
            root.Child = presenter;
            Name(context, presenter, "PART_ContentPresenter");
            BindTemplate(presenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
            BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
            // The card's Padding, 12 by the style, goes to the presenter, so content sits 12 in
            // from the 1-wide border.
            BindTemplate(presenter, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
            BindTemplate(presenter, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
            BindTemplate(presenter, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
            return root;
        }
    }
}
