/*
 * Builds the visual tree of a ComboBox template in code and returns its root. A
 * DataValidationErrors root holds one Grid whose children are added in order and stacked: a framed
 * background, the placeholder text, the selected-item presenter, a two-bar drop-down indicator, an
 * editable TextBox, a transparent overlay and the drop-down Popup with its scrolling item list.
 * Most values come from the templated ComboBox through template bindings, so the tree follows that
 * control's properties, and a few brushes come from theme resources looked up by key. One shared
 * context tracks the current parent through PushParent and PopParent, holds the name scope and
 * carries the target property for markup extensions, so each push is matched by a pop before that
 * element's EndInit. The two small factories at the end return transparent brushes that the
 * TextBox's resources create lazily when first looked up.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Transformation;
using Avalonia.Styling;
using System;
using System.ComponentModel;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private partial class ComboBoxTemplateClosure
        {
            /// <summary>
            /// Works top-down: each element is created, wrapped in BeginInit/EndInit, attached to
            /// its parent, configured, then closed in reverse order of opening, so the returned
            /// root is fully initialised.
            /// </summary>
            public static unsafe object BuildComboBoxTemplate(IServiceProvider serviceProvider)
            {
                // This one context is used by every step below: its parent stack, name scope and
                // ProvideTargetProperty slot are all mutated in place.
                var context = CreateContext(serviceProvider);

                // Sets the target property first so the DynamicResourceExtension knows what type
                // of property it serves, then resets it so no later ProvideValue call sees a stale
                // target; the resulting binding follows the resource key if the resource changes.
                void BindResource(AvaloniaObject target, AvaloniaProperty property, string key)
                {
                    context.ProvideTargetProperty = property;
                    var resourceBinding = new DynamicResourceExtension(key).ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    target.Bind(property, resourceBinding);
                }

                // Set as the intermediate root before any child exists, so extensions resolved
                // during construction can reach the top of the tree.
                var root = new DataValidationErrors();
                context.IntermediateRoot = root;
                ((ISupportInitialize)root).BeginInit();
                // Pushed so extensions on descendants see it as an ancestor; popped just before
                // its EndInit at the very end.
                context.PushParent(root);

                var grid = new Grid();
                ((ISupportInitialize)grid).BeginInit();
                // All main parts are children of this one Grid; children added later are drawn
                // above earlier ones.
                root.Content = grid;
                context.PushParent(grid);

                // Outer frame
                var background = new Border();
                ((ISupportInitialize)background).BeginInit();
                grid.Children.Add(background);
                context.PushParent(background);
                background.Name = "Background";
                // Registering the name lets styles and code find this border by "Background"; the
                // popup below refers to the same object directly as its placement target.
                context.AvaloniaNameScope.Register("Background", background);
                // The frame's background, border brush, thickness and corner radius all follow the
                // ComboBox, so setting them on the control restyles the frame.
                background.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                background.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                background.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                background.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                // Template priority is below local values, so this 80-pixel minimum is a default.
                background.SetValue(Layoutable.MinWidthProperty, 80d, BindingPriority.Template);

                // An unnamed wrapper between the outer frame and the named highlight layer.
                var innerBorder = new Border();
                ((ISupportInitialize)innerBorder).BeginInit();
                background.Child = innerBorder;
                context.PushParent(innerBorder);

                var pathBackground = new Border();
                ((ISupportInitialize)pathBackground).BeginInit();
                innerBorder.Child = pathBackground;
                context.PushParent(pathBackground);
                pathBackground.Name = "Path_Background";
                context.AvaloniaNameScope.Register("Path_Background", pathBackground);
                // Stretching both ways with the shared corner radius makes this layer cover the
                // frame's inside exactly.
                pathBackground.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                pathBackground.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                pathBackground.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                BindResource(pathBackground, Border.BackgroundProperty, "PrimaryBackgroundOverBrush");
                // It starts fully transparent; the bound brush shows only once its opacity is
                // raised, so this layer can be faded in over the frame.
                pathBackground.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
                // Pops mirror the pushes in reverse: Path_Background, then the inner border, then
                // the outer frame.
                context.PopParent();
                ((ISupportInitialize)pathBackground).EndInit();
                context.PopParent();
                ((ISupportInitialize)innerBorder).EndInit();
                context.PopParent();
                ((ISupportInitialize)background).EndInit();

                // Placeholder text
                var placeholder = new TextBlock();
                ((ISupportInitialize)placeholder).BeginInit();
                grid.Children.Add(placeholder);
                context.PushParent(placeholder);
                placeholder.Name = "PlaceholderTextBlock";
                context.AvaloniaNameScope.Register("PlaceholderTextBlock", placeholder);
                // Alignment and margin come from the same ComboBox properties as the selected-item
                // presenter, so placeholder and selection sit in the same place.
                placeholder.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ComboBox.HorizontalContentAlignmentProperty).ProvideValue());
                placeholder.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ComboBox.VerticalContentAlignmentProperty).ProvideValue());
                placeholder.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
                placeholder.Bind(TextBlock.TextProperty, new TemplateBinding(ComboBox.PlaceholderTextProperty).ProvideValue());
                placeholder.Bind(TextBlock.ForegroundProperty, new TemplateBinding(ComboBox.PlaceholderForegroundProperty).ProvideValue());

                // Combines two booleans with And: the placeholder shows only when nothing is
                // selected and the ComboBox is not editable. Example: SelectionBoxItem null and
                // IsEditable false gives true And true, so visible; with IsEditable true the
                // second value is false, so hidden.
                var placeholderVisibility = new MultiBinding();
                // Pushed so the two compiled bindings below are provided with the MultiBinding as
                // their parent; popped once both are added.
                context.PushParent(placeholderVisibility);
                placeholderVisibility.Converter = BoolConverters.And;
                // IsNull turns the selected item into the first boolean: true when
                // SelectionBoxItem is null.
                var noSelection = new CompiledBindingExtension
                {
                    Path = new CompiledBindingPathBuilder().TemplatedParent().Property(ComboBox.SelectionBoxItemProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor).Build(),
                    Converter = ObjectConverters.IsNull
                };
                // Targeting the Bindings list makes ProvideValue return a binding object that can
                // be added to the MultiBinding rather than applied to a property.
                context.ProvideTargetProperty = XamlIlHelpers.BindingsProperty();
                var noSelectionBinding = noSelection.ProvideValue(context);
                context.ProvideTargetProperty = null;
                placeholderVisibility.Bindings.Add(noSelectionBinding);
                // Not() in the path negates IsEditable, giving the second boolean without a
                // converter.
                var notEditable = new CompiledBindingExtension
                {
                    Path = new CompiledBindingPathBuilder().Not().TemplatedParent().Property(ComboBox.IsEditableProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor).Build()
                };
                context.ProvideTargetProperty = XamlIlHelpers.BindingsProperty();
                var notEditableBinding = notEditable.ProvideValue(context);
                context.ProvideTargetProperty = null;
                placeholderVisibility.Bindings.Add(notEditableBinding);
                context.PopParent();
                // Bound only after the MultiBinding is popped, once both inputs are in place.
                placeholder.Bind(Visual.IsVisibleProperty, placeholderVisibility);
                context.PopParent();
                ((ISupportInitialize)placeholder).EndInit();

                // Selected item
                var contentPresenter = new ContentControl();
                ((ISupportInitialize)contentPresenter).BeginInit();
                grid.Children.Add(contentPresenter);
                contentPresenter.Name = "ContentPresenter";
                context.AvaloniaNameScope.Register("ContentPresenter", contentPresenter);
                XamlDynamicSetters.BindContentControlContent(contentPresenter, BindingPriority.Template, new TemplateBinding(ComboBox.SelectionBoxItemProperty).ProvideValue());
                contentPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
                contentPresenter.Bind(ContentControl.HorizontalContentAlignmentProperty, new TemplateBinding(ComboBox.HorizontalContentAlignmentProperty).ProvideValue());
                contentPresenter.Bind(ContentControl.ContentTemplateProperty, new TemplateBinding(ComboBox.SelectionBoxItemTemplateProperty).ProvideValue());
                contentPresenter.Bind(ContentControl.VerticalContentAlignmentProperty, new TemplateBinding(ComboBox.VerticalContentAlignmentProperty).ProvideValue());
                // Negating IsEditable makes this presenter and the editable TextBox mutually
                // exclusive: exactly one of them is visible at a time.
                contentPresenter.Bind(Visual.IsVisibleProperty, new TemplateBinding(ComboBox.IsEditableProperty) { Converter = BoolConverters.Not }.ProvideValue());
                ((ISupportInitialize)contentPresenter).EndInit();

                // Drop-down indicator
                var cross = new Border();
                ((ISupportInitialize)cross).BeginInit();
                grid.Children.Add(cross);
                context.PushParent(cross);
                cross.SetValue(Layoutable.WidthProperty, 14d, BindingPriority.Template);
                cross.SetValue(Layoutable.HeightProperty, 8d, BindingPriority.Template);
                cross.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                cross.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                cross.SetValue(Layoutable.MarginProperty, new Thickness(0, -4, 12, 0), BindingPriority.Template);
                cross.Name = "PATH_Cross";
                context.AvaloniaNameScope.Register("PATH_Cross", cross);
                // The -45 degree rotation of the whole border tilts the two bars below as one
                // shape.
                cross.SetValue(Visual.RenderTransformProperty, (ITransform)TransformOperations.Parse("rotate(-45deg)"), BindingPriority.Template);
                // When the transform or margin later changes, the change animates over 350 ms with
                // an exponential ease-out instead of jumping.
                var crossTransitions = new Transitions
                {
                    new TransformOperationsTransition
                    {
                        Duration = TimeSpan.FromMilliseconds(350),
                        Property = Visual.RenderTransformProperty,
                        Easing = new ExponentialEaseOut()
                    },
                    new ThicknessTransition
                    {
                        Duration = TimeSpan.FromMilliseconds(350),
                        Property = Layoutable.MarginProperty,
                        Easing = new ExponentialEaseOut()
                    }
                };
                cross.SetValue(Animatable.TransitionsProperty, crossTransitions, BindingPriority.Template);

                var crossGrid = new Grid();
                ((ISupportInitialize)crossGrid).BeginInit();
                cross.Child = crossGrid;
                context.PushParent(crossGrid);

                // Each bar is 8 by 2 with rounded ends; this one lies flat along the bottom of the
                // 14 by 8 grid.
                var horizontalBar = new Border();
                ((ISupportInitialize)horizontalBar).BeginInit();
                crossGrid.Children.Add(horizontalBar);
                context.PushParent(horizontalBar);
                horizontalBar.SetValue(Layoutable.WidthProperty, 8d, BindingPriority.Template);
                horizontalBar.SetValue(Layoutable.HeightProperty, 2d, BindingPriority.Template);
                horizontalBar.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
                horizontalBar.SetValue(Border.CornerRadiusProperty, new CornerRadius(3), BindingPriority.Template);
                BindResource(horizontalBar, Border.BackgroundProperty, "PrimaryForegroundBrush");
                context.PopParent();
                ((ISupportInitialize)horizontalBar).EndInit();

                // Same size as the first bar, but aligned left and then turned 90 degrees, so it
                // stands upright and joins the flat bar to form an L before the outer rotation.
                var verticalBar = new Border();
                ((ISupportInitialize)verticalBar).BeginInit();
                crossGrid.Children.Add(verticalBar);
                context.PushParent(verticalBar);
                verticalBar.SetValue(Layoutable.WidthProperty, 8d, BindingPriority.Template);
                verticalBar.SetValue(Layoutable.HeightProperty, 2d, BindingPriority.Template);
                verticalBar.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
                verticalBar.SetValue(Border.CornerRadiusProperty, new CornerRadius(3), BindingPriority.Template);
                // Both bars use the same foreground resource, so they recolour together with the
                // theme.
                BindResource(verticalBar, Border.BackgroundProperty, "PrimaryForegroundBrush");
                var verticalRotation = new RotateTransform();
                verticalRotation.SetValue(RotateTransform.AngleProperty, 90d, BindingPriority.Template);
                verticalBar.SetValue(Visual.RenderTransformProperty, (ITransform)verticalRotation, BindingPriority.Template);
                context.PopParent();
                ((ISupportInitialize)verticalBar).EndInit();
                // Pops mirror the pushes: the bar grid, then the indicator border.
                context.PopParent();
                ((ISupportInitialize)crossGrid).EndInit();
                context.PopParent();
                ((ISupportInitialize)cross).EndInit();

                // Editable text
                var editableTextBox = new TextBox();
                ((ISupportInitialize)editableTextBox).BeginInit();
                grid.Children.Add(editableTextBox);
                editableTextBox.Name = "PART_EditableTextBox";
                context.AvaloniaNameScope.Register("PART_EditableTextBox", editableTextBox);
                editableTextBox.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                editableTextBox.Bind(TemplatedControl.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
                editableTextBox.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ComboBox.HorizontalContentAlignmentProperty).ProvideValue());
                editableTextBox.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ComboBox.VerticalContentAlignmentProperty).ProvideValue());
                editableTextBox.Bind(TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty).ProvideValue());
                // A transparent brush, so the outer frame shows through. The text box shows only
                // while the ComboBox is editable.
                editableTextBox.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
                editableTextBox.Bind(Visual.IsVisibleProperty, new TemplateBinding(ComboBox.IsEditableProperty).ProvideValue());
                // TwoWay, so typing writes back to ComboBox.Text and changes to Text update the
                // box.
                editableTextBox.Bind(TextBox.TextProperty, new TemplateBinding(ComboBox.TextProperty) { Mode = BindingMode.TwoWay }.ProvideValue());
                // The placeholder text doubles as the watermark, filling the role of the
                // placeholder TextBlock, which is hidden while editable.
                editableTextBox.Bind(TextBox.WatermarkProperty, new TemplateBinding(ComboBox.PlaceholderTextProperty).ProvideValue());
                // No border of its own; the outer frame supplies the outline.
                editableTextBox.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0), BindingPriority.Template);
                // The cast gives access to AddDeferred. Entries under these keys sit on the
                // TextBox itself, so its lookups find them before the theme's versions of the same
                // keys.
                var textBoxResources = (ResourceDictionary)editableTextBox.Resources;
                // Each deferred entry stores a pointer to a static factory below; the factory runs
                // when the key is first looked up, not here.
                textBoxResources.AddDeferred("TextControlBackgroundFocused", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&BuildFocusedTextBoxBackground, context));
                textBoxResources.AddDeferred("TextControlBackgroundPointerOver", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>((nint)(delegate*<IServiceProvider, object>)&BuildPointerOverTextBoxBackground, context));
                // A Thickness is a plain value, so this entry is stored directly rather than
                // deferred; it removes the focused border thickness.
                editableTextBox.Resources.Add("TextControlBorderThemeThicknessFocused", new Thickness(0));
                ((ISupportInitialize)editableTextBox).EndInit();

                // Overlay over the drop-down area
                var dropDownOverlay = new Border();
                ((ISupportInitialize)dropDownOverlay).BeginInit();
                grid.Children.Add(dropDownOverlay);
                dropDownOverlay.Name = "DropDownOverlay";
                context.AvaloniaNameScope.Register("DropDownOverlay", dropDownOverlay);
                dropDownOverlay.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                dropDownOverlay.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
                dropDownOverlay.SetValue(Layoutable.MarginProperty, new Thickness(0, 1, 1, 1), BindingPriority.Template);
                dropDownOverlay.SetValue(Layoutable.WidthProperty, 30d, BindingPriority.Template);
                dropDownOverlay.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                dropDownOverlay.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                ((ISupportInitialize)dropDownOverlay).EndInit();

                // Drop-down popup
                var popup = new Popup();
                ((ISupportInitialize)popup).BeginInit();
                grid.Children.Add(popup);
                context.PushParent(popup);
                popup.Name = "PART_Popup";
                context.AvaloniaNameScope.Register("PART_Popup", popup);
                // The pass-through element is set explicitly to null rather than left unset.
                popup.SetValue(Popup.OverlayInputPassThroughElementProperty, (IInputElement)null, BindingPriority.Template);
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                // TwoWay, so when the popup closes itself, for example by light dismiss,
                // IsDropDownOpen on the ComboBox is set back to false.
                popup.Bind(Popup.IsOpenProperty, new TemplateBinding(ComboBox.IsDropDownOpenProperty) { Mode = BindingMode.TwoWay }.ProvideValue());
                // The path reads the ComboBox's Bounds, then its Width through the Rect's change
                // notifications, so the popup is at least as wide as the control. Example: a
                // ComboBox laid out at 200 pixels gives the popup a MinWidth of 200, updated when
                // Bounds changes.
                var popupMinWidth = new CompiledBindingExtension(new CompiledBindingPathBuilder().TemplatedParent().Property(Visual.BoundsProperty, PropertyInfoAccessorFactory.CreateAvaloniaPropertyAccessor).Property(XamlIlHelpers.WidthProperty(), PropertyInfoAccessorFactory.CreateInpcPropertyAccessor).Build());
                // The target property tells ProvideValue the binding feeds MinWidth, a double; it
                // is reset straight after.
                context.ProvideTargetProperty = Layoutable.MinWidthProperty;
                var popupMinWidthBinding = popupMinWidth.ProvideValue(context);
                context.ProvideTargetProperty = null;
                popup.Bind(Layoutable.MinWidthProperty, popupMinWidthBinding);
                // The popup's height is capped by the ComboBox's MaxDropDownHeight; content beyond
                // it scrolls in the ScrollViewer below.
                popup.Bind(Layoutable.MaxHeightProperty, new TemplateBinding(ComboBox.MaxDropDownHeightProperty).ProvideValue());
                // The popup is placed relative to the outer frame border object itself.
                popup.SetValue(Popup.PlacementTargetProperty, background, BindingPriority.Template);
                // Light dismiss closes the popup on a click outside it, which the TwoWay IsOpen
                // binding then reports to the ComboBox.
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
                popup.SetValue(Popup.InheritsTransformProperty, true, BindingPriority.Template);

                // The popup's visible panel: a 1-pixel themed border with a 10-pixel corner
                // radius.
                var popupBorder = new Border();
                ((ISupportInitialize)popupBorder).BeginInit();
                popup.Child = popupBorder;
                context.PushParent(popupBorder);
                popupBorder.Name = "PopupBorder";
                context.AvaloniaNameScope.Register("PopupBorder", popupBorder);
                BindResource(popupBorder, Border.BackgroundProperty, "PrimaryBackgroundBrush");
                BindResource(popupBorder, Border.BorderBrushProperty, "PrimaryBorderBrush");
                popupBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
                popupBorder.SetValue(Decorator.PaddingProperty, new Thickness(0), BindingPriority.Template);
                // Clipping keeps the scrolled items inside the rounded corners.
                popupBorder.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
                // The 5-pixel top margin leaves a gap below the ComboBox; it equals the
                // animation's end frame, so the finished animation leaves the border where this
                // value puts it.
                popupBorder.SetValue(Layoutable.MarginProperty, new Thickness(0, 5, 0, 0), BindingPriority.Template);
                popupBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                popupBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);

                // The style has no selector and lives in the border's own Styles, so its animation
                // targets this border.
                var popupStyle = new Style();
                // Over 300 ms with an exponential ease-out, the margin goes from 0 to a 5-pixel
                // top margin and opacity from 0 to 1, so the panel slides down while fading in.
                var openAnimation = new Animation
                {
                    Duration = TimeSpan.FromMilliseconds(300),
                    Easing = new ExponentialEaseOut()
                };
                var startFrame = new KeyFrame { Cue = new Cue(0) };
                startFrame.Setters.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0) });
                startFrame.Setters.Add(new Setter { Property = Visual.OpacityProperty, Value = 0d });
                openAnimation.Children.Add(startFrame);
                var endFrame = new KeyFrame { Cue = new Cue(1) };
                endFrame.Setters.Add(new Setter { Property = Layoutable.MarginProperty, Value = new Thickness(0, 5, 0, 0) });
                endFrame.Setters.Add(new Setter { Property = Visual.OpacityProperty, Value = 1d });
                openAnimation.Children.Add(endFrame);
                popupStyle.Animations.Add(openAnimation);
                popupBorder.Styles.Add(popupStyle);

                var scrollViewer = new ScrollViewer();
                ((ISupportInitialize)scrollViewer).BeginInit();
                popupBorder.Child = scrollViewer;
                // Focusable, so the scroll area can take keyboard focus.
                scrollViewer.SetValue(InputElement.FocusableProperty, true, BindingPriority.Template);
                // These are ScrollViewer's attached properties read from the ComboBox, so setting
                // ScrollViewer.HorizontalScrollBarVisibility and the others on the ComboBox
                // controls this inner scroller.
                scrollViewer.Bind(ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty).ProvideValue());
                scrollViewer.Bind(ScrollViewer.IsDeferredScrollingEnabledProperty, new TemplateBinding(ScrollViewer.IsDeferredScrollingEnabledProperty).ProvideValue());

                var itemsPresenter = new ItemsPresenter();
                ((ISupportInitialize)itemsPresenter).BeginInit();
                scrollViewer.Content = itemsPresenter;
                itemsPresenter.Name = "PART_ItemsPresenter";
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
                // A 2.5-pixel inset on every side keeps items off the rounded border.
                itemsPresenter.SetValue(Layoutable.MarginProperty, new Thickness(2.5), BindingPriority.Template);
                // Items are laid out by whatever ItemsPanel the ComboBox has.
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty).ProvideValue());
                ((ISupportInitialize)itemsPresenter).EndInit();
                ((ISupportInitialize)scrollViewer).EndInit();

                // Final pops in reverse order of pushing: the popup border, the popup, the grid
                // and the root, leaving the parent stack as it was before the method ran.
                context.PopParent();
                ((ISupportInitialize)popupBorder).EndInit();
                context.PopParent();
                ((ISupportInitialize)popup).EndInit();
                context.PopParent();
                ((ISupportInitialize)grid).EndInit();
                context.PopParent();
                ((ISupportInitialize)root).EndInit();
                // Returned only after the root's EndInit, so callers receive a fully initialised
                // tree.
                return root;
            }

            /// <summary>
            /// The editable text box's focused fill: transparent, so the ComboBox frame and arrow
            /// show through the text box's Path_Background.
            /// </summary>
            public static object BuildFocusedTextBoxBackground(IServiceProvider serviceProvider)
            {
                // Gets its own context from the service provider passed in by the deferred
                // resource entry.
                var context = CreateContext(serviceProvider);
                // A new mutable brush is created on each call, so one brush instance is not shared
                // between lookups that call this factory separately.
                var brush = new SolidColorBrush();
                // The brush is the whole result, so it is also the intermediate root for this
                // small build.
                context.IntermediateRoot = brush;
                brush.Color = Colors.Transparent;
                return brush;
            }

            /// <summary>
            /// The editable text box's pointer-over fill: transparent as well.
            /// </summary>
            public static object BuildPointerOverTextBoxBackground(IServiceProvider serviceProvider) => BuildFocusedTextBoxBackground(serviceProvider);
        }
    }
}
