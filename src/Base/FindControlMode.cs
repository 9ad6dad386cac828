/*
 * Declares two lookup modes, Deep and Shallow, with no behavior attached here.
 */
namespace SelbeRio.Web.Base {
	public enum FindControlMode {
		Deep,
		Shallow
	}
}
