namespace Halcyon.Mvc.Helpers
{
    using Halcyon.Data.Interfaces;
    using Halcyon.Security.DTOs;
    using Halcyon.Security.Entities;
    using Halcyon.Security.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web.Mvc;
    using Action = Halcyon.Security.Entities.Action;

    /// <summary>
    /// Halcyon HTML Helper Class
    /// </summary>
    public class HalcyonHtmlHelper
    {
        /// <summary>
        /// Every tree builder below renders the same shape: an outer ul holding one root li, which
        /// holds a caption link and a nested ul of entries. Caption links point to "#" and entries
        /// carry their id in a data- attribute.
        /// </summary>
        private readonly HtmlHelper htmlHelper;

        /// <summary>
        /// Formats an action for a tree.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionIds">The action ids.</param>
        /// <param name="actionClass">The action class.</param>
        /// <param name="checkClass">The check class.</param>
        /// <returns>The actions HTML.</returns>
        private string FormatAction<TAction>(TAction action, string[] actionIds, string actionClass, string checkClass) where TAction : Action, IAction, new()
        {
            // Renders one action as li > a > span. SetInnerText encodes the description, so it
            // shows as text even if it holds markup.
            TagBuilder caption = new TagBuilder("span");
            caption.SetInnerText(action.TypeDescription);

            TagBuilder captionLink = new TagBuilder("a");
            captionLink.Attributes.Add("href", "#");
            captionLink.InnerHtml = caption.ToString(TagRenderMode.Normal);

            TagBuilder actionLine = new TagBuilder("li");
            actionLine.InnerHtml = captionLink.ToString(TagRenderMode.Normal);

            if (!string.IsNullOrEmpty(actionClass))
            {
                actionLine.AddCssClass(actionClass);
            }

            // Matching is exact string comparison against the split list, so "3, 7" gives " 7" and
            // action 7 stays unchecked. A null or empty checkClass skips the lookup altogether.
            if (!string.IsNullOrEmpty(checkClass) && actionIds.Contains(action.ActionId.ToString()))
            {
                actionLine.AddCssClass(checkClass);
            }

            // The id goes on the li so the entry can be tied back to its action without reading
            // the caption.
            actionLine.Attributes.Add("data-actionid", action.ActionId);

            return actionLine.ToString(TagRenderMode.Normal);
        }

        /// <summary>
        /// Formats the category for a tree.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="actions">The actions.</param>
        /// <param name="categoryClass">The category class.</param>
        /// <returns></returns>
        private string FormatCategory(string category, string actions, string categoryClass)
        {
            // An empty run of actions returns null, which StringBuilder.Append ignores, so no
            // empty category node is emitted.
            if (!string.IsNullOrEmpty(actions))
            {
                TagBuilder caption = new TagBuilder("span");
                caption.SetInnerText(category);

                TagBuilder captionLink = new TagBuilder("a");
                captionLink.Attributes.Add("href", "#");
                captionLink.InnerHtml = caption.ToString(TagRenderMode.Normal);

                TagBuilder actionsLine = new TagBuilder("ul");
                actionsLine.InnerHtml = actions;

                TagBuilder categoryLine = new TagBuilder("li");
                if (!string.IsNullOrEmpty(categoryClass))
                {
                    categoryLine.AddCssClass(categoryClass);
                }

                // The category text was encoded above, but the actions string goes in as already
                // built markup, after the caption link.
                categoryLine.InnerHtml = captionLink.ToString(TagRenderMode.Normal) + actionsLine.ToString(TagRenderMode.Normal);

                return categoryLine.ToString(TagRenderMode.Normal);
            }

            return null;
        }

        /// <summary>
        /// Builds a tree of actions to check access to,
        /// grouped by there relevant categories.
        /// </summary>
        /// <param name="actions">The enumerable of application actions.</param>
        /// <param name="actionIds">The comma seperated action ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <returns>The actions tree HTML.</returns>
        public MvcHtmlString ActionTree<TAction>(IEnumerable<TAction> actions, string actionIds, string rootText) 
            where TAction : Action, IAction, new()
        {
            // All optional settings off: no tree id, no CSS classes and no size limit, so nothing
            // is marked checked.
            return this.ActionTree<TAction>(actions, actionIds, rootText, null, null, null, null, null, null);
        }

