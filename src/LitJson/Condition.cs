/*
 * Internal conditions describing position within JSON arrays, objects and properties.
 */
namespace LitJson {
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
