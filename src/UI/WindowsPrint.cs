using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;

namespace Dorveren.SunSystems.V4.UI
{
    public class WindowsPrint
    {
        SunSystemsInstance _sunSystemsInstance;

        /// <summary>
        /// Line breaks stripped from the start of each stored page.
        /// </summary>
        static char[] EnterChar = { '\r', '\n' };
        static string BLANK_BLOCK = "                                                                                                                                                                ";

        /// <summary>
        /// Next line number AssembleLine expects; it starts at 2 and is reset to 2 at each data
        /// start.
        /// </summary>
        int _currentLine = 2;
        /// <summary>
        /// Next block position in the line being built; reset to 1 whenever a new line begins.
        /// </summary>
        int _currentBlock = 1;
        /// <summary>
        /// Text of the line being built, not yet written to _cache.
        /// </summary>
        string _lineStr;
        IList<string> _pages = new List<string>();
        StringBuilder _cache = new StringBuilder();
        int _linesPerPage;
        /// <summary>
        /// Offset in _cache where the page being built begins, so StorePage can cut out just that
        /// page.
        /// </summary>
        int _startIndex;
        Font _font;

        public WindowsPrint(SunSystemsInstance instance)
        {
            _sunSystemsInstance = instance;
        }

        public void AppendText(int line, int block, string text)
        {
            bool pageSizeRead = false;

            // The lines per page value may arrive on the first or second line.
            if (_linesPerPage == 0)
            {
                if (line == 1 || line == 2)
                {
                    // TryParse writes 0 on failure, so a non-numeric line leaves the page size
                    // unset and is handled below as data.
                    pageSizeRead = int.TryParse(text, out _linesPerPage);
                }
            }

            if (!pageSizeRead)
            {
                // Line 0, block 0 marks the end of the data; line 1, block 1 its start.
                if (line == 0 && block == 0)
                {
                    DataRetrieveCompleted(text);
                }
                else if (line == 1 && block == 1)
                {
                    DataRetrieveStart(text);
                }
                else if (!text.StartsWith("/"))
                {
                    AssembleLine(block, line, text);
                }
                else
                {
                    AssemblePage();
                }
            }
            else
            {
                _currentLine++;
            }
        }

        /// <summary>
        /// A "/" line ends the page, and the line counter moves past the marker.
        /// </summary>
        void AssemblePage()
        {
            _currentLine++;
            StorePage();
        }

        void AssembleLine(int block, int line, string text)
        {
            // Complete missing/empty lines to match agreed page size by appending empty lines
            // when lines/blocks have been skipped.
            while (_currentLine < line)
            {
                if (!string.IsNullOrEmpty(_lineStr))
                {
                    _cache.AppendLine(_lineStr.TrimEnd());
                    _lineStr = String.Empty;
                }
                else
                {
                    _cache.AppendLine();
                }

                _currentLine++;
                _currentBlock = 1;
            }

            // Complete missing/empty blocks to match agreed page size by appending empty blocks
            while (_currentBlock < block)
            {
                // A skipped block becomes a fixed run of spaces so later blocks keep their column;
                // trailing spaces are trimmed when the line is flushed.
                _lineStr += BLANK_BLOCK;
                _currentBlock++;
            }


            _lineStr += text;
            _currentBlock++;
        }

        /// <summary>
        /// Resets the buffer, counters and page list for a new report. The start text is then read
        /// as a page size or as the first line's text; a "/" adds an empty first page.
        /// </summary>
        void DataRetrieveStart(string text)
        {
            _cache.Remove(0, _cache.Length);
            _currentLine = 2;
            _currentBlock = 1;
            _pages.Clear();
            _startIndex = 0;
            
            // On failure TryParse sets _linesPerPage to 0, so a non-numeric start text clears any
            // page size read earlier.
            if (!int.TryParse(text, out _linesPerPage))
            {                
                if (!text.StartsWith("/"))
                {
                    _lineStr = text;                    
                }
                else
                {                    
                    _pages.Add(String.Empty);                    
                }
             }
        }
        
        void DataRetrieveCompleted(string text)
        {
            // Stores a final page only when something was added since the last break, so a report
            // ending on "/" gets no extra empty page.
            if (_cache.Length > _startIndex || !string.IsNullOrEmpty(_lineStr))
            {
                AssemblePage();
            }

            _cache.Remove(0, _cache.Length);
            _startIndex = 0;
            PrintReport(text.Trim());
        }

        /// <summary>
        /// Flushes the pending line, then slices _cache from _startIndex. For example, with
        /// _startIndex 10 and a 25-character buffer, characters 10 to 24, without leading CR/LF,
        /// become the page.
        /// </summary>
        void StorePage()
        {
            if (!string.IsNullOrEmpty(_lineStr))
            {
                _cache.AppendLine(_lineStr.TrimEnd());
                _lineStr = String.Empty;
            }                

            string temp = _cache.ToString();
            string page;

            // When nothing was added since the last break, an empty page is stored.
            if (_startIndex < _cache.Length)
            {
                page = temp.Substring(_startIndex).TrimStart(EnterChar);
            }
            else
            {
                page = String.Empty;
            }
            _pages.Add(page);
            // Moves the page start to the end of the buffer so the next page begins after this
            // one.
            _startIndex = temp.Length; 
        }

        public Font Font
        {
            set { _font = value; }
        }

        void PrintReport(string printer)
        {
            // Falls back to 66 lines per page when no positive size was received.
            if (_linesPerPage <= 0) _linesPerPage = 66;
                
            PrintService printService = new PrintService(_sunSystemsInstance);
            // _font is null unless Font was set before printing.
            printService.StartPrint(printer, _pages, _linesPerPage, _font);
        }
    }
}
