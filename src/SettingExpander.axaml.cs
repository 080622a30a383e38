using System;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Styling;
using MivoTix.Avalonia.Styling.Controls.QuaraNixControls.Items;

namespace CompiledAvaloniaXaml;

public partial class ControlStyleLoader
{
    // SettingExpander: its template is SettingExpanderTemplateClosure.BuildContent (SettingExpander.Template.axaml.cs).
    public static unsafe void PopulateSettingExpanderStyles(IServiceProvider serviceProvider, Styles styles)
    {
        // The resource URI is the base the context reports to markup extensions while these styles
        // are built.
        var context = CreateBasicControlContext(serviceProvider, SharedServices.Singleton, "avares://MivoTix.Avalonia/Styling/Controls/QuaraNixControls/Items/SettingExpander.axaml", styles);
        context.PushParent(styles);

        var style = new Style();
        context.PushParent(style);
        // OfType matches SettingExpander itself only; a control derived from it does not pick up
        // this style or its nested ones.
        style.Selector = Selectors.OfType(null, typeof(SettingExpander));
        style.Add(CreateDynamicResourceSetter(context, TemplatedControl.ForegroundProperty, "PrimaryForegroundBrush"));
        style.Add(new Setter { Property = Layoutable.MinHeightProperty, Value = 64d });
        style.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0d, 2d, 0d, 2d) });
        // Deferred: the template tree is created each time it is applied to a SettingExpander, not
        // while these styles load.
        style.Add(CreateDeferredTemplateSetter(context, &SettingExpanderTemplateClosure.BuildContent));

        // Fluent aligns buttons left: the header button spans the whole entry.
        var headerStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(ToggleButton)), "HeardBtn") };
        headerStyle.Add(new Setter { Property = Layoutable.HorizontalAlignmentProperty, Value = HorizontalAlignment.Stretch });
        style.Add(headerStyle);

        // The header's hover layer (transparent in the template) shows faintly under the pointer.
        var pointerOverStyle = new Style { Selector = CreateNestedBorderSelector(":pointerover", "PATH_Background") };
        pointerOverStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.05 });
        style.Add(pointerOverStyle);
        // Pops the style pushed above; each push here is paired with a pop in reverse order.
        context.PopParent();

        styles.Add(style);
        context.PopParent();
        // Completed last, after the style has been added to styles.
        context.AvaloniaNameScope.Complete();
    }

    public static Styles CreateSettingExpanderStyles(IServiceProvider serviceProvider)
    {
        var styles = new Styles();
        PopulateSettingExpanderStyles(serviceProvider, styles);
        return styles;
    }
}