        /// <summary>
        /// Builds a tree of actions to check access to,
        /// grouped by there relevant categories.
        /// </summary>
        /// <param name="actions">The enumerable of application actions.</param>
        /// <param name="actionIds">The comma seperated action ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <param name="treeId">id for tree. Optional</param>
        /// <returns>The actions tree HTML.</returns>
        public MvcHtmlString ActionTree<TAction>(IEnumerable<TAction> actions, string actionIds, string rootText, string treeId) 
            where TAction : Action, IAction, new()
        {
            // Same as above but with an id on the outer list.
            return this.ActionTree<TAction>(actions, actionIds, rootText, treeId, null, null, null, null, null);
        }
            
        /// <summary>
        /// Builds a tree of actions to check access to,
        /// grouped by there relevant categories.
        /// </summary>
        /// <param name="actions">The enumerable of application actions.</param>
        /// <param name="actionIds">The comma seperated action ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <param name="treeId">id for tree. Optional</param>
        /// <returns>The actions tree HTML.</returns>
        public MvcHtmlString ActionTree<TAction>(IEnumerable<TAction> actions, string actionIds, string rootText, string treeId, string categoryClass, string actionClass, string checkClass, int? height, int? width) 
            where TAction : Action, IAction, new()
        {
            // A null sequence gives null and renders nothing. An empty sequence still renders the
            // root caption with an empty list.
            if (actions != null)
            {
                StringBuilder actionsList = new StringBuilder();
                StringBuilder treeActions = new StringBuilder();
                string category = string.Empty;

                // Null or empty actionIds gives an empty list, so no action is checked.
                string[] actionIdList = !string.IsNullOrEmpty(actionIds) 
                    ? actionIds.Split(new char[] { ',' }) 
                    : new string[0];

                // Actions must arrive ordered by category. A new group starts each time the
                // description changes, so input ordered A, B, A yields two separate A nodes.
                foreach (TAction action in actions)
                {
                    // The empty start value stops a flush before the first action. An action whose
                    // category description is empty never triggers a flush either, so it joins the
                    // group of the action after it.
                    if (category != string.Empty && category != action.CategoryDescription)
                    {
                        treeActions.Append(this.FormatCategory(category, actionsList.ToString(), categoryClass));
                        actionsList.Clear();
                    }

                    actionsList.Append(this.FormatAction(action, actionIdList, actionClass, checkClass));

                    category = action.CategoryDescription;
                }

                // Flushes the final group, which the loop never closes. Skipped when no actions
                // were seen.
                if (actionsList.Length > 0)
                {
                    treeActions.Append(this.FormatCategory(category, actionsList.ToString(), categoryClass));
                }

                TagBuilder treeActionsLine = new TagBuilder("ul");
                treeActionsLine.InnerHtml = treeActions.ToString();

                TagBuilder treeCaption = new TagBuilder("span");
                treeCaption.SetInnerText(rootText);

                TagBuilder treeCaptionLink = new TagBuilder("a");
                treeCaptionLink.Attributes.Add("href", "#");
                treeCaptionLink.InnerHtml = treeCaption.ToString(TagRenderMode.Normal);

                TagBuilder treeLine = new TagBuilder("li");
                treeLine.InnerHtml = treeCaptionLink.ToString(TagRenderMode.Normal) + treeActionsLine.ToString(TagRenderMode.Normal);

                TagBuilder tree = new TagBuilder("ul");
                if (!string.IsNullOrEmpty(treeId))
                {
                    // GenerateId only sets an id if none is present yet. It replaces characters
                    // not allowed in an id, and a value not starting with a letter gives no id at
                    // all.
                    tree.GenerateId(treeId);
                }

                // Example: height 200 and width 300 give "height:200px; width:300px; overflow:
                // auto;". Either one alone sets only that side. With neither, there is no style
                // attribute and no scrolling.
                if (height.HasValue && width.HasValue)
                {
                    tree.Attributes.Add("style", string.Format("height:{0}px; width:{1}px; overflow: auto;", height.Value, width.Value));
                }
                else if (height.HasValue)
                {
                    tree.Attributes.Add("style", string.Format("height:{0}px; overflow: auto;", height.Value));
                }
                else if (width.HasValue)
                {
                    tree.Attributes.Add("style", string.Format("width:{0}px; overflow: auto;", width.Value));
                }

                tree.InnerHtml = treeLine.ToString(TagRenderMode.Normal);

                return new MvcHtmlString(tree.ToString(TagRenderMode.Normal));
            }

            return null;
        }

