/*
 * Kinds of JSON value, with None as the zero default.
 */
namespace LitJson {
	public enum JsonType {
		None,

		Object,
		Array,
		String,
		Natural,
		Real,
		Boolean
	}
}
