/*
 * Builds the Menu and MenuItem templates. A Menu is a rounded bar around its items. Each top-level
 * item is a header Border with a popup that opens below it, and each nested item is a four-column
 * row with a popup that opens to its right. Both kinds of popup come from CreateSubMenuPopup,
 * whose IsOpen follows the item's IsSubMenuOpen both ways and whose card holds the scroller from
 * CreateMenuItemsScroller. That scroller's items presenter is the shared size scope that lines up
 * the row columns of all items in one list.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        private static class MenuTemplateClosure
        {
            // Shows the chevron only on items that hold sub-items.
            private static readonly IValueConverter HasItems = new FuncValueConverter<int, bool>(count => count > 0);

            /// <summary>
            /// Menu: a rounded bar around the items presenter.
            /// </summary>
            public static object BuildMenuTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Border();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);
                BindFrame(root);
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);
                // Stretch makes the bar fill the width the Menu is given instead of hugging its
                // items.
                root.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);

                var itemsPresenter = new ItemsPresenter();
                itemsPresenter.BeginInit();
                root.Child = itemsPresenter;
                Name(context, itemsPresenter, "PART_ItemsPresenter");
                BindTemplate(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
                itemsPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                // Continue lets Tab walk through the items and then leave the bar at its end.
                itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Continue, BindingPriority.Template);
                itemsPresenter.EndInit();

                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// A MenuItem directly in a Menu: the header Border PART_Header and, below it, the
            /// popup PART_Popup with the sub-items.
            /// </summary>
            public static object BuildMenuBarItemTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Panel();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var header = new Border();
                header.BeginInit();
                root.Children.Add(header);
                Name(context, header, "PART_Header");
                // The header takes the item's frame and padding and holds the same header
                // presenter that nested items use.
                BindItemFrame(header);
                header.Child = CreateHeaderPresenter(context);
                header.EndInit();

                // Bar items open below the header with left edges aligned and light dismiss on;
                // the 4 px offset leaves a gap under the header.
                var popup = CreateSubMenuPopup(context, PlacementMode.BottomEdgeAlignedLeft, true);
                popup.SetValue(Popup.VerticalOffsetProperty, 4d, BindingPriority.Template);
                // Clicks on the other top items pass through the light-dismiss layer, so moving
                // along the bar switches menus.
                var menuBinding = new CompiledBindingExtension(new CompiledBindingPathBuilder().Ancestor(typeof(Menu), 0).Build());
                // ProvideValue runs with the popup pushed and OverlayInputPassThroughElement set
                // as the target property, and level 0 picks the nearest Menu above the item. The
                // target is cleared and the popup popped before the result is bound, so later
                // values provided through this context do not see a stale target.
                context.PushParent(popup);
                context.ProvideTargetProperty = Popup.OverlayInputPassThroughElementProperty;
                var menuValue = menuBinding.ProvideValue(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                popup.Bind(Popup.OverlayInputPassThroughElementProperty, menuValue);
                root.Children.Add(popup);

                context.PopParent();
                root.EndInit();
                return root;
            }

            /// <summary>
            /// Other MenuItems: the row Border PART_Root (icon, header, input gesture, chevron)
            /// and the submenu popup PART_Popup at its right.
            /// </summary>
            public static object BuildMenuItemTemplate(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var root = new Panel();
                context.IntermediateRoot = root;
                root.BeginInit();
                context.PushParent(root);

                var row = new Border();
                row.BeginInit();
                root.Children.Add(row);
                context.PushParent(row);
                Name(context, row, "PART_Root");
                BindItemFrame(row);

                var grid = new Grid();
                grid.BeginInit();
                row.Child = grid;
                context.PushParent(grid);
                // Shared groups line the icons, gestures and chevrons up across the items of
                // one popup (its items presenter is the size scope).
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto) { SharedSizeGroup = "MenuItemIcon" });
                // Column 1 is a star column that takes the remaining width, so the header
                // stretches and pushes the gesture and chevron to the right edge.
                grid.ColumnDefinitions.Add(new ColumnDefinition(1d, GridUnitType.Star));
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto) { SharedSizeGroup = "MenuItemIGT" });
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto) { SharedSizeGroup = "MenuItemChevron" });

                var icon = new ContentPresenter();
                icon.BeginInit();
                grid.Children.Add(icon);
                Name(context, icon, "PART_IconPresenter");
                BindTemplate(icon, ContentPresenter.ContentProperty, MenuItem.IconProperty);
                // No column is set, so the icon sits in column 0, and it is hidden when Icon is
                // null. With shared sizing, if any item in the list has an icon, every row keeps
                // 16 + 10 = 26 px for column 0.
                icon.Bind(Visual.IsVisibleProperty, new TemplateBinding(MenuItem.IconProperty) { Converter = ObjectConverters.IsNotNull }.ProvideValue());
                // A fixed 16 by 16 box for the icon, with 10 px before the header.
                icon.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
                icon.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
                icon.SetValue(Layoutable.MarginProperty, new Thickness(0, 0, 10, 0), BindingPriority.Template);
                icon.EndInit();

                var headerPresenter = CreateHeaderPresenter(context);
                // The same presenter the bar item's header uses, placed here in the star column.
                Grid.SetColumn(headerPresenter, 1);
                grid.Children.Add(headerPresenter);

                var gesture = new TextBlock();
                gesture.BeginInit();
                grid.Children.Add(gesture);
                context.PushParent(gesture);
                Grid.SetColumn(gesture, 2);
                Name(context, gesture, "PART_InputGestureText");
                // PlatformKeyGestureConverter turns the item's InputGesture into display text for
                // the current platform.
                gesture.Bind(TextBlock.TextProperty, new TemplateBinding(MenuItem.InputGestureProperty) { Converter = new PlatformKeyGestureConverter() }.ProvideValue());
                // The 24 px left margin keeps at least that much space between a long header and
                // the gesture text.
                gesture.SetValue(Layoutable.MarginProperty, new Thickness(24, 0, 0, 0), BindingPriority.Template);
                gesture.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                gesture.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                BindResource(context, gesture, TextBlock.ForegroundProperty, "PrimaryForegroundSecondaryBrush");
                context.PopParent();
                gesture.EndInit();

                var chevron = new Path();
                chevron.BeginInit();
                grid.Children.Add(chevron);
                Grid.SetColumn(chevron, 3);
                Name(context, chevron, "PART_ChevronPath");
                // The path runs from (0,0) to (4,4) and then to (0,8): an open chevron pointing
                // right, 4 px wide and 8 px tall, drawn only by its 1.5 px stroke in the item's
                // Foreground.
                chevron.SetValue(Path.DataProperty, StreamGeometry.Parse("M 0,0 L 4,4 L 0,8"), BindingPriority.Template);
                BindTemplate(chevron, Shape.StrokeProperty, TemplatedControl.ForegroundProperty);
                chevron.SetValue(Shape.StrokeThicknessProperty, 1.5d, BindingPriority.Template);
                chevron.SetValue(Layoutable.MarginProperty, new Thickness(12, 0, 0, 0), BindingPriority.Template);
                chevron.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // Only items with sub-items show the chevron, so in a list where no item has any,
                // the shared chevron column shrinks to nothing.
                chevron.Bind(Visual.IsVisibleProperty, new TemplateBinding(ItemsControl.ItemCountProperty) { Converter = HasItems }.ProvideValue());
                chevron.EndInit();

                context.PopParent();
                grid.EndInit();
                context.PopParent();
                row.EndInit();

                // Nested items open to the right of the row with tops aligned, 4 px away from it,
                // and without light dismiss.
                var popup = CreateSubMenuPopup(context, PlacementMode.RightEdgeAlignedTop, false);
                popup.SetValue(Popup.HorizontalOffsetProperty, 4d, BindingPriority.Template);
                root.Children.Add(popup);

                context.PopParent();
                root.EndInit();
                return root;
            }

            // The item's own background, frame and padding, from the MenuItem styles.
            private static void BindItemFrame(Border border)
            {
                // BindFrame plus Padding; both kinds of item use this, so bar items and nested
                // items size their frames the same way.
                BindFrame(border);
                BindTemplate(border, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);
            }

            // PART_HeaderPresenter: HeaderedSelectingItemsControl takes the header's logical
            // parent through this name.
            private static ContentPresenter CreateHeaderPresenter(XamlIlContext.Context<Styles> context)
            {
                var presenter = new ContentPresenter();
                presenter.BeginInit();
                Name(context, presenter, "PART_HeaderPresenter");
                // Header and HeaderTemplate come from the item, so the same presenter serves both
                // kinds of item.
                BindTemplate(presenter, ContentPresenter.ContentProperty, HeaderedSelectingItemsControl.HeaderProperty);
                BindTemplate(presenter, ContentPresenter.ContentTemplateProperty, HeaderedSelectingItemsControl.HeaderTemplateProperty);
                presenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                presenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                // Access keys in the header text, marked by an underscore before a letter, are
                // recognised.
                presenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);
                presenter.EndInit();
                return presenter;
            }

            // PART_Popup, open while IsSubMenuOpen, holding the sub-items in a rounded card.
            private static Popup CreateSubMenuPopup(XamlIlContext.Context<Styles> context, PlacementMode placement, bool lightDismiss)
            {
                var popup = new Popup();
                popup.BeginInit();
                Name(context, popup, "PART_Popup");
                popup.SetValue(Popup.PlacementProperty, placement, BindingPriority.Template);
                // lightDismiss is true only when called from BuildMenuBarItemTemplate and false
                // for nested popups.
                popup.SetValue(Popup.IsLightDismissEnabledProperty, lightDismiss, BindingPriority.Template);
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                // TwoWay: opening the submenu opens the popup, and a popup that closes itself,
                // such as by light dismiss, writes false back to IsSubMenuOpen.
                BindTemplate(popup, Popup.IsOpenProperty, MenuItem.IsSubMenuOpenProperty, BindingMode.TwoWay);
                // The card is built and attached before EndInit; the caller adds the finished
                // popup to its own Panel.
                popup.Child = CreateItemsCard(context);
                popup.EndInit();
                return popup;
            }

            // The submenu card: the same brushes as the "MenuItem > Popup > Border" style.
            private static Border CreateItemsCard(XamlIlContext.Context<Styles> context)
            {
                var card = new Border();
                card.BeginInit();
                // The card is pushed while its resources are bound and its scroller is built, and
                // it is popped before EndInit.
                context.PushParent(card);
                BindResource(context, card, Border.BackgroundProperty, "BackgroundTertiaryBrush");
                BindResource(context, card, Border.BorderBrushProperty, "PrimaryBorderBrush");
                card.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
                // 6 px corners with 4 px of padding keep the items inside the rounded edge; the
                // MinWidth of 120 matches the ContextMenu root.
                card.SetValue(Border.CornerRadiusProperty, new CornerRadius(6), BindingPriority.Template);
                card.SetValue(Decorator.PaddingProperty, new Thickness(4), BindingPriority.Template);
                card.SetValue(Layoutable.MinWidthProperty, 120d, BindingPriority.Template);
                card.Child = CreateMenuItemsScroller(context);
                context.PopParent();
                card.EndInit();
                return card;
            }
        }

        // A ScrollViewer around PART_ItemsPresenter, the size scope of the items' columns:
        // the body of the submenu popups, the ContextMenu and the MenuFlyoutPresenter.
        private static ScrollViewer CreateMenuItemsScroller(XamlIlContext.Context<Styles> context)
        {
            var scrollViewer = new ScrollViewer();
            scrollViewer.BeginInit();
            // Both bars follow the values set on the control that owns the template.
            BindTemplate(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollViewer.HorizontalScrollBarVisibilityProperty);
            BindTemplate(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollViewer.VerticalScrollBarVisibilityProperty);

            var itemsPresenter = new ItemsPresenter();
            itemsPresenter.BeginInit();
            scrollViewer.Content = itemsPresenter;
            Name(context, itemsPresenter, "PART_ItemsPresenter");
            BindTemplate(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
            // Each popup or ContextMenu gets its own size scope here, so the MenuItemIcon,
            // MenuItemIGT and MenuItemChevron columns match within one list but not across lists.
            itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);
            // Tab moves through the items and leaves the list at its end, as it does in the Menu
            // bar.
            itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Continue, BindingPriority.Template);
            itemsPresenter.EndInit();
            scrollViewer.EndInit();
            return scrollViewer;
        }
    }
}
