/*
 * Callbacks converting one input value to another type, untyped internally and generic publicly.
 */
namespace LitJson {

	internal delegate object ImporterFunc (object input);
	public 	 delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
