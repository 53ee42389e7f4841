/*
 * Wraps a native screen-handler parameter block, reached through a pointer, so that a template ID
 * can be read from it and two of its records can be reset. TemplateID reads its value through
 * GetStringField and keeps it in a backing field. ClearCobolRecordData builds its own record chain
 * from LINKAGE_START and writes a blank into one record and "N" into the record nested inside it.
 */
using System;
using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.App.Interface
{
    /// <summary>
    /// Holds template screen related parameters.
    /// </summary>
    public class TemplateScreenHandlerParameters : ScreenHandlerParams
    {
        public static readonly CobolRecord SH_TEMPLATE_ID = new CobolRecord(SH_SCREEN_PARAMETERS, 6);
        public static readonly CobolRecord SH_WINDOW_TEMPLATE = new CobolRecord(SH_TEMPLATE_ID, 1);

        /// <summary>
        /// Backing fields are passed by ref to the base class field accessors.
        /// </summary>
        private String _templateID = null;
        private String _windowTemplate = null;

        public TemplateScreenHandlerParameters(IntPtr ptr)
            : base(ptr)
        {
        }

        public String TemplateID
        {
            get
            {
                // _templateID is handed over by ref, so the value GetStringField places in it is
                // what later reads work from.
                return GetStringField(ref _templateID, SH_TEMPLATE_ID);
            }
        }

        public void ClearCobolRecordData()
        {
            String value = null;
            // This chain is built locally rather than from the static records above, so the
            // records it writes are the ones derived from LINKAGE_START.
            CobolRecord linkagesection = new CobolRecord(ScreenHandlerParams.LINKAGE_START, 4501);
            CobolRecord screenParamsCobolRecord = new CobolRecord(linkagesection, 3);
            CobolRecord windowTemplatesCobolRecord = new CobolRecord(screenParamsCobolRecord, 1);
            SetStringField(ref value, " ", screenParamsCobolRecord);
            // A fresh null is passed to the second write so it does not receive the ref result of
            // the first.
            value = null;
            SetStringField(ref value, "N", windowTemplatesCobolRecord);
        }
        public override String ToString()
        {
            return String.Format ("Template {0}: {1}", TemplateID, base.ToString ());
        }
    }
}
