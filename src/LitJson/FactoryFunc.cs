/*
 * Parameterless callbacks producing a new instance, untyped internally and typed publicly.
 */
namespace LitJson {

	internal delegate object FactoryFunc ();
	public 	 delegate T 	 FactoryFunc<T> ();
}
