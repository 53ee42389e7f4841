using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Threading;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// Handles the printing of a report
    /// </summary>
    public class PrintService
    {
        /// <summary>
        /// Selects which branch docToPrint_PrintPage runs. It is set by every StartPrint overload
        /// just before the dialog opens.
        /// </summary>
        private PrintType _printType;
        private PrintDocument _docToPrint = new PrintDocument();
        private Font _printFont;
        /// <summary>
        /// Zero-based index of the next report page. It carries over between PrintPage calls and is
        /// set back to 0 when a job ends, so a new job starts from the beginning.
        /// </summary>
        private int _currentPage;
        private int _linesPerPage;
        /// <summary>
        /// Reference line whose measured width stands for a full report line. GetScale shrinks the
        /// page horizontally until this line fits inside the margins.
        /// </summary>
        private static String ONE_LINE_REPORT = "------------------------------------------------------------------------------------------------------------------------------------";
        private static int MINMUM_PAGE = 1;
        private IList<String> _pagesToPrint;
        private String _textToPrint;
        private Stream _streamToPrint;
        private SunSystemsInstance _sunSystemsInstance;

        /// <summary>
        /// Constructor
        /// </summary>
        public PrintService()
        {
            // The handler is attached once. All print types share the same PrintDocument and are
            // told apart by _printType.
            _docToPrint.PrintPage += new PrintPageEventHandler(docToPrint_PrintPage);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instance"></param>
        public PrintService(SunSystemsInstance instance)
            : this()
        {
            // Print reads MacroManager and UISyncContext from this instance, so printing needs
            // this constructor rather than the parameterless one.
            _sunSystemsInstance = instance;
        }

        /// <summary>
        /// Send the print request to the assigned renderer to display the print dialog
        /// for user to select printer. If there is a running macro, then use an asynchronous
        /// call back to process print dialog. This is to avoid the IO reset error so that
        /// the macro can continue.
        /// </summary>
        /// <param name="printType"></param>
        /// <param name="font"></param>
        private void Print(PrintType printType, Font font)
        {
            _printType = printType;
            _printFont = font;

            SendOrPostCallback showPrintDialog = delegate
                {
                    ShowPrintDialog();
                };

            // Post queues the dialog and returns at once, so a running macro is not held up. Send
            // blocks until the dialog has closed and the job has been handed to the printer.
            if (_sunSystemsInstance.MacroManager.IsMacroRunning)
            {
                _sunSystemsInstance.UISyncContext.Post(showPrintDialog, null);
            }
            else
            {
                _sunSystemsInstance.UISyncContext.Send(showPrintDialog, null);
            }
        }

        private void ShowPrintDialog()
        {
            PrintDialog printDlg = new PrintDialog();
            // Lets the user choose a page range. docToPrint_PrintPage reads it back through
            // PrintRange, FromPage and ToPage.
            printDlg.AllowSomePages = true;
            printDlg.UseEXDialog = false;
            printDlg.ShowHelp = true;
            printDlg.Document = _docToPrint;

            // Nothing is printed when the dialog is cancelled.
            if (printDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    _docToPrint.Print();
                }
                catch (Win32Exception)
                {
                }
            }
        }

        /// <summary>
        /// Used when printing a report
        /// </summary>
        /// <param name="printer">printer name</param>
        /// <param name="pages">list of pages being printed</param>
        /// <param name="linesPerPage">lines per page</param>
        /// <param name="font">font</param>
        public void StartPrint(String printer, IList<String> pages, int linesPerPage, Font font)
        {
            _pagesToPrint = pages;
            _linesPerPage = linesPerPage;
            // A null or empty name keeps the printer already set on the document, which is the
            // default printer unless it was changed earlier.
            if(!String.IsNullOrEmpty(printer)) {
                _docToPrint.PrinterSettings.PrinterName = printer;
            }

            // This is to default from page and to page
            if (_pagesToPrint.Count > 0)
            {
                // Limits the dialog's page range to the report and preselects all of it. For 5
                // pages this gives From 1, To 5. An empty list leaves the previous settings
                // unchanged.
                _docToPrint.PrinterSettings.MinimumPage = MINMUM_PAGE;
                _docToPrint.PrinterSettings.MaximumPage = _pagesToPrint.Count;
                _docToPrint.PrinterSettings.FromPage = _docToPrint.PrinterSettings.MinimumPage;
                _docToPrint.PrinterSettings.ToPage = _docToPrint.PrinterSettings.MaximumPage;
            }

            Print(PrintType.TextPages, font);
        }

        /// <summary>
        /// Used when printing a report
        /// </summary>
        /// <param name="pages">list of pages being printed</param>
        /// <param name="linesPerPage">lines per page</param>
        /// <param name="font">font</param>
        public void StartPrint(IList<String> pages, int linesPerPage, Font font)
        {
            // Passing null keeps the document's current printer.
            StartPrint(null, pages, linesPerPage, font);
        }

        /// <summary>
        /// Used when printing plain text
        /// </summary>
        /// <param name="text">text to get printed</param>
        /// <param name="font">font</param>
        public void StartPrint(String text, Font font)
        {
            _textToPrint = text;
            Print(PrintType.Text, font);
        }

        /// <summary>
        /// Used when printing an image file
        /// </summary>
        /// <param name="streamToPrint"></param>
        /// <param name="printType"></param>
        public void StartPrint(Stream streamToPrint, PrintType printType, Font font)
        {
            _streamToPrint = streamToPrint;
            Print(printType, font);
        }

        private void docToPrint_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Print text report
            switch (_printType)
            {
                case PrintType.TextPages:
                    // Get selected pages
                    if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages &&
                        _currentPage == 0)
                    {
                        // Runs only on the first page of a job, when _currentPage is still 0.
                        // FromPage is 1-based and the list is 0-based, so a range 3–5 starts at
                        // index 2.
                        _currentPage = e.PageSettings.PrinterSettings.FromPage - 1;
                    }
                    // Scale text for printer
                    ScaleReport(e);
                    // Print current page
                    if (_currentPage < _pagesToPrint.Count)
                    {
                        e.Graphics.DrawString(_pagesToPrint[_currentPage], _printFont, Brushes.Black,
                            e.MarginBounds.X, e.MarginBounds.Y);
                    }

                    _currentPage++;

                    // Check if there are more pages to print
                    ProcessMorePages(e);

                    break;
                // Only one page is printed, because HasMorePages is never set here.
                case PrintType.Text:
                    // Print plain text
                    e.Graphics.DrawString(_textToPrint, _printFont,
                        Brushes.Black, e.MarginBounds.X, e.MarginBounds.Y);
                    break;
                case PrintType.Image:
                    // Print image
                    Image img = Image.FromStream(_streamToPrint);

                    // Fits the image to the margin box on the limiting axis and keeps its aspect
                    // ratio. Smaller images are enlarged as well. Example: image 2000x1000,
                    // margins 650x900. 2000/650 is greater than 1000/900, so the image is drawn at
                    // 650x325. Integer division truncates the result.
                    int x = e.MarginBounds.X,
                        y = e.MarginBounds.Y,
                        width = img.Width,
                        height = img.Height;

                    // Image is too big, scale down to fit
                    if ((double)width / e.MarginBounds.Width > (double)height / e.MarginBounds.Height)
                    {
                        width = e.MarginBounds.Width;
                        height = img.Height * e.MarginBounds.Width / img.Width;
                    }
                    else
                    {
                        height = e.MarginBounds.Height;
                        width = img.Width * e.MarginBounds.Height / img.Height;
                    }

                    Rectangle normalSize = new Rectangle(x, y, width, height);
                    e.Graphics.DrawImage(img, normalSize, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    
                    break;
            }
        }

        /// <summary>
        /// After the increment, _currentPage counts the pages done. With ToPage 5, printing stops
        /// once index 4 has been printed.
        /// </summary>
        private void ProcessMorePages(PrintPageEventArgs e)
        {
            bool morePages = false;

            // All pages case
            if (e.PageSettings.PrinterSettings.PrintRange != PrintRange.SomePages &&
                _currentPage < _pagesToPrint.Count)
            {
                morePages = true;
            }
            else if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages &&
                _currentPage < e.PageSettings.PrinterSettings.ToPage)
            {
                morePages = true;
            }

            if (morePages)
            {
                e.HasMorePages = true; // e.HasMorePage is checked after the page is printed
            }
            else
            {
                // Set back to 0 so the next job starts over and the FromPage check runs again.
                _currentPage = 0;
                e.HasMorePages = false;
            }
        }

        private void ScaleReport(PrintPageEventArgs e)
        {
            float scaleWidth = GetScale(e, true);
            float scaleHeight = GetScale(e, false);
            e.Graphics.ScaleTransform(scaleWidth, scaleHeight);
        }

        private float GetScale(PrintPageEventArgs e, bool isWidth)
        {
            // The scale only ever shrinks the page. It stays 1 when the text already fits or when
            // the margin size is 0.
            float scale = 1;
            int printSize;
            float textSize;

            if (isWidth)
            {
                printSize = e.MarginBounds.Width;
                textSize = (int)e.Graphics.MeasureString(ONE_LINE_REPORT, _printFont).Width;
            }
            else
            {
                printSize = e.MarginBounds.Height;
                // The full page height is one line's height times _linesPerPage. The measured size
                // is truncated to whole units before it is multiplied.
                textSize = (int)e.Graphics.MeasureString(ONE_LINE_REPORT, _printFont).Height * _linesPerPage;
            }

            if (textSize > printSize && printSize > 0)
            {
                // Example: a 1300-wide line in a 650-wide margin gives 0.5, which becomes 0.546.
                // The .954 limit means adding .046 never pushes the scale past 1.
                scale = printSize / textSize;
                //ratio between the page margin and what the printer supports is lost..so adding back whatever is lost
                if (scale < .954f)
                {
                    scale = scale + .046f;
                }
            }
            return scale;
        }
    }
}
