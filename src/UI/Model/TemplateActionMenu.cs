/*
 * Builds a template's action menu from the template's parsed action codes, using the SunSystems
 * instance to get each code's text and keys and to check whether the action is authorized.
 * Populate clears the menu and, for each code in range, adds either a plain action or a submenu of
 * sub-actions. It then appends View, only when the template has query data for the selection
 * field, and Exit. Removals recorded on the Template filter out entries, and labels get a hotkey
 * marker or a key prefix.
 */
using System;
using System.Collections.Generic;
using LansaRio.Common.GUI.Action;
using LansaRio.Common.GUI.Action.Model;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.UI.Model;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public class TemplateActionMenu
    {
        Dorveren.SunSystems.V4.App.Interface.SunSystemsInstance _sunSystemsInstance;
        ActionModelMenu _actionMenu;
        /// <summary>
        /// Keys of the View action added by the last Populate; null when View was not added.
        /// </summary>
        String _viewActionKeys;
        
        public TemplateActionMenu(Dorveren.SunSystems.V4.App.Interface.SunSystemsInstance sunSystemsInstance,
            ActionModelMenu menuItem)
        {
            _sunSystemsInstance = sunSystemsInstance;
            _actionMenu = menuItem;
        }
        
        public void Populate(ScreenNavigationNode node, Template template)
        {
            // Nothing is rebuilt while the template reports its actions as populated.
            if (template.IsActionsPopulated)
                return;

            _actionMenu.RemoveAll();
            _viewActionKeys = null;

            String out1;
            String actionKeys;
            foreach (Template.ActionCodes code in template.GetActionCodes())
            {
                // Codes from 251 to 499 are never shown.
                if (code.first <= 250 || code.first >= 500)
                {
                    // The full code for authorization is the action code followed by four zeros;
                    // for example, 12 becomes "120000".
                    var lowkey = code.first + "0000";
                    if (_sunSystemsInstance.GetActionStrings(code.first, out out1, out actionKeys))
                    {
                        // A code without sub-actions becomes a plain action. A code with
                        // sub-actions becomes a submenu, or falls back to a plain action when its
                        // menu is removed but the code is top level and the action is not removed.
                        if (code.subActions == null && !template.IsActionRemoved(actionKeys))
                            AddTopLevelAction(actionKeys, out1, lowkey, node, template);
                        else if (code.subActions != null)
                        {
                            if (!template.isMenuRemoved(actionKeys))
                                AddTopLevelMenu(actionKeys, code, out1, node, template);
                            else if (!template.IsActionRemoved(actionKeys) &&
                                     code.isTopLevel)
                                AddTopLevelAction(actionKeys, out1, lowkey, node, template);
                        }
                    }
                }
            }

            AppendViewMenu(template, node);
            AppendExitMenu(node);

            // The flag is left false here, so the early return above applies only when a caller
            // has set it to true.
            template.IsActionsPopulated = false;
        }

        /// <summary>
        /// Sub-action keys are the parent keys plus the trimmed sub keys. The full code is the
        /// parent code followed by the sub-action padded to 4 digits; for example, 12 and 5 give
        /// 120005. Removed or unauthorized sub-actions are left out.
        /// </summary>
        private void AddTopLevelMenu(String actionKeys, Template.ActionCodes code, String menuText, ScreenNavigationNode node, Template template)
        {   
            String menuTextWithPrefix = InsertHotkeyPrefix(menuText, actionKeys);
            ActionModelMenu menu = new ActionModelMenu(menuTextWithPrefix);
            String functionCode;
            // When the template has no function of its own, the instance's current function is
            // used for authorization.
            if(!_sunSystemsInstance.TemplateFunctions.TryGetValue(template.TemplateName, out functionCode))
                functionCode = _sunSystemsInstance.CurrentFunction;
            String actionWithPrefix, actionText, actionkeystrokes, fullCode;
            ScreenAction screenAction;
            foreach (int thisSubAction in code.subActions)
            {
                if (thisSubAction <= 250  || thisSubAction >= 500)
                {
                    if (_sunSystemsInstance.GetActionStrings(thisSubAction, out actionWithPrefix, out actionText))
                    {
                        actionkeystrokes = actionKeys + actionText.Trim();
                        fullCode = code.first + thisSubAction.ToString().PadLeft(4, '0');
                        if (template.IsActionRemoved(actionkeystrokes))
                            continue;
                        if (!_sunSystemsInstance.IsActionAuthorized(SunSystems4Settings.CURRENT_FORE_MODULE.ValueString, functionCode, int.Parse(fullCode)))
                            continue;
                        String subMenuText = InsertHotkeyPrefix(actionWithPrefix, actionText);
                        screenAction = new ScreenAction(node, actionkeystrokes, subMenuText, actionWithPrefix , null, node.Panel.Control);
                        menu.Add(screenAction);
                    }
                }
            }
            // A submenu left empty becomes a single plain action, unless that action is itself
            // removed.
            if (menu.IsEmpty() && !template.IsActionRemoved(actionKeys))
            {
                AddTopLevelAction(actionKeys, menuText, code.first + "0000", node, template);
                return;
            }
            _actionMenu.Add(menu);
        }

        /// <summary>
        /// fullCode must parse as an int. An unauthorized action adds nothing.
        /// </summary>
        private void AddTopLevelAction(String actionKeys, String menuText, String fullCode, ScreenNavigationNode node, Template template)
        {
            String functionCode;
            if (!_sunSystemsInstance.TemplateFunctions.TryGetValue(template.TemplateName, out functionCode))
                functionCode = _sunSystemsInstance.CurrentFunction;
            if (!_sunSystemsInstance.IsActionAuthorized(SunSystems4Settings.CURRENT_FORE_MODULE.ValueString, functionCode, int.Parse(fullCode)))
                return;

            String menuLabel = InsertHotkeyPrefix(menuText, actionKeys);
            ScreenAction action = new ScreenAction(node, actionKeys, menuLabel, menuText, null, node.Panel.Control);
            _actionMenu.Add(action);
        }

        private void AppendViewMenu(Template template, ScreenNavigationNode node)
        {
            // The View action is added only when query data exists for SELECTION_FIELD_NR, and its
            // keys are kept for ViewActionKeys.
            int viewActionCode = 101;

            // In QPAS Apps the "View" action is displayed in the context menu if a List is embedded in the screen.
            int queryFieldNo = Template.SELECTION_FIELD_NR;
            String queryRowColData = template.GetQueryData(queryFieldNo);
            if (!String.IsNullOrEmpty(queryRowColData))
            {
                String actionKeys = InsertSpecificMenu(viewActionCode, node);
                if (!String.IsNullOrEmpty(actionKeys))
                    _viewActionKeys = actionKeys;
            }
        }

        public String ViewActionKeys
        {
            get { return _viewActionKeys; }
        }
        private void AppendExitMenu(ScreenNavigationNode node)
        {
            // The Exit action code is tried on every Populate, without the query-data condition
            // that applies to View.
            int viewActionCode = 103;
            InsertSpecificMenu(viewActionCode, node);
        }


        /// <summary>
        /// Adds the action when its strings are found, and returns the action's keys to the caller.
        /// </summary>
        private String InsertSpecificMenu(int actionCode, ScreenNavigationNode node)
        {
            String actionWithPrefix, actionKeyStrokes;
            if (_sunSystemsInstance.GetActionStrings(actionCode, out actionWithPrefix, out actionKeyStrokes))
            {
                String label = InsertHotkeyPrefix(actionWithPrefix, actionKeyStrokes);
                ScreenAction action = new ScreenAction(node, actionKeyStrokes, label, actionWithPrefix, null, node.Panel.Control);
                _actionMenu.Add(action);
            }
            return actionKeyStrokes;
        }

        /// <summary>
        /// A one-character key puts '&amp;' before its first match in the uppercased text; for
        /// example, "Amend" with "M" becomes "A&amp;mend", and no match leaves the text unchanged.
        /// Longer keys are written in front of the text, as in "AB Amend". Null or empty keys leave
        /// the text unchanged.
        /// </summary>
        private String InsertHotkeyPrefix(String menuText, String actionString)
        {
            if (!String.IsNullOrEmpty(actionString))
            {
                if (actionString.Trim().Length == 1)
                {
                    int index = menuText.ToUpperInvariant().IndexOf(actionString);
                    if (index >= 0)
                        menuText = menuText.Substring(0, index) + "&" + menuText.Substring(index);
                }
                else
                {
                    menuText = String.Format("{0} {1}", actionString, menuText);
                }
            }
            return menuText;
        }
    }         
}       