        /// <summary>
        /// Same shape as FormatAction, keyed by RoleId. The role name is encoded.
        /// </summary>
        private string FormatRole(Role role, string[] roleIds, string roleClass, string checkClass)
        {
            TagBuilder caption = new TagBuilder("span");
            caption.SetInnerText(role.Name);

            TagBuilder captionLink = new TagBuilder("a");
            captionLink.Attributes.Add("href", "#");
            captionLink.InnerHtml = caption.ToString(TagRenderMode.Normal);

            TagBuilder roleLine = new TagBuilder("li");
            roleLine.InnerHtml = captionLink.ToString(TagRenderMode.Normal);

            if (!string.IsNullOrEmpty(roleClass))
            {
                roleLine.AddCssClass(roleClass);
            }

            if (!string.IsNullOrEmpty(checkClass) && roleIds.Contains(role.RoleId.ToString()))
            {
                roleLine.AddCssClass(checkClass);
            }

            roleLine.Attributes.Add("data-roleid", role.RoleId);

            return roleLine.ToString(TagRenderMode.Normal);
        }

        public MvcHtmlString RoleTree(IEnumerable<Role> roles, string roleIds, string rootText) 
        {
            // No tree id, no classes and no height, so nothing is marked checked.
            return RoleTree(roles, roleIds, rootText, null, null, null, null);
        }

        public MvcHtmlString RoleTree(IEnumerable<Role> roles, string roleIds, string rootText, string treeId)
        {
            return RoleTree(roles, roleIds, rootText, treeId, null, null, null);
        }

        public MvcHtmlString RoleTree(IEnumerable<Role> roles, string roleIds, string rootText, string treeId, string roleClass, string checkClass)
        {
            return RoleTree(roles, roleIds, rootText, treeId, roleClass, checkClass, null);
        }

        public MvcHtmlString RoleTree(IEnumerable<Role> roles, string roleIds, string rootText, string treeId, string roleClass, string checkClass, int? height)
        {
            // Roles are listed flat in input order, with no grouping, and only a height limit is
            // offered.
            if (roles != null)
            {
                StringBuilder rolesList = new StringBuilder();

                // Same split rule as ActionTree: ids must match exactly, with no surrounding
                // spaces.
                string[] roleIdsList = !string.IsNullOrEmpty(roleIds) 
                    ? roleIds.Split(new char[] { ',' }) 
                    : new string[0];

                foreach (Role role in roles)
                {
                    rolesList.Append(this.FormatRole(role, roleIdsList, roleClass, checkClass));
                }

                TagBuilder treeActionsLine = new TagBuilder("ul");
                treeActionsLine.InnerHtml = rolesList.ToString();

                TagBuilder treeCaption = new TagBuilder("span");
                treeCaption.SetInnerText(rootText);

                TagBuilder treeCaptionLink = new TagBuilder("a");
                treeCaptionLink.Attributes.Add("href", "#");
                treeCaptionLink.InnerHtml = treeCaption.ToString(TagRenderMode.Normal);

                TagBuilder treeLine = new TagBuilder("li");
                treeLine.InnerHtml = treeCaptionLink.ToString(TagRenderMode.Normal) + treeActionsLine.ToString(TagRenderMode.Normal);

                TagBuilder tree = new TagBuilder("ul");
                if (!string.IsNullOrEmpty(treeId))
                {
                    tree.GenerateId(treeId);
                }

                if (height.HasValue)
                {
                    tree.Attributes.Add("style", string.Format("height:{0}px; overflow: auto;", height.Value));
                }

                tree.InnerHtml = treeLine.ToString(TagRenderMode.Normal);

                return new MvcHtmlString(tree.ToString(TagRenderMode.Normal));
            }

            return null;
        }

