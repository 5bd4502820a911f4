/*
 * Callback that creates a new IJsonWrapper instance each time it is invoked.
 */
namespace LitJson {
	public delegate IJsonWrapper WrapperFactory ();
}
