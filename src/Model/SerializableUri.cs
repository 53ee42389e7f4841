using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// a URI that can be written to and read from XML; an unparsable value is kept as its original string
    /// </summary>
    public sealed class SerializableUri : IXmlSerializable
    {
        private Uri _uri;

        private string _originalString;

        public SerializableUri()
        {
        }

        public SerializableUri(Uri uri)
        {
            ArgumentHelper.CheckNotNull("uri", uri);
            _uri = uri;
        }

        public SerializableUri(string uri)
        {
            ArgumentHelper.CheckNotNullOrEmpty("uri", uri);
            _uri = new Uri(uri);
        }

        public Uri Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        /// <summary>
        /// gets the read value that could not be parsed as a URI
        /// </summary>
        [XmlIgnore]
        public string OriginalString
        {
            get { return _originalString; }
        }

        public static implicit operator Uri(SerializableUri uri)
        {
            // A null wrapper converts to a null Uri instead of throwing.
            return uri == null ? null : uri.Uri;
        }

        public static implicit operator SerializableUri(Uri uri)
        {
            return new SerializableUri(uri);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadString takes the element's text, and ReadEndElement consumes the closing tag,
            // leaving the reader after this element for XmlSerializer. An empty value leaves both
            // Uri and OriginalString null.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            string value = reader.ReadString();
            reader.ReadEndElement();
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    _uri = new Uri(value);
                }
                catch (Exception)
                {
                    // Text that does not parse leaves Uri null and is kept in OriginalString,
                    // which WriteXml writes back out as it was read.
                    _uri = null;
                    _originalString = value;
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // A null Uri is written as the kept original string, or else as an empty element,
            // which ReadXml reads back as null.
            writer.WriteString(_uri != null ? _uri.AbsoluteUri : _originalString ?? "");
        }

        public override string ToString()
        {
            return _uri != null ? _uri.AbsoluteUri : null;
        }
    }
}