        /// <summary>
        /// Builds a horizontal list based user options menu
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavTabs<TAction>(string highlightKey, ActionList<TAction> userActions, params NavItem[] items) where TAction : Action, IAction, new() 
        {
            // No extra attributes on the wrapper div.
            return this.NavTabs<TAction>(highlightKey, userActions, null, items);
        }

        /// <summary>
        /// Builds a horizontal list based user options menu
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavTabs<TAction>(string highlightKey, ActionList<TAction> userActions, object htmlAttributes, params NavItem[] items) where TAction : Action, IAction, new()
        {
            // Null or empty items give null. If every item is filtered out, the wrapper still
            // renders with an empty list.
            if (items != null && items.Count() > 0)
            {
                StringBuilder navTabs = new StringBuilder();
                NavItem item;
                TagBuilder navTabIcon, navTabIconCaption, navTabIconContents, navTabLink, navTab;

                for (int i = 0; i < items.Length; i++)
                {
                    item = items[i];

                    // Authority 0 shows the item to everyone, even with no action list. Any other
                    // value needs the user to hold that group, and a null action list hides the
                    // item.
                    if (item.Authority == 0 || (userActions != null && userActions.ContainsGroup(item.Authority)))
                    {
                        navTabIcon = null;

                        if (!string.IsNullOrEmpty(item.IconClass))
                        {
                            navTabIcon = new TagBuilder("div");
                            navTabIcon.AddCssClass(item.IconClass);
                            navTabIcon.AddCssClass("icon");
                        }

                        navTabIconCaption = new TagBuilder("div");
                        navTabIconCaption.AddCssClass("caption");
                        
                            // Key equality is ordinal and case-sensitive. A null highlightKey
                            // highlights every item whose Key is also null.
                            if (item.Key == highlightKey)
	                        {
                            navTabIconCaption.AddCssClass("ui-state-default");
                            navTabIconCaption.Attributes.Add("style", "font-weight: bold;");
	                        }
                            
                            // The caption goes in as raw HTML, unlike in the trees, so callers may
                            // pass markup and must encode any user-supplied text themselves.
                            navTabIconCaption.InnerHtml = item.Caption;

                        navTabIconContents = new TagBuilder("div");
                        navTabIconContents.AddCssClass("icontext left");
                        
                            // Without an icon class no icon div is rendered, and the caption sits
                            // alone.
                            navTabIconContents.InnerHtml = (navTabIcon != null) 
                                ? navTabIcon.ToString(TagRenderMode.Normal) + navTabIconCaption.ToString(TagRenderMode.Normal) 
                                : navTabIconCaption.ToString(TagRenderMode.Normal);

                        navTabLink = new TagBuilder("a");
                        navTabLink.Attributes.Add("href", item.Url);
                        navTabLink.InnerHtml = navTabIconContents.ToString(TagRenderMode.Normal);

                        navTab = new TagBuilder("li");
                        navTab.AddCssClass("ui-corner-top");
                        
                            // The current tab gets ui-tabs-active plus ui-state-default, and every
                            // other tab gets ui-state-highlight.
                            if (item.Key == highlightKey)
                            {
                                navTab.AddCssClass("ui-tabs-active");
                                navTab.AddCssClass("ui-state-default");
                            }
                            else
                            {
                                navTab.AddCssClass("ui-state-highlight");
                            }
                            
                            navTab.InnerHtml = navTabLink.ToString(TagRenderMode.Normal);

                        navTabs.Append(navTab.ToString(TagRenderMode.Normal));
                    }
                }

                TagBuilder navList = new TagBuilder("ul");
                navList.AddCssClass("ui-state-highlight");
                navList.AddCssClass("ui-corner-all");
                navList.AddCssClass("ui-widget-header");
                navList.AddCssClass("ui-helper-clearfix");
                navList.AddCssClass("ui-tabs-nav");
                navList.InnerHtml = navTabs.ToString();

                TagBuilder navTabsDiv = new TagBuilder("div");
                navTabsDiv.AddCssClass("ui-helper-clearfix");
                navTabsDiv.AddCssClass("ui-corner-all");
                navTabsDiv.AddCssClass("ui-widget-content");
                navTabsDiv.AddCssClass("ui-widget");
                navTabsDiv.AddCssClass("ui-tabs-top");
                navTabsDiv.AddCssClass("wijmo-wijtabs");
                navTabsDiv.AddCssClass("ui-tabs");
                navTabsDiv.AddCssClass("navtabs");
                navTabsDiv.InnerHtml = navList.ToString(TagRenderMode.Normal);
                // MergeAttributes keeps existing values by default, so a class passed here loses
                // to the fixed classes above, while new attributes such as id are added. Property
                // names are used as given: underscores are not turned into hyphens. A null object
                // adds nothing.
                navTabsDiv.MergeAttributes(new System.Web.Routing.RouteValueDictionary(htmlAttributes));

                return new MvcHtmlString(navTabsDiv.ToString(TagRenderMode.Normal));
            }
            
            return null;
        }

