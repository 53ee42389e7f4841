#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using LansaRio.Common.Util.Logging;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI.Model;
using Keys=System.Windows.Forms.Keys;
using LansaRio.Common.Util.Generic;
#endregion // Using directives

namespace Dorveren.SunSystems.V4.UI
	{
	public partial class ChildWindow: UserControl, IScreenHandlerWindow
		{
		/// <summary>
		/// The logger.
		/// </summary>
		private static SSLog log = new SSLog(typeof(ChildWindow));

		#region Member variables
		private bool _isActive;
		private int _windowNumber;
		private IScreenHandlerWindow _previousWindow;
		private InteractiveScreenModel _model = null;
		private WindowScreenParameters _windowParams = null;
		private Queue<ScrollObject> _requestQueue = new Queue<ScrollObject>();
		private int _vsPos = 0;
		private int _hsPos = 0;
		private int _vstep = 0;
		private int _hstep = 0;
		/// <summary>
		/// These locks are static, so every ChildWindow shares them. They guard _vsPos and _hsPos
		/// between SetScrollPosition and the scroll senders.
		/// </summary>
		private static object _vsMutex = new object();
		private static object _hsMutex = new object();
		private byte _status = 0;
		private bool _focused = true;
		#endregion

		/// <summary>
		/// A pending scroll request. Pos is used only for Scroll and HScroll, and holds the
		/// 1-based target position.
		/// </summary>
		private class ScrollObject
			{
			public ScrollObject(byte status, int position)
				{
				_status = status;
				_pos = position;
				}

			public ScrollObject(byte status)
				: this(status, 0)
				{ }

			public byte Status
				{
				get { return _status; }
				}
			public int Pos
				{
				get { return _pos; }
				}

			private byte _status;
			private int _pos;
			}

		#region Constructor
		public ChildWindow()
			{
			InitializeComponent();

			// hook up events for keyboard controls
			PreviewKeyDown += new PreviewKeyDownEventHandler(OnContainer_KeyDown);
			// Keys are caught on every child, so they reach the handler whichever control has
			// focus.
			_formContainer.PreviewKeyDown += new PreviewKeyDownEventHandler(OnContainer_KeyDown);
			vScrollBar1.PreviewKeyDown += new PreviewKeyDownEventHandler(OnContainer_KeyDown);
			hScrollBar1.PreviewKeyDown += new PreviewKeyDownEventHandler(OnContainer_KeyDown);

			// window can be activated by mouse as well
			MouseDown += new MouseEventHandler(ChildWindow_MouseDown);
			_formContainer.MouseDown += new MouseEventHandler(ChildWindow_MouseDown);

			// These controls are kept out of the Tab order, so Tab does not move focus onto them.
			vScrollBar1.TabStop = false;
			hScrollBar1.TabStop = false;
			_formContainer.TabStop = false;

			// set up the events for Scroll bars
			vScrollBar1.Scroll += new ScrollEventHandler(VScrollBar1_Scroll);
			// This matches the 21-line step that PageUp and PageDown use in OnContainer_KeyDown.
			vScrollBar1.LargeChange = 21;
			hScrollBar1.Scroll += new ScrollEventHandler(HScrollBar1_Scroll);
			hScrollBar1.LargeChange = 60;
			}
		#endregion // Constructor

		#region IScreenHandlerWindow Members

		public void ReportSwitchStatus()
			{
			// When focused, a Switch request is sent and keys and scrolls are ignored until
			// AcceptFunctionKey runs again. Without window parameters nothing is sent, and the
			// window stays focused. When unfocused, the call is forwarded as a click.
			if(_focused)
				{
				SendRequest(ResponsesTable.SwitchStatus, _windowParams);
				// It stays here until the message box clicked 
				_focused = _windowParams == null;
				}
			else
				{
				if(_model != null)
					_model.PerformClick();
				}
			}

		public void DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
			{
			// Get the field
			ScreenField field = _formContainer.DisplayModel.GetField(fieldNr, lineNr);

			// Update the field
			if(null != field)
				{
				_formContainer.PerformDisplay(model, field, 0, value);
				}
			}

		public void PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
			{
			_formContainer.PerformDisplay(model, fieldParams, data);
			}

		public void CreateScreen()
			{
			}

		public void PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
			{

			// Only the model is kept. The parameters and data are not used.
			_model = model;
			}

		public void PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
			{
			}

		public void PerformClose(InteractiveScreenModel model)
			{
			_formContainer.PerformClose(model);
			}

		public bool PerformTemplate(InteractiveScreenModel model)
			{
			return false;
			}

		/// <summary>
		/// Always reports true, and assignments are ignored.
		/// </summary>
		public bool IsScreenCreated
			{
			get { return true; }
			set { }
			}

		public void Reset()
			{
			}

		public int ScrollWindow(ScrollScreenHandlerParams scrollParams)
			{
			_formContainer.ScrollWindow(scrollParams);

			// Make sure the server resets its display status flag
			scrollParams.Status = " ";

			return 0;
			}

		public void ShowWindowButtons(bool visible)
			{
			}

		public bool AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
			{
			// Runs on the UI thread, where the keys and scroll bars queue their requests and
			// take _windowParams.
			if(InvokeRequired)
				{
				RetDelegate<bool, InteractiveScreenModel, WindowScreenParameters, ScreenHandlerData> acceptDelegate = new RetDelegate<bool, InteractiveScreenModel, WindowScreenParameters, ScreenHandlerData>(AcceptFunctionKey);
				return (bool)Invoke(acceptDelegate, new object[] { model, windowParams, data });
				}
			_focused = true;
			_model = model;
			_windowParams = windowParams;

			// This code will occur, for instance, if the child screen is scrolled to its end
			// and then the client wants to scroll by arrow etc. The child window never got the focus,
			// so the client can only send parameterless request such as ResponsesTable.Return.
			if(_status == ResponsesTable.ScrollEnd || _status == ResponsesTable.ScrollHome)
				{
				_requestQueue.Clear();
				}

			// Only one queued request is sent per call, because sending consumes _windowParams.
			if(_requestQueue.Count > 0)
				{
				SendRequest(_requestQueue.Dequeue());
				}

			// Give the focus to child window
			_formContainer.Focus();

			return true;
			}

		/// <summary>
		/// Called when mouse is clicked over a child window
		/// </summary>
		/// <param name="model">Screen model handler</param>
		/// <param name="windowParams">Window parsed parameters</param>
		/// <param name="data">Screen handler data</param>
		/// <returns>Call result state</returns>
		public bool WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
			{
			return false;
			}

		public bool WinBlank(WindowScreenParameters param)
			{
			return false;
			}

		/// <summary>
		/// Update the Scroll bars status as demaned by information from the Server
		/// </summary>
		/// <param name="pointer">Position of the first line displayed in the Child window</param>
		/// <param name="lastRec">Number of the last line</param>
		/// <param name="isVertical">true for vertical scroll bar, false for horizontal one</param>
		public void SetScrollPosition(int pointer, int lastRec, bool isVertical)
			{
			// Make sure the changes are made in correct UI thread.
			if(InvokeRequired)
				{
				Delegate<int, int, bool> setScrollDelegate = new Delegate<int, int, bool>(SetScrollPosition);
				// Invoke into the UI thread
				Invoke(setScrollDelegate, new object[] { pointer, lastRec, isVertical });
				}
			else
				{
				if(isVertical)
					{
					// Maximum is set before Value so that pointer - 1 is within range, since
					// WinForms throws when Value exceeds Maximum. With lastRec 100, Maximum
					// becomes 119.
					vScrollBar1.Maximum = lastRec + 19;
					lock(_vsMutex)
						{
						// We suppose that this parameters are set to max required 
						// while the user clicks something within a container.
						// So while the user hasn't scrolled, the scroll value shouldn't change.
						if(_requestQueue.Count == 0)
							{
							_vsPos = pointer;
							// The server pointer is 1-based and the bar is 0-based: pointer 5
							// gives Value 4.
							vScrollBar1.Value = pointer - 1;
							}
						else
							{
							// While requests are queued, the server's pointer lags behind the
							// user, so the bar is put back to the local position. That position is
							// clamped to Minimum+1..Maximum+1 so that Value stays in range; with
							// Maximum 119 and _vsPos 130, _vsPos becomes 120 and Value becomes
							// 119.
							if(vScrollBar1.Value != _vsPos - 1)
								{
								if(_vsPos > vScrollBar1.Maximum + 1)
									{
									_vsPos = vScrollBar1.Maximum + 1;
									}
								else if(_vsPos < vScrollBar1.Minimum + 1)
									{
									_vsPos = vScrollBar1.Minimum + 1;
									}
								vScrollBar1.Value = _vsPos - 1;
								}
							}
						}
					}
				else
					{
					hScrollBar1.Maximum = lastRec + 57;
					lock(_hsMutex)
						{
						// We suppose that this parameters are set to max required 
						// while the user clicks something within a container.
						// So while the user hasn't scrolled, the scroll value shouldn't change.
						if(_requestQueue.Count == 0)
							{
							_hsPos = pointer;
							hScrollBar1.Value = pointer - 1;
							}
						else
							{
							if(hScrollBar1.Value != _hsPos - 1)
								{
								if(_hsPos > hScrollBar1.Maximum + 1)
									{
									_hsPos = hScrollBar1.Maximum + 1;
									}
								else if(_hsPos < hScrollBar1.Minimum + 1)
									{
									_hsPos = hScrollBar1.Minimum + 1;
									}
								hScrollBar1.Value = _hsPos - 1;
								}
							}
						}
					}
				}
			}
		#endregion

		#region Public props
		public IScreenHandlerWindow PreviousWindow
			{
			set { _previousWindow = value; }
			get { return _previousWindow; }
			}

		public DynamicScreenPanel ContentPanel
			{
			get { return _formContainer; }
			}

		public void UpdateWindowTitle(string title)
			{
			throw new NotImplementedException();
			}

		public bool IsActive
			{
			get { return _isActive; }
			set
				{
				_isActive = value;
				}
			}

		public int WindowNumber
			{
			get { return _windowNumber; }
			set { _windowNumber = value; }
			}
		#endregion

		#region Private methods

		private void SendRequest(byte status, WindowScreenParameters windowParams)
			{
			if(windowParams != null)
				{
				// The status is recorded so that AcceptFunctionKey can tell whether the last
				// request was Home or End. When windowParams is null, nothing is sent and _status
				// is not changed.
				_status = status;
				windowParams.SetWinStatusByte(status);
				_model.Complete(0);
				}
			}

		/// <summary>
		/// Takes the pending window parameters and clears the field, so each parameters object
		/// carries exactly one request. Later scroll requests are queued until AcceptFunctionKey
		/// supplies new parameters.
		/// </summary>
		private void SendRequest(ScrollObject sObj)
			{
			WindowScreenParameters wParams = _windowParams;
			_windowParams = null;

			if(sObj.Status == ResponsesTable.Scroll
				|| sObj.Status == ResponsesTable.HScroll)
				{
				wParams.Pointer = sObj.Pos;
				}

			SendRequest(sObj.Status, wParams);
			}

		#region Scroll bar event handlers
		private void VScrollBar1_Scroll(object sender, ScrollEventArgs e)
			{
			if(_focused)
				{
				Console.Out.WriteLine("other scroll type {0}", e.Type.ToString());
				if(e.Type == ScrollEventType.EndScroll)
					{
					byte req;

					if(_vstep == 1)
						{
						req = ResponsesTable.CursorDown;
						}
					else if(_vstep == -1)
						{
						req = ResponsesTable.CursorUp;
						}
					else
						{
						req = ResponsesTable.Scroll;
						}

					if(_vstep != 0)
						{
						SendVScrollRequest(req, _vstep);
						_vstep = 0;
						}
					}
				else
					{
					// Deltas are summed over the whole drag and sent once on EndScroll. A net step
					// of +1 or -1 becomes a one-line Down or Up; any other total becomes an
					// absolute scroll. For example, dragging from 10 to 14 gives 4 and sends
					// Scroll with _vsPos + 4.
					_vstep += (e.NewValue - e.OldValue);
					}
				Console.Out.WriteLine((e.NewValue - e.OldValue).ToString());
				}
			else
				{
				// While unfocused, the thumb move is cancelled and the event is passed on to the
				// model as a click.
				e.NewValue = e.OldValue;
				_model.PerformClick();
				}
			}

		private void SendVScrollRequest(byte status, int step)
			{
			Console.Out.WriteLine("scroll type {0}", step.ToString());
			if(step != 0)
				{
				ScrollObject sObj;
				lock(_vsMutex)
					{
					_vsPos += step;
					}
				sObj = new ScrollObject(status, _vsPos);

				if(_windowParams != null && _model != null)
					{
					SendRequest(sObj);
					}
				else
					{
					_requestQueue.Enqueue(sObj);
					}
				}
			}

		private void HScrollBar1_Scroll(object sender, ScrollEventArgs e)
			{
			// Horizontal scrolls call for parameterized requests
			if(_focused)
				{
				Console.Out.WriteLine("other scroll type {0}", e.Type.ToString());
				if(e.Type == ScrollEventType.EndScroll)
					{
					byte req;

					if(_hstep == 1)
						{
						req = ResponsesTable.CursorRight;
						}
					else if(_hstep == -1)
						{
						req = ResponsesTable.CursorLeft;
						}
					else
						{
						req = ResponsesTable.HScroll;
						}

					if(_hstep != 0)
						{
						SendHScrollRequest(req, _hstep);
						_hstep = 0;
						}
					}
				else
					{
					_hstep += (e.NewValue - e.OldValue);
					}
				Console.Out.WriteLine((e.NewValue - e.OldValue).ToString());
				}
			else
				{
				e.NewValue = e.OldValue;
				_model.PerformClick();
				}
			}

		private void SendHScrollRequest(byte status, int step)
			{
			Console.Out.WriteLine("scroll type {0}", step.ToString());
			// Horizontal scrolls will call for parameterized requests
			if(step != 0)
				{
				ScrollObject sObj;

				lock(_hsMutex)
					{
					_hsPos += step;
					}

				sObj = new ScrollObject(status, _hsPos);

				if(_windowParams != null && _model != null)
					{
					SendRequest(sObj);
					}
				else
					{
					_requestQueue.Enqueue(sObj);
					}
				}
			}
		#endregion

		private void OnContainer_KeyDown(object sender, PreviewKeyDownEventArgs e)
			{
			if(_focused)
				{

				byte req = ResponsesTable.Else;
				int step = 0;

				// Check whether the key is window switch key
				switch(e.KeyCode)
					{
					case Keys.Escape:
						ReportSwitchStatus();
						return;
					case Keys.End:
						req = ResponsesTable.ScrollEnd;
						break;
					case Keys.Home:
						req = ResponsesTable.ScrollHome;
						break;
					case Keys.Return:
						req = ResponsesTable.Return;
						step = 1;
						break;
					case Keys.Up:
						req = ResponsesTable.CursorUp;
						step = -1;
						break;
					case Keys.Down:
						req = ResponsesTable.CursorDown;
						step = 1;
						break;
					case Keys.PageDown:
						req = ResponsesTable.PageDown;
						step = 21;
						break;
					case Keys.PageUp:
						req = ResponsesTable.PageUp;
						step = -21;
						break;
					case Keys.Left:
						req = ResponsesTable.CursorLeft;
						step = -1;
						break;
					case Keys.Right:
						req = ResponsesTable.CursorRight;
						step = 1;
						break;

					default:
						break;
					}

				if(req != ResponsesTable.Else)
					{
					// Return counts as a one-line vertical step. Home and End fall through to the
					// direct request below.
					if(IsVScroll(req))
						{
						SendVScrollRequest(req, step);
						}
					else if(IsHScroll(req))
						{
						SendHScrollRequest(req, step);
						}
					else
						{
						// Clear all the request coming from scroll bars, cause we don't know
						// whether arrows were made after the scroll were ended, so in this case
						// arrows should be considered as of high priority
						_requestQueue.Clear();
						SendRequest(req, _windowParams);
						}

					// This marks the key as an input key so that WinForms passes it to the control
					// instead of using it for dialog navigation.
					e.IsInputKey = true;
					}
				}
			}

		private bool IsVScroll(byte status)
			{
			return status == ResponsesTable.PageDown
				|| status == ResponsesTable.PageUp
				|| status == ResponsesTable.CursorDown
				|| status == ResponsesTable.CursorUp
				|| status == ResponsesTable.Scroll
				|| status == ResponsesTable.Return;
			}

		private bool IsHScroll(byte status)
			{
			return status == ResponsesTable.HScroll
				|| status == ResponsesTable.CursorRight
				|| status == ResponsesTable.CursorLeft;
			}

		#region Mouse support
		private void ChildWindow_MouseDown(object sender, MouseEventArgs e)
			{
			if(!_focused)
				{
				_model.PerformClick();
				}
			}
		#endregion
		#endregion // Private methods
		}
	}
