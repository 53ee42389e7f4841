/*
 * Chooses the concrete screen element type for template field and label parameters. Fields are
 * tested as DisplayField, QueryField, LargeScreenField or plain ScreenField, in that order.
 * Display and plain fields also copy combo, checkbox and calendar hints. Labels that begin with a
 * long run of dashes become ScreenRulerElement instances, which paint a separator instead of
 * creating a control.
 */
using Dorveren.SunSystems.V4.App.Resources;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary>
	/// Contains factory methods for screen elements...
	/// </summary>
	public class ScreenElementFactory
	{
		#region Operations

		/// <summary>
		/// Create and return a field...
		/// </summary>
		/// <param name="fieldNum"></param>
		/// <param name="window"></param>
		/// <param name="template">Null when template is a macro</param>
		/// <returns></returns>
		public static ScreenField CreateField( int fieldNum, Window window, Template template )
		{
			// Parameters missing from the given window fall back to window 0 of the template; if
			// they are missing there too, the overload returns null.
			if( template != null )
			{
				FieldParameters fieldPars = window.GetFieldParams( fieldNum );

				if( fieldPars == null )
				{ //pick up field params from common template regardless of
					//the window passed into the method.
					window = template.GetWindowContents( 0 );
					fieldPars = window.GetFieldParams( fieldNum );
				}

				return CreateField( fieldNum, fieldPars, template );
			}
			else
			{
				return null;
			}
		}

		public static ScreenField CreateField( int fieldNum, FieldParameters parameters, Template template )
		{
			if( parameters != null )
			{
				if( parameters.IsDisplayField )
				{
					var field = new DisplayField( fieldNum, parameters );
					SetHintProperties( field, parameters );
					return field;
				}
				else if( parameters.IsQueryable )
				{
					return new QueryField( fieldNum, parameters, template.GetQueryData( fieldNum ) );
				}
				else if( parameters.Overlay == 'M' && parameters.Type == 'X' && parameters.DisplayMode == 'S' )
				{
					return new LargeScreenField( fieldNum, parameters );
				}
				else
				{
					var field = new ScreenField( fieldNum, parameters );
					SetHintProperties( field, parameters );
					return field;
				}
			}
			else
			{
				return null;
			}
		}

		private static void SetHintProperties( ScreenField field, FieldParameters parameters )
		{
			field.ComboChoices = parameters.ComboChoices;
			field.ComboReferenceValue = parameters.ComboReference;
			field.CheckboxInfo = parameters.CheckboxInfo;
			field.CalendarInfo = parameters.CalendarInfo;
		}

		public static ScreenLabel CreateLabel( LabelParameters parameters )
		{
			ScreenLabel label = null;

			// Any text starting with this dash run becomes a ruler; its text and length are still
			// set.
			if( parameters.Text.StartsWith( "---------------------------------------" ) )
			{
				label = new ScreenRulerElement( parameters.Row, parameters.Col );
			}
			else
			{
				label = new ScreenLabel( parameters.Row, parameters.Col );
			}

			label.LabelText = parameters.Text;
			label.Length = parameters.Length;

			return label;
		}

		#endregion Operations
	}
}