        /// <summary>
        /// Constructor of the HalcyonHtmlHelper class.
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        public HalcyonHtmlHelper(HtmlHelper htmlHelper)
        {
            this.htmlHelper = htmlHelper;
        }

        /// <summary>
        /// Builds a horizontal list based user options menu
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavMenu<TAction>(string highlightKey, ActionList<TAction> userActions, params NavItem[] items) where TAction : Action, IAction, new()
        {
            // Null or empty items give null. With every item hidden, an empty list still renders.
            if (items != null && items.Count() > 0)
            {
                StringBuilder navMenus = new StringBuilder();
                NavItem item;
                TagBuilder navMenuIcon, navMenuCaption, navMenuLink, navMenu;

                for (int i = 0; i < items.Length; i++)
                {
                    item = items[i];

                    // Unlike NavTabs, authority 0 gets no special pass here, so visibility rests
                    // on ContainsGroup alone.
                    if (userActions.ContainsGroup(item.Authority))
                    {
                        navMenuIcon = new TagBuilder("span");
                        // An icon span is always emitted here, whatever IconClass holds.
                        navMenuIcon.AddCssClass(item.IconClass);
                        navMenuIcon.AddCssClass("icon wijmo-wijmenu-icon-left");

                        navMenuCaption = new TagBuilder("span");
                        navMenuCaption.AddCssClass("wijmo-wijmenu-text");
                        // The caption is inserted as raw HTML, as in NavTabs.
                        navMenuCaption.InnerHtml = item.Caption;

                        navMenuLink = new TagBuilder("a");
                        navMenuLink.Attributes.Add("href", item.Url);
                        navMenuLink.InnerHtml = navMenuIcon.ToString(TagRenderMode.Normal) + navMenuCaption.ToString(TagRenderMode.Normal);

                        navMenu = new TagBuilder("li");
                        navMenu.AddCssClass("ui-widget-header");
                        // The state classes are the reverse of NavTabs: here the current item gets
                        // ui-state-highlight and the others ui-state-default.
                        if (item.Key == highlightKey)
                        {
                            navMenu.AddCssClass("ui-state-highlight");
                        }
                        else
                        {
                            navMenu.AddCssClass("ui-state-default");
                        }
                        navMenu.InnerHtml = navMenuLink.ToString(TagRenderMode.Normal);

                        navMenus.Append(navMenu.ToString(TagRenderMode.Normal));
                    }
                }

                TagBuilder navList = new TagBuilder("ul");
                navList.InnerHtml = navMenus.ToString();

                TagBuilder navMenuDiv = new TagBuilder("div");
                navMenuDiv.AddCssClass("ui-widget");
                navMenuDiv.AddCssClass("navmenu");
                navMenuDiv.InnerHtml = navList.ToString(TagRenderMode.Normal);

                return new MvcHtmlString(navMenuDiv.ToString(TagRenderMode.Normal));
            }

            return null;
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetItems<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // Forwards with no check class and no container id or class.
            return GetItems(level, items, highlightKey, highlightClass, folderClass, fileClass, null, null, null, userActions);
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="checkClass">The items to be checked</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetItems<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, string checkClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // Forwards with no container id or class.
            return GetItems(level, items, highlightKey, highlightClass, folderClass, fileClass, checkClass, null, null, userActions);
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="checkClass">The items to be checked</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="containerId">The containing element id</param>
        /// <param name="containerClass">The menu container css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetItems<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, string checkClass, string containerId, string containerClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // Null items give null, which GetTree treats as nothing visible.
            if (items != null)
            {
                StringBuilder itemsHtml = new StringBuilder();
                NavTreeItem item;
                int itemCount;
                TagBuilder navMenuItemIcon, navMenuItemCaption, navMenuItemCaptionLink, navMenuItem;

                for (int i = 0; i < items.Length; i++)
                {
                    item = items[i];

                    // Authority 0 is always shown. Otherwise the authority is checked together
                    // with the current depth, which is 0 for top-level items and one more for each
                    // level of nesting.
                    if (item.Authority == 0 || userActions.Contains(item.Authority, level))
                    {
                        // An item with children renders as a folder, one without as a file. Items
                        // must not be null, as Count is called on it.
                        itemCount = item.Items.Count();

                        navMenuItemIcon = new TagBuilder("span");
                        navMenuItemIcon.AddCssClass(item.IconClass);
                        navMenuItemIcon.AddCssClass("icon padded");

                        navMenuItemCaption = new TagBuilder("span");
                        navMenuItemCaption.AddCssClass("caption");
                        // The caption text is encoded here, unlike NavTabs and NavMenu.
                        navMenuItemCaption.SetInnerText(item.Caption);

                        navMenuItemCaptionLink = new TagBuilder("a");
                        navMenuItemCaptionLink.Attributes.Add("href", item.Url);
                        navMenuItemCaptionLink.InnerHtml = navMenuItemIcon.ToString(TagRenderMode.Normal) + navMenuItemCaption.ToString(TagRenderMode.Normal);

                        navMenuItem = new TagBuilder("li");

                        // data-itemid is written only when the item has an id.
                        if (!string.IsNullOrEmpty(item.Id))
                        {
                            navMenuItem.Attributes.Add("data-itemid", item.Id);
                        }

                        navMenuItem.AddCssClass(itemCount > 0 ? folderClass : fileClass);

                        // The checked state comes from the item itself, not from an id list as in
                        // the other trees.
                        if (item.IsChecked && !string.IsNullOrEmpty(checkClass))
                        {
                            navMenuItem.AddCssClass(checkClass);
                        }

                        if (item.Key == highlightKey)
                        {
                            navMenuItem.AddCssClass(highlightClass);
                        }

                        if (itemCount > 0)
                        {
                            // Children render one level deeper, with the same classes and check
                            // class but no container id or class.
                            string subMenu = GetTree(level + 1, item.Items, highlightKey, highlightClass, folderClass, fileClass, checkClass, userActions);

                            // A folder whose children are all hidden gets no inner HTML, and the
                            // check below then drops it, so no empty folders appear.
                            if (!string.IsNullOrEmpty(subMenu))
                            {
                                navMenuItem.InnerHtml = navMenuItemCaptionLink.ToString(TagRenderMode.Normal) + subMenu;
                            }
                        }
                        else
                        {
                            navMenuItem.InnerHtml = navMenuItemCaptionLink.ToString(TagRenderMode.Normal);
                        }

                        if (!string.IsNullOrEmpty(navMenuItem.InnerHtml))
                        {
                            itemsHtml.Append(navMenuItem.ToString(TagRenderMode.Normal));
                        }
                    }
                }

                return itemsHtml.ToString();
            }

            return null;
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetTree<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // Forwards with no check class and no container id or class.
            return GetTree(level, items, highlightKey, highlightClass, folderClass, fileClass, null, null, null, userActions);
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="checkClass">The items to be checked</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetTree<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, string checkClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // Forwards with no container id or class.
            return GetTree(level, items, highlightKey, highlightClass, folderClass, fileClass, checkClass, null, null, userActions);
        }

