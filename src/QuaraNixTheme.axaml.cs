using System;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;
using MivoTix.Avalonia.Style.Core;

namespace CompiledAvaloniaXaml
{
    public partial class ControlStyleLoader
    {
        // The theme's palette: each key with its Light and its Dark colour.
        private static readonly (string Key, string Light, string Dark)[] Palette =
        {
            ("BackgroundBrush", "#F3F3F3", "#202020"),
            ("BackgroundSecondaryBrush", "#EBEBEB", "#2B2B2B"),
            ("BackgroundTertiaryBrush", "#F9F9F9", "#323232"),
            ("PrimaryForegroundBrush", "#1B1B1B", "#FFFFFF"),
            ("PrimaryForegroundSecondaryBrush", "#5F5F5F", "#C5C5C5"),
            ("PrimaryBackgroundBrush", "#FFFFFF", "#2D2D2D"),
            ("PrimaryBackgroundOverBrush", "#D6D6D6", "#5A5A5A"),
            ("PrimaryBorderBrush", "#D5D5D5", "#404040"),
            ("PrimaryBorderHoverBrush", "#ABABAB", "#6A6A6A"),
            ("PrimaryDisabledForegroundBrush", "#A0A0A0", "#7A7A7A"),
            ("PrimaryDisabled2ForegroundBrush", "#C4C4C4", "#575757"),
            ("PrimaryDisabledBorderBrush", "#E3E3E3", "#383838"),
        };

        // Adds its colours and its styles to the theme: the hand-written form of QuaraNixTheme.axaml.
        public static void PopulateQuaraNixTheme(IServiceProvider serviceProvider, QuaraNixTheme theme)
        {
            var context = new XamlIlContext.Context<QuaraNixTheme>(serviceProvider, new object[] { SharedServices.Singleton }, "avares://MivoTix.Avalonia/Style/Core/QuaraNixTheme.axaml");
            context.RootObject = theme;
            context.IntermediateRoot = theme;
            context.PushParent(theme);

            var light = new ResourceDictionary();
            var dark = new ResourceDictionary();
            foreach (var (key, lightColor, darkColor) in Palette)
            {
                light[key] = new SolidColorBrush(Color.Parse(lightColor));
                dark[key] = new SolidColorBrush(Color.Parse(darkColor));
            }
            var resources = new ResourceDictionary();
            resources.ThemeDictionaries[ThemeVariant.Light] = light;
            resources.ThemeDictionaries[ThemeVariant.Dark] = dark;
            theme.Resources = resources;

            Action<IServiceProvider, Styles>[] loaders =
            {
                PopulateWindowStyles, BuildTextBlockStyles, PopulateButtonStyles, PopulateRepeatButtonStyles,
                BuildToggleButtonStyles, PopulateCheckBoxStyles, PopulateToggleSwitchStyles, PopulateScrollBarStyles,
                PopulateTextBoxStyles, PopulateComboBoxStyles, PopulateNumericUpDownStyles, PopulateAutoCompleteBoxStyles,
                PopulateSliderStyles, PopulateListBoxStyles, BuildTabControlStyles, PopulateTreeViewStyles, PopulateTreeViewItemStyles,
                PopulateCarouselStyles, PopulateGridSplitterStyles, PopulateSplitViewStyles, PopulateSeparatorStyles,
                PopulateMenuStyles, PopulateContextMenuStyles, PopulateFlyoutStyles, PopulateToolTipStyles,
                PopulatePathIconStyles, PopulateProgressBarStyles, PopulateCalendarStyles, PopulateCalendarDatePickerStyles, PopulateDatePickerStyles,
                PopulateTimePickerStyles,
                PopulateFontIconStyles,
                PopulateBorderCardStyles,
                PopulateSettingExpanderStyles,
            };
            foreach (var populate in loaders)
            {
                var styles = new Styles();
                populate(context, styles);
                theme.Add(styles);
            }

            context.PopParent();
        }
    }
}
