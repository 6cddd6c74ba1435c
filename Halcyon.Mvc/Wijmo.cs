/*
 * Shared string constants: the company name, and CSS class names for styling markup with jQuery UI
 * and Wijmo widget themes.
 */
namespace Halcyon.Mvc
{
    public class Company
    {
        public const string Name = "Halcyon Software Limited";
    }

    /// <summary>
    /// Class-name constants meant for class attributes; values with a space, such as MenuIcon "icon
    /// wijmo-wijmenu-icon-left" or IconPadded "icon padded", apply two classes at once.
    /// </summary>
    public class Wijmo
    {
        public const string Content = "ui-widget-content";
        public const string CornerAll = "ui-corner-all";
        public const string CornerTop = "ui-corner-top";
        public const string WidgetHeader = "ui-widget-header";
        public const string HelperClearFix = "ui-helper-clearfix";
        public const string HelperReset = "ui-helper-reset";
        public const string Widget = "ui-widget";
        public const string WijTabs = "wijmo-wijtabs";
        public const string StateActive = "ui-state-active";
        public const string StateDefault = "ui-state-default";
        public const string StateHighlight = "ui-state-highlight";
        public const string MenuIcon = "icon wijmo-wijmenu-icon-left";
        public const string MenuText = "wijmo-wijmenu-text";
        public const string NavMenu = "navmenu";
        public const string Tabs = "ui-tabs";
        public const string TabsActive = "ui-tabs-active";
        public const string TabsNav = "ui-tabs-nav";
        public const string TabsTop = "ui-tabs-top";
        public const string NavTabs = "navtabs";
        public const string Caption = "caption";
        public const string Icon = "icon";
        public const string IconPadded = "icon padded";
        public const string IconText = "icontext";
        public const string IconTextLeft = "icontext left";
    }
}