        /// <summary>
        /// Method used by the Nav Tree method to provide recursion
        /// when builing the menu tree.
        /// </summary>
        /// <param name="level">The current permission level to work to.</param>
        /// <param name="items">The items to add to the tree.</param>
        /// <param name="highlightKey">The item to highlight</param>
        /// <param name="highlightClass">The highlight css class name.</param>
        /// <param name="folderClass">The menu folder css class name.</param>
        /// <param name="checkClass">The items to be checked</param>
        /// <param name="fileClass">The menu file css class name.</param>
        /// <param name="containerId">The containing element id</param>
        /// <param name="containerClass">The menu container css class name.</param>
        /// <param name="userActions">The user's level.</param>
        /// <returns></returns>
        private string GetTree<TAction>(int level, NavTreeItem[] items, string highlightKey, string highlightClass, string folderClass, string fileClass, string checkClass, string containerId, string containerClass, ActionList<TAction> userActions) where TAction : Action, IAction, new()
        {
            // The container id and class apply only to this list and are not passed down, so only
            // the outermost ul carries them.
            string subItems = GetItems(level, items, highlightKey, highlightClass, folderClass, fileClass, checkClass, userActions);

            // Returns null rather than an empty ul when nothing at this level is visible.
            if (!string.IsNullOrEmpty(subItems))
            {
                TagBuilder tree = new TagBuilder("ul");
                if (!string.IsNullOrEmpty(containerId))
                {
                    tree.GenerateId(containerId);
                }
                tree.InnerHtml = subItems.ToString();

                if (!string.IsNullOrEmpty(containerClass))
                {
                    tree.AddCssClass(containerClass);
                }

                return tree.ToString(TagRenderMode.Normal);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a vertical based system wide menu tree
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavTree<TAction>(string highlightKey, string highlightClass, ActionList<TAction> userActions, params NavTreeItem[] items) where TAction : Action, IAction, new()
        {
            // Defaults: class names "folder", "file" and "check", with no tree id or tree class.
            return NavTree<TAction>(highlightKey, highlightClass, null, null, "folder", "file", "check", userActions, items);
        }

        /// <summary>
        /// Builds a vertical based system wide menu tree
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavTree<TAction>(string highlightKey, string highlightClass, string folderClass, string fileClass, string checkClass, ActionList<TAction> userActions, params NavTreeItem[] items) where TAction : Action, IAction, new()
        {
            // No tree id or tree class.
            return NavTree(highlightKey, highlightClass, null, null, folderClass, fileClass, checkClass, userActions, items);
        }

        /// <summary>
        /// Builds a vertical based system wide menu tree
        /// </summary>
        /// <param name="userActions">The enumerable of user actions.</param>
        /// <param name="items">The items to show in the menu.</param>
        /// <returns></returns>
        public MvcHtmlString NavTree<TAction>(string highlightKey, string highlightClass, string treeId, string treeClass, string folderClass, string fileClass, string checkClass, ActionList<TAction> userActions, params NavTreeItem[] items) where TAction : Action, IAction, new()
        {
            // Starts at depth 0. If nothing is visible the result wraps null and writes nothing.
            if (items != null && items.Count() > 0)
            {
                return new MvcHtmlString(GetTree(0,  items, highlightKey, highlightClass, folderClass, fileClass, checkClass, treeId, treeClass, userActions));
            }

            return null;
        }

        /// <summary>
        /// Formats a user for a tree.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="userClass">The user class.</param>
        /// <param name="checkClass">The check class.</param>
        /// <returns></returns>
        private string FormatUser(User user, string[] userIds, string userClass, string checkClass)
        {
            // Same shape as FormatAction, keyed by UserId. The full name is encoded.
            TagBuilder caption = new TagBuilder("span");
            caption.SetInnerText(user.FullName);

            TagBuilder captionLink = new TagBuilder("a");
            captionLink.Attributes.Add("href", "#");
            captionLink.InnerHtml = caption.ToString(TagRenderMode.Normal);

            TagBuilder userLine = new TagBuilder("li");
            userLine.InnerHtml = captionLink.ToString(TagRenderMode.Normal);

            if (!string.IsNullOrEmpty(userClass))
            {
                userLine.AddCssClass(userClass);
            }

            // Ids must match exactly, so "4, 9" leaves user 9 unchecked because of the space.
            if (!string.IsNullOrEmpty(checkClass) && userIds.Contains(user.UserId.ToString()))
            {
                userLine.AddCssClass(checkClass);
            }

            userLine.Attributes.Add("data-userid", user.UserId);

            return userLine.ToString(TagRenderMode.Normal);
        }

        /// <summary>
        /// Builds a tree of users.
        /// </summary>
        /// <param name="users">The enumerable of users.</param>
        /// <param name="userIds">The comma seperated user ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <returns></returns>
        public MvcHtmlString UserTree(IEnumerable<User> users, string userIds, string rootText)
        {
            // No tree id, no classes and no height, so nothing is marked checked.
            return UserTree(users, userIds, rootText, null, null, null, null);
        }

        /// <summary>
        /// Builds a tree of users.
        /// </summary>
        /// <param name="users">The enumerable of users.</param>
        /// <param name="userIds">The comma seperated user ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <param name="treeId">id for tree. Optional</param>
        /// <returns></returns>
        public MvcHtmlString UserTree(IEnumerable<User> users, string userIds, string rootText, string treeId)
        {
            return UserTree(users, userIds, rootText, treeId, null, null, null);
        }

        /// <summary>
        /// Builds a tree of users.
        /// </summary>
        /// <param name="users">The enumerable of application users.</param>
        /// <param name="userIds">The comma seperated user ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <param name="treeId">id for tree. Optional</param>
        /// <returns></returns>
        public MvcHtmlString UserTree(IEnumerable<User> users, string userIds, string rootText, string treeId, string userClass, string checkClass)
        {
            return UserTree(users, userIds, rootText, treeId, userClass, checkClass, null);
        }

        /// <summary>
        /// Builds a tree of users.
        /// </summary>
        /// <param name="users">The enumerable of application users.</param>
        /// <param name="userIds">The comma seperated user ids.</param>
        /// <param name="rootText">The text to show at the root of the tree.</param>
        /// <param name="treeId">id for tree. Optional</param>
        /// <returns></returns>
        public MvcHtmlString UserTree(IEnumerable<User> users, string userIds, string rootText, string treeId, string userClass, string checkClass, int? height)
        {
            // Users are listed flat in input order, and only a height limit is offered.
            if (users != null)
            {
                StringBuilder userList = new StringBuilder();

                string[] userIdList = !string.IsNullOrEmpty(userIds) 
                    ? userIds.Split(new char[] { ',' }) 
                    : new string[0];

                foreach (User user in users)
                {
                    userList.Append(this.FormatUser(user, userIdList, userClass, checkClass));
                }

                TagBuilder treeUsersLine = new TagBuilder("ul");
                treeUsersLine.InnerHtml = userList.ToString();

                TagBuilder treeCaption = new TagBuilder("span");
                treeCaption.SetInnerText(rootText);

                TagBuilder treeCaptionLink = new TagBuilder("a");
                treeCaptionLink.Attributes.Add("href", "#");
                treeCaptionLink.InnerHtml = treeCaption.ToString(TagRenderMode.Normal);

                TagBuilder treeLine = new TagBuilder("li");
                treeLine.InnerHtml = treeCaptionLink.ToString(TagRenderMode.Normal) + treeUsersLine.ToString(TagRenderMode.Normal);

                TagBuilder tree = new TagBuilder("ul");
                if (!string.IsNullOrEmpty(treeId))
                {
                    tree.GenerateId(treeId);
                }

                if (height.HasValue)
                {
                    tree.Attributes.Add("style", string.Format("height:{0}px; overflow: auto;", height.Value));
                }

                tree.InnerHtml = treeLine.ToString(TagRenderMode.Normal);

                return new MvcHtmlString(tree.ToString(TagRenderMode.Normal));
            }

            return null;
        }
    }
}
