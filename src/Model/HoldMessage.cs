using System;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// <b>Summary:</b>   Provides a facade for message invocation symbol.
    /// </summary>
    public class HoldMessage
    {
        #region Members
        private String _severity;
        private String _buttons;
        private String _text;
        private String _keyBoardType;
        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HoldMessage"/> class.
        /// </summary>
        /// <param name="msgData">The MSG data.</param>
        public HoldMessage(String msgData)
        {
            // Null or empty input is rejected here.
            ArgumentHelper.CheckNotNullOrEmpty(
                "msgData",
                msgData);

            // Fixed layout: 1 severity character, 3 button characters, and the rest is text.
            // "EABCHello   " gives "E", "ABC" and "Hello". Input of 1 to 3 characters passes the
            // check above, but the Substring calls then throw ArgumentOutOfRangeException.
            _severity = msgData.Substring(0, 1);
            _buttons = msgData.Substring(1, 3);
            _text = msgData.Substring(4, msgData.Length - 4).TrimEnd();

            // The text is capped at 80 characters, and trailing spaces left by the cut are trimmed
            // again.
            if (_text.Length > 80)
            {
                _text = _text.Substring(0, 80).TrimEnd();
            }
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the severity.
        /// </summary>
        /// <value>The severity.</value>
        public String Severity
        {
            get
            {
                return _severity;
            }
        }

        /// <summary>
        /// Gets the buttons value.
        /// </summary>
        /// <value>The buttons value.</value>
        public String ButtonsValue
        {
            get
            {
                return _buttons;
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public String Text
        {
            get
            {
                return _text;
            }
        }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        public String MessageType
        {
            get
            {
                return _keyBoardType;
            }
            set
            {
                _keyBoardType = value;
            }
        }
        #endregion Properties
    }
}
