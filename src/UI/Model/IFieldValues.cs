/*
 * Internal contract exposing one readable and writable string field value.
 */
namespace Dorveren.SunSystems.V4.UI.Model
{
    internal interface IFieldValues
    {
        string FieldValue { get; set; }    
    }
}
