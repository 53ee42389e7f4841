/*
 * Hands a menu item id typed into search to the active screen instead of returning results. Search
 * stores the condition only when the mode is MENUITEMID and always returns null. Execute later
 * sends that stored text to the active screen model and ignores its menuItem argument.
 * ClearSearchResult empties the stored text, so Execute does nothing until the next id search.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.App.Model;

namespace Dorveren.SunSystems.V4.Model
{
    public class SunSystems4SearchProvider : ISearchProvider
    {
        private SunSystems4Controller _controller;
        private string _value;
        private static int NEXT_CURSOR = 81;

        public event EventHandler DataSourceChanged;

        public SunSystems4SearchProvider(SunSystems4Controller controller)
        {
            _controller = controller;
        }

        public SearchResult Search(SearchMode searchMode, string condition)
        {
            if (searchMode.Equals(SearchMode.MENUITEMID))
            {
                this._value = condition;
            } 
            return null;
        }

        public IList<MenuGroup> GetDataSource()
        {
            return null;
        }

        public void ClearSearchResult()
        {
            _value = null;
        }

        public void Execute(MenuItem menuItem)
        {
            // execute function
            if (!String.IsNullOrEmpty(_value))
            {
                // "!" is held back while a macro runs unless the macro is paused or paused on an
                // error; with no macro running it is sent like any other text.
                if ("!".Equals(_value))
                {
                    if (_controller.SunSystemsInstance.MacroManager.IsMacroRunning)
                    {
                        if (_controller.SunSystemsInstance.MacroManager.IsMacroErrorPaused
                            || _controller.SunSystemsInstance.MacroManager.IsMacroPaused)
                        {
                            // Each send also turns off searching on the screen node, so the search
                            // box stays disabled after the id is passed on.
                            _controller.SunSystemsInstance.ActiveScreenModel.CompleteAccept(" ", _value, NEXT_CURSOR);
                            _controller.SunSystemsInstance.ScreenNode.SearchEnabled = false;
                        }
                    }
                    else
                    {
                        _controller.SunSystemsInstance.ActiveScreenModel.CompleteAccept(" ", _value, NEXT_CURSOR);
                        _controller.SunSystemsInstance.ScreenNode.SearchEnabled = false;
                    }
                }
                else
                {
                    _controller.SunSystemsInstance.ActiveScreenModel.CompleteAccept(" ", _value, NEXT_CURSOR);
                    _controller.SunSystemsInstance.ScreenNode.SearchEnabled = false;
                }
            }
        }
    }
}
